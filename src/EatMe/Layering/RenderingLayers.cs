/*
 * Shared sorting-order interval table with a single entry, 10.
 */
using UnityEngine;

namespace EatMe.Layering
{
    public static class RenderingLayers
    {
        public static int[] SortingOrderInterval = { 10 };	
    }
}

/*
 * Declares ServiceIAP<T>, a generic class with no members.
 */
using UnityEngine;
using BranoVex.InAppPurchase;

namespace EatMe.InAppPurchase
{
    public class ServiceIAP<T>
    {  
    }
}

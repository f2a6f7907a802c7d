/*
 * Hides or shows a SkeletonGraphic by setting its color's alpha to 0 or 1, keeping the RGB values.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace BranoVex.Util
{
    public static class SpineUtil {

        public static void Hide(this SkeletonGraphic graphic, bool hide)
        {
            var color = graphic.color;
            color.a = hide ? 0 : 1;
            graphic.color = color;
        }
    }
}

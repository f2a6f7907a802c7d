using System;

namespace BranoVex.Util.Extension
{
    public static class StringExtension
    {
        /// <summary>
        /// Percent-encodes the text for a URL query value; spaces become %20, which mailto links
        /// need.
        /// </summary>
        public static string EscapeURL(this string text)
        {
            return Uri.EscapeDataString(text);
        }
    }
}

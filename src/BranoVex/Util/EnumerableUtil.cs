using System.Collections.Generic;

namespace BranoVex.Util
{
    public static class EnumerableUtil
    {
        /// <summary>
        /// The items in brackets, comma separated, for logs: [a, b, c].
        /// </summary>
        public static string PrintToString<T>(IEnumerable<T> items)
        {
            return "[" + string.Join(", ", items) + "]";
        }
    }
}

using System;

namespace BranoVex.Util
{
    public static class EnumUtil
    {
        /// <summary>
        /// The member of T named by value; throws if there is none.
        /// </summary>
        public static T ParseEnum<T>(string value) where T : struct
        {
            return (T) Enum.Parse(typeof(T), value);
        }
    }
}

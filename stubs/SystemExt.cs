// Stand-in for the maker's SystemExt library, which can't be had: only the members that this project calls.
using System;

namespace SystemExt
{
    public static class StringExtensions
    {
        /// <summary>
        /// Значение перечисления по его имени
        /// </summary>
        public static T Parse<T>(this string value) where T : struct
        {
            return (T) Enum.Parse(typeof (T), value);
        }
    }
}

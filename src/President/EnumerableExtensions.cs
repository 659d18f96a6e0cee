using System.Collections.Generic;
using System.Linq;

namespace President
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True for a null sequence or one without elements.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }
    }
}

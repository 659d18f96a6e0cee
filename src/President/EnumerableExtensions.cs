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

        /// <summary>
        /// Hands every element to onRemove, then empties the collection.
        /// </summary>
        public static void Clear<T>(this ICollection<T> collection, System.Action<T> onRemove)
        {
            foreach (var item in collection.ToList())
            {
                onRemove(item);
            }
            collection.Clear();
        }
    }
}

/*
 * Sorts items with the given comparison and writes a 1-based rank into each one. Tied items share
 * a rank, and the next distinct item takes its position number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    internal static class IHasRankExtensions
    {
        /// <summary>
        /// ランキング化する。ランク同率もサポートして、ランク同率がある場合、次の人のランクは飛ばす。
        /// </summary>
        /// <returns>The ranked.</returns>
        /// <param name="rankables">Rankables.</param>
        /// <param name="comparer">Comparer.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T[] GetRanked<T>(this IEnumerable<T> rankables, System.Comparison<T> comparer)
                where T : class, IHasRank
        {
            // sorted every time
            var rankablesArray = rankables.ToArray().Sorted(comparer).ToArray();

            T last = null;
            for (int i = 0; i < rankablesArray.Length; i++) {
                // Ties are judged against the previous item only; with higher scores sorted first,
                // scores 90, 80, 80, 70 get ranks 1, 2, 2, 4.
                if (last != null && comparer(last, rankablesArray[i]) == 0) {
                    rankablesArray[i].rank = rankablesArray[i - 1].rank; // ランク同率の場合、
                }

                else {
                    rankablesArray[i].rank = i + 1;
                }

                last = rankablesArray[i];
            }

            // The ranks also stay written on the items themselves.
            return rankablesArray;
        }
    }
}

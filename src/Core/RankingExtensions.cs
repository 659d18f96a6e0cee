/*
 * Sorts items with the given comparison and writes a 1-based rank into each item itself. An item
 * that compares equal to the one before it gets the same rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President;
using President.Models;

namespace Core
{
    static class RankingExtensions
    {
        public static T[] GetRanked<T>(this IEnumerable<T> rankables, Comparison<T> comparer) where T : class, IHasRank
        {
            var models = rankables.ToArray().Sorted(comparer).ToArray();

            T prev = null;
            for (var i = 0; i < models.Length; ++i)
            {
                // A tie copies the previous rank, and the next distinct item still takes its
                // position number. Four items with the middle two tied get ranks 1, 2, 2 and 4.
                if (prev != null && comparer(prev, models[i]) == 0)
                    models[i].rank = models[i-1].rank;
                else
                    models[i].rank = i+1;

                prev = models[i];
            }

            return models;
        }
    }
}

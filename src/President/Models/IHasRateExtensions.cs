/*
 * Random picks from items that have a rate. ChooseByRates draws over cumulative rates, with the
 * total floored at 1; ChooseByEveryRate gives each item in turn its own chance; ChooseByWeights
 * draws over the plain sum of the weights. Each returns null for empty input or when no item is
 * picked.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace President.Models
{
    internal
    static
    class IHasRateExtensions
    {
        static System.Random staticRandom = new System.Random();
        static System.Random staticRandom2 = new System.Random();

        public
        static
        T
        ChooseByRates<T>(this IEnumerable<T> rates)
            where T : class, IHasRate
        {
            var sorted = new List<T>();
            var cumulativeValues = new List<float>();

            var i = 0;
            var cumulativeValue = 0f;

            foreach (var t in rates) {
                cumulativeValue += t.rate;
                sorted.Add(t);
                cumulativeValues.Add(cumulativeValue);
            }

            if (cumulativeValues.Count == 0) return null;

            // When the total is below 1, the remaining share picks nothing: rates 0.2 and 0.3 give
            // cumulative values 0.2 and 0.5, and a draw of 0.7 returns null.
            var totalProportion = Mathf.Max(1.0f, cumulativeValue);
            var result = (float)staticRandom.NextDouble() * totalProportion;
            for (i = 0; i < cumulativeValues.Count; i++) {
                if (result < cumulativeValues[i]) {
                    return sorted[i];
                }
            }

            return null;
        }

        public
        static
        T
        ChooseByEveryRate<T>(this IEnumerable<T> rates)
            where T : class, IHasRate
        {
            foreach (T t in rates) {
                // The first item whose rate beats a fresh draw wins, so earlier items are
                // favoured: rates 0.5 and 0.5 pick the first half the time and the second a
                // quarter.
                if (t.rate > staticRandom.NextDouble())
                    return t;
            }

            return null;
        }

        public
        static
        T
        ChooseByWeights<T>(this IEnumerable<T> rates)
            where T : class, IHasRate
        {
            var sorted = new List<T>();

            var totalWeight = 0f;

            foreach (var t in rates) {
                totalWeight += t.rate;
                sorted.Add(t);
            }

            if (sorted.Count == 0) return null;

            var wi = (float)staticRandom2.NextDouble() * totalWeight;
            foreach (var i in sorted) {
                // With weights 1 and 3 and a draw of 2.5, subtracting gives 1.5 and then -1.5, so
                // the second item is picked.
                wi -= i.rate;
                if (wi < 0) return i;
            }

            // Reached when the draw is never used up, for example when the total weight is 0.
            return null;
        }
    }
}

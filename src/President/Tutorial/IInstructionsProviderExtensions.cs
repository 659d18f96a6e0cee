/*
 * GetFeatures ignores the provider and lazily yields every value defined in FeatureType, in the
 * order Enum.GetValues returns them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace President.Tutorial
{
    using Models;


    static class IInstructionsProviderExtensions
    {
        public static IEnumerable<FeatureType> GetFeatures(this IInstructionsProvider provider)
        {
            foreach (var value in Enum.GetValues(typeof(FeatureType)).Cast<FeatureType>())
            {
                yield return value;
            }
        }
    }
}

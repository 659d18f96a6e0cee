/*
 * Counts target view models by their model id, giving an id-to-count map in the same shape Deck
 * keeps for its storage entries.
 */
using System.Linq;
using System.Collections.Generic;
using President.ViewModels;
using President.Models.Defs;
using UnityEngine;
using Core;

namespace Core
{
    static class DeckExtensions
    {
        public static Dictionary<int, int> ToStorageDictionary(this IEnumerable<TargetBuildingViewModel> targets)
        {
            Dictionary<int, int> returnValue = new Dictionary<int, int>();
            foreach (var target in targets.ToList()) {
                int value;
                // For an id not seen yet, TryGetValue leaves value at 0, so the first target
                // stores 1.
                returnValue.TryGetValue (target.model.id, out value);
                returnValue[target.model.id] = value + 1;
            }
            return returnValue;
        }
    }
}

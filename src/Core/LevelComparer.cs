/*
 * Orders levelable items by their target value, smallest first, so that sorted lists and binary
 * searches over them use the same order.
 */
using President.Models.Defs;
using System;
using System.Collections.Generic;

namespace Core
{
  internal class LevelComparer : IComparer<ILevelable>
  {
    public int Compare(ILevelable x, ILevelable y) => x.GetTargetValue().CompareTo(y.GetTargetValue());
  }
}

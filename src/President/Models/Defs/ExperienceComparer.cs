/*
 * Orders ILevelable items by ascending GetTargetValue. Entry returns its experience as that value,
 * so a list of Entry sorts by experience, with tag carrying any attached object.
 */
using System;
using System.Collections.Generic;

namespace President.Models.Defs
{
    /// <summary>
    /// ExperienceDefを比較する為のComparer
    /// </summary>
    internal class ExperienceComparer : IComparer<ILevelable>
    {
        public ExperienceComparer()
        {
        }

        public int Compare(ILevelable x, ILevelable y)
        {
            return x.GetTargetValue().CompareTo(y.GetTargetValue());
        }
    }

    /// <summary>
    /// 経験値の存在する要素のモデル
    /// </summary>
    internal class Entry : ILevelable
    {
        public Entry()
        {
        }

        /// <summary>
        /// Explicit implementation, so GetTargetValue is reachable only through ILevelable, while
        /// GetValue always returns 0.
        /// </summary>
        int ILevelable.GetTargetValue()
        {
            return this.experience;
        }

        public int GetValue()
        {
            return 0;
        }

        public int experience { get; set; }
        public object tag { get; set; }
    }
}

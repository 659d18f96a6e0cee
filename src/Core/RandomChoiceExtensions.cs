/*
 * Picks one element of a sequence at random using each element's rate in one of three ways: as a
 * slice of a cumulative range at least 1 wide, as an independent chance tried in order, or as a
 * weight relative to the total. Every method can return null when nothing is picked, so callers
 * must handle null.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using System.Linq;
using System;

namespace Core
{
    static class RandomChoiceExtensions
    {
        public static T ChooseByRates<T>(this IEnumerable<T> rates) where T : class, IHasRate
        {
            var choices = new List<T>();
            // Running totals of the rates: for rates 0.2, 0.3 and 0.1 this holds 0.2, 0.5 and 0.6.
            var dividedList = new List<float>();

            // すべての合計を取得する
            var all = 0f;
            foreach (var r in rates)
            {
                all += r.rate;
                choices.Add(r);
                dividedList.Add(all);
            }

            // 空の場合は確率ゼロも当選量が確定しているので
            // nullを返す
            if(dividedList.Count == 0)
                return null;

            // 全部合わせて1未満ならば1として扱う
            var max = Mathf.Max(1f, all);
            // With a total of 0.6 the draw still spans 0 to 1, so a draw of 0.7 passes every
            // running total and the method returns null. A total of 1 or more leaves no gap past
            // the last element.
            var rnd = (float)staticRandom.NextDouble() * max;

            // dividedList の数値をリストになめて
            // 始めに条件に引っかかったところを返す
            for(var i = 0; i < dividedList.Count; i++)
            {
                if(rnd < dividedList[i])
                {
                    return choices[i];
                }
            }

            return null;
        }

        public static T ChooseByEveryRate<T>(this IEnumerable<T> rates) where T : class, IHasRate
        {
            // Each element gets its own draw in sequence order. Earlier elements are favoured, and
            // the result can be null even when the rates add up past 1.
            foreach(var r in rates)
            {
                // 排出確率判定
                if (r.rate > staticRandom.NextDouble())
                    return r;
            }

            return null;
        }

        static System.Random staticRandom = new System.Random();

        public static T ChooseByWeights<T>(this IEnumerable<T> rates) where T : class, IHasRate
        {
            var choices = new List<T>();
            var sum  = 0f;

            foreach (var r in rates)
            {
                sum += r.rate;
                choices.Add(r);
            }

            if (choices.Count == 0) return null;

            // Unlike ChooseByRates there is no floor of 1 here, so the weights only matter
            // relative to each other.
            var max = sum;

            var rnd = (float)staticRandom2.NextDouble() * max;

            // Subtracting weights walks the same cumulative slices. With weights 1 and 3, a draw
            // of 2.5 becomes 1.5 and then -1.5, so the second element is chosen. When every weight
            // is 0 the draw stays 0 and null is returned.
            foreach (var r in choices)
            {
                rnd -= r.rate;
                if (rnd < 0) return r;
            }

            return null;
        }

        static System.Random staticRandom2 = new System.Random();
    }
}

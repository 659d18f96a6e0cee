/*
 * Sums the goldPrice of the items into a PriceModel that sets only its middle value.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
    internal static class ItemModelExteisons
    {
        /// <summary>
        /// 消費する課金ポイントの合計値を求める
        /// </summary>
        /// <param name="items">消費アイテムのリスト</param>
        public static PriceModel GetGoldPrice(this IEnumerable<ItemModel> items)
        {
            double value = 0;
            foreach(var model in items){

                value += model.goldPrice;

            }
            // Rounding to 4 decimals before rounding up keeps float noise from adding a point: a
            // sum of 2.00000001 gives 2, and 2.3 gives 3.
            return new PriceModel(0,(int)Math.Ceiling(Math.Round((decimal)value,4)),0);
        }
    }
}

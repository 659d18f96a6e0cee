using System.Collections.Generic;
using President.Models;
using System;

namespace Core
{
	static class ItemPriceExtensions
	{
		public static PriceModel GetGoldPrice(this IEnumerable<ItemModel> items)
		{
			double goldPrice = 0;
			foreach (var item in items)
			{
				goldPrice += item.goldPrice;
			}

			// The total goes into gold. Rounding to four places before the
			// ceiling keeps float noise from adding one: 12.00001 gives 12, while 12.3 gives 13.
			// No items gives 0.
			return new PriceModel(
				point: 0,
				gold: (int)System.Math.Ceiling(System.Math.Round((decimal)goldPrice, 4)),
				coin: 0
			);

		}
	}
}

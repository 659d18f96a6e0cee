/*
 * Area price table rows of coin and size, with a lookup that turns a rectangle into a price.
 */
using System.Linq;
using System.Collections.Generic;
using President.Networking;
using President.Models.Defs;

namespace President.Models
{
	public class AreaPrice
	{
		[SerializableField("coin")]
		public int coin;

		[SerializableField("size", "x+yの値")]
		public int size;

		// ===========================================================

		public AreaPrice(){}
		public AreaPrice(int coin, int size)
		{
			this.coin = coin;
			this.size = size;
		}
	}

	public static class AreaPriceExtensions
	{
		public static PriceModel GetNextPrice(this List<AreaPrice> areas, RectArea rect)
		{
			// For example, width 3 and height 2 give size 6. With rows of size 4, 8 and 12, the
			// size-8 row is chosen, while size 16 falls back to the size-12 row. An empty list
			// makes Last throw.
			var size = rect.width + rect.height + 1;
			// 大きすぎる時は最後の値を使う。
			var cost = areas.FirstOrDefault(x => x.size >= size) ?? areas.Last();
			// Only the coin amount is priced; the other two price parts are zero.
			return new PriceModel(cost.coin, 0, 0);
		}
	}
}

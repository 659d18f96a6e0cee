using System;

namespace President.Grid
{
	/// <summary>
	/// A building handler whose settings BuildingParameters holds.
	/// </summary>
	public class BuyoutController : BuildingHandler
	{
		[Serializable]
		public class Params
		{
		}
	}
}

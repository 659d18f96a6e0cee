using System;

namespace President.Grid
{
	/// <summary>
	/// A building handler whose settings BuildingParameters holds.
	/// </summary>
	public class BrokenController : BuildingHandler
	{
		[Serializable]
		public class Params
		{
		}
	}
}

using System;

namespace President.Grid.BuildingHandlers
{
	/// <summary>
	/// A building handler whose settings BuildingParameters holds.
	/// </summary>
	public class HelpController : BuildingHandler
	{
		[Serializable]
		public class Params
		{
		}
	}
}

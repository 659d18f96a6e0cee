using System;

namespace President.Models
{
	public class MultiPlayActionAttribute : Attribute
	{
		/// <summary>
		/// A bare attribute leaves hasDecresingResouce false.
		/// </summary>
		public MultiPlayActionAttribute(bool hasDecresingResouce=false) : base()
		{
			this.hasDecresingResouce = hasDecresingResouce;
		}
		public bool hasDecresingResouce;
	}
}

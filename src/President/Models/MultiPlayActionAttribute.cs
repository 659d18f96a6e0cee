/*
 * Attribute that tags an action class with two multiplayer flags, both false unless they are
 * passed in.
 */
using System;

namespace President.Models
{
	public class MultiPlayActionAttribute : Attribute
	{
		public MultiPlayActionAttribute(bool hasDecresingResouce=false, bool isRequiredManage=false) : base()
		{
			this.hasDecresingResouce = hasDecresingResouce;
			this.isRequiredManage = isRequiredManage;
		}
		public bool hasDecresingResouce;
		public bool isRequiredManage;
	}
}

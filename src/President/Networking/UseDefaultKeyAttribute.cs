/*
 * Marker attribute with no members, arguments or usage restrictions.
 */
namespace President.Networking
{
	using System;
	
	public class UseDefaultKeyAttribute : Attribute
	{
		public UseDefaultKeyAttribute()
		{ }
	}
}

/*
 * Marker attribute with no data, applied to the help social actions.
 */
using System;

namespace President.Models
{
	public class NotNeedSenderObjectAttribute : Attribute
	{
		public NotNeedSenderObjectAttribute()
		{
		}
	}
}

using System;

namespace President
{
	public static class DateTimeExtensions
	{
		/// <summary>
		/// False for the unset value (DateTime.MinValue, which a DateTime field holds until set).
		/// </summary>
		public static bool IsValid(this DateTime time)
		{
			return time != DateTime.MinValue;
		}
	}
}

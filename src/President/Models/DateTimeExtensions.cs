using System;

namespace President.Models
{
	static class DateTimeExtensions
	{
		/// <summary>
		/// Whether the time is set: DateTime.MinValue stands for "not yet".
		/// </summary>
		public static bool IsValid(this DateTime time)
		{
			return time != DateTime.MinValue;
		}
	}
}

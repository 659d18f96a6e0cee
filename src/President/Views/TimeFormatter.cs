/*
 * Turns a TimeSpan into localized display text, taking each pattern from GameString by message key
 * and filling it with string.Format. The game UI form shows the two largest units, the ranking
 * form shows all four, and the building form lists every nonzero part.
 */
using System;
using System.Text;

namespace President.Views
{
	/// <summary>
	/// TimeSpanを表示用のテキストに変換する機能
	/// </summary>
	public class TimeFormatter
	{
		/// <summary>
		/// 有効な数字だけを使用した表示テキストを作成
		/// 例：1日1時間1分13秒
		///		23時間59分59秒
		///		1分59秒
		///		5秒
		///		
		/// ※TimeSpanの仕様上、分に1分未満がいるケースと表示形式が重複するが、問題ない
		/// </summary>
		public static string FormatTimeSpanForGameUI(TimeSpan ts)
		{
			
			// Branches test truncated totals from the largest unit down, so the first whole unit
			// picks the format; e.g. 25h30m has TotalDays 1.06, giving 1 day and 1 hour, while 90
			// seconds gives 1 minute and 30 seconds.
			if( (int)ts.TotalDays > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.PVP_TIMESPAN_FORMAT_1);
				return string.Format(timespace, (int)ts.TotalDays, ts.Hours);
			} else if( (int)ts.TotalHours > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.PVP_TIMESPAN_FORMAT_2);
				return string.Format(timespace, (int)ts.TotalHours, ts.Minutes);
			} else if( (int)ts.TotalMinutes > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.PVP_TIMESPAN_FORMAT_3);
				return string.Format(timespace, (int)ts.TotalMinutes, ts.Seconds);
			} else if( (int)ts.TotalSeconds > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.PVP_TIMESPAN_FORMAT_4);
				return string.Format(timespace, ts.Seconds);
			}
			// Reached for spans under one second or negative, which show nothing.
			return string.Empty;
		}

		public static string FormatTimeSpanForRanking(TimeSpan ts)
		{
			// One whole second is enough to show all four parts, zeros included.
			if( (int)ts.TotalSeconds > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.RANKING_TIMESPAN_FORMAT_ALL);
				return string.Format(timespace, ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
			}
			return string.Empty;
		}

		public static string FormatTimeSpanForBuildingCategoryInfo(TimeSpan ts)
		{
			string retStr = string.Empty;

			// Each unit is appended only when nonzero, so 1 day 0 hours 5 minutes yields day and
			// minute text only, and a zero or negative span returns an empty string.
			if( ts.Days > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.TIMESPAN_FORMAT_DAY);
				retStr += string.Format(timespace, ts.Days);
			}
			if( ts.Hours > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.TIMESPAN_FORMAT_HOUR);
				retStr += string.Format(timespace, ts.Hours);
			}
			if( ts.Minutes > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.TIMESPAN_FORMAT_MIN);
				retStr += string.Format(timespace, ts.Minutes);
			}
			if( ts.Seconds > 0 ) {
				string timespace = GameString.GetString(Message.Common_msg.TIMESPAN_FORMAT_SEC);
				retStr += string.Format(timespace, ts.Seconds);
			}

			return retStr;
		}

	}
}

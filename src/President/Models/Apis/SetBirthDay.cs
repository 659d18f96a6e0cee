/*
 * Posts a year and month pair for the user's birthday and reads back a BirthModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/users/birthday")]
	public class SetBirthDay : Api<BirthModel>
	{
		[PostParam("year")] private int m_year;
		
		[PostParam("month")] private int m_month;

		public SetBirthDay(int year, int month)
		{
			m_year = year;
			m_month = month;
		}

		/// <summary>
		/// These write-only setters let a caller change either value after construction, before the
		/// request is used.
		/// </summary>
		public int year {
			set {
				m_year = value;
			}
		}
		
		public int month {
			set {
				m_month = value;
			}
		}
		
	}
}

/*
 * Area ability of the MOVE_PRICE_CHANGE type that adds a serialized rate to the base timer, area
 * and user fields. The rate is set only through the full constructor or the serializer and is read
 * back as an int.
 */
using System;
using President.Networking;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[SubClass(AreaAbilityType.MOVE_PRICE_CHANGE)]
	public class MovePriceChangeAbilityModel : AreaAbilityModel
	{
		[SerializableField("rate")]
		protected XorInt m_rate;

		// ===========================================================

		public MovePriceChangeAbilityModel()
		{
		}

        public MovePriceChangeAbilityModel(DateTime start, DateTime finish, RectArea area, string hash, UserModel user, int rate) : base(start, finish, area, hash, user)
		{
			m_rate = rate;
		}

		// ===========================================================

		public int rate {
			get { return (int)m_rate; }
		}
	}
}

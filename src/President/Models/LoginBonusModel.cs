/*
 * Login bonus payload in which every field is optional: a round value, a value i, the current
 * Bonus and a list of Bonus entries, each holding an optional rare value and Reward. bonusList
 * starts as an empty list rather than null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace President.Models
{
	/// <summary>
	/// ログインボーナスデータ
	/// </summary>
	public class LoginBonusModel
	{
		[System.Serializable]
		public class Bonus
		{
			[Optional]
			[SerializableField ( "rare" )]
			public XorInt rare;

			[SerializableField ( "reward" )]
			[Optional]
			public Reward reward = null;

		}

		[Optional]
		[SerializableField( "round" )]
		public XorInt round;

		[SerializableField ( "i" )]
		[Optional]
		public XorInt i;

		[Optional]
		[SerializableField ( "bonus" )]
		public Bonus bonus = null;

		[SerializableField ( "bonusList" )]
		[Optional]
		public List< Bonus > bonusList = new List< Bonus >();
	}
}

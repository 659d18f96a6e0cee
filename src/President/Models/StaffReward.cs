/*
 * A reward carrying a base value and an optional coefficient, read from the "value" and
 * "coefficient" keys. Its amount grows with user level, and its icon is a fixed UI sprite.
 */
using System;
using System.Collections.Generic;
using Message;

namespace President.Models
{
	[SubClass(RewardType.STAFF)]
	[StaticSerializable]
	public class StaffReward : Reward, IStaticSerializable
	{
		[SerializableField("value")]
		public XorInt value;

		public StaffReward()
		{
		}

		/// <summary>
		/// A missing "value" key throws from the indexer; a missing "coefficient" keeps the base
		/// default of 0.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			Dictionary<string, object> dictionary = o as Dictionary<string, object>;
			object obj = null;
			obj = dictionary["value"];
			this.value = new XorInt(Convert.ToInt32(obj), ctx);
			if (dictionary.TryGetValue("coefficient", out obj))
			{
				this.m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			}
		}

		public override string GetRewardName()
		{
			return GameString.GetString(Common_msg.COIN);
		}

		/// <summary>
		/// Example: value 100, coefficient 10 and level id 5 give 140.
		/// </summary>
		public override int GetAmount(UserModel user)
		{
			return (int)this.value + (int)((float)this.m_coefficient * (float)(user.level.id - 1));
		}

		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
		}

		public override void Apply(UserModel user)
		{
		}

		public override void RequestStar(UnityEngine.Transform trans, UnityEngine.Vector3 offset)
		{
		}
	}
}

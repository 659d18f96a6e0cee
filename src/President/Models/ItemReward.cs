/*
 * Grants a quantity of one item def as a reward, the quantity growing with the user's level.
 * Deserialize fills the item ref, base value and optional coefficient from a dictionary. GetAmount
 * turns them into a count that Apply adds to the user's items, or to user.notice when the items
 * can't take it.
 */
using System;
using System.Collections.Generic;
using Message;
using President.Models.Defs;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(RewardType.ITEM)]
	public class ItemReward : Reward, IStaticSerializable
	{
		[SerializableField("id")]
		protected Def<ItemDef>.Ref m_item;

		[SerializableField("value")]
		public XorInt value;

		public ItemReward()
		{
		}

		/// <summary>
		/// Expects a dictionary with "id" and "value"; a missing one throws on the indexer, while a
		/// missing "coefficient" leaves the base default.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			Dictionary<string, object> dictionary = o as Dictionary<string, object>;
			object obj = null;
			obj = dictionary["id"];
			this.m_item = new Def<ItemDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			obj = dictionary["value"];
			this.value = new XorInt(Convert.ToInt32(obj), ctx);
			if (dictionary.TryGetValue("coefficient", out obj))
			{
				this.m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			}
		}

		public ItemDef item
		{
			get
			{
				return this.m_item.Value;
			}
			set
			{
				this.m_item = new Def<ItemDef>.Ref(value.id);
			}
		}

		public override int id
		{
			get { return this.m_item.id; }
		}

		public override string GetRewardName()
		{
			return this.m_item.Value.name;
		}

		/// <summary>
		/// Base value plus the coefficient times the levels above 1, truncated to int: value 10,
		/// coefficient 2.5 and level id 3 give 10 + 5 = 15; at level id 1 only value counts.
		/// </summary>
		public override int GetAmount(UserModel user)
		{
			return (int)this.value + (int)((float)this.m_coefficient * (float)(user.level.id - 1));
		}

		public override SpriteRepresentation GetIcon()
		{
			return this.m_item.Value.icon;
		}

		public override void Apply(UserModel user)
		{
			if (user.items.Addable(this.item, (uint)this.GetAmount(user)))
			{
				user.items.Add(this.item, (uint)this.GetAmount(user));
			}
			else
			{
				user.notice += this.GetAmount(user);
				user.SetDirty();
			}
		}

		/// <summary>
		/// Skips the Addable check that Apply makes.
		/// </summary>
		public override void ForceApply(UserModel user)
		{
			user.items.Add(this.item, (uint)this.GetAmount(user));
		}

		public override void RequestStar(UnityEngine.Transform trans, UnityEngine.Vector3 offset)
		{
			Singleton<ExpStarController>.Instance.AddNormalProduceStar(trans, offset, (int)this.value, this.item.id, false, false);
		}

		public void RequestStar(UnityEngine.Transform trans, UnityEngine.Vector3 offset, bool withHalo)
		{
			Singleton<ExpStarController>.Instance.AddNormalProduceStar(trans, offset, (int)this.value, this.item.id, withHalo, false);
		}
	}
}

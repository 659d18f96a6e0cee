using System;

namespace President.Models
{
	/// <summary>
	/// The concrete subclass is picked from the string "type" field, matched against RewardType.
	/// </summary>
	[SuperClass(typeof(RewardType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class Reward
	{
		/// <summary>
		/// Defaults to 0, so a reward without "coefficient" gives the same amount at every level.
		/// </summary>
		[SerializableField("coefficient", "影響係数")]
		[Optional]
		protected XorFloat m_coefficient = (XorFloat)0f;

		public abstract string GetRewardName();

		public abstract int GetAmount(UserModel user);

		public abstract SpriteRepresentation GetIcon();

		public abstract void Apply(UserModel user);

		public abstract void RequestStar(UnityEngine.Transform trans, UnityEngine.Vector3 offset);

		/// <summary>
		/// The star rises from trans itself, with no offset.
		/// </summary>
		public void RequestStar(UnityEngine.Transform trans)
		{
			RequestStar(trans, UnityEngine.Vector3.zero);
		}

		/// <summary>
		/// The kind of reward as its "type" key names it, e.g. "ITEM".
		/// </summary>
		public string category
		{
			get { return ((SubClassAttribute)Attribute.GetCustomAttribute(GetType(), typeof(SubClassAttribute))).value.ToString(); }
		}

		/// <summary>
		/// The id of the def given: an item reward's item; 0 for the others.
		/// </summary>
		public virtual int id
		{
			get { return 0; }
		}

		public float coefficient
		{
			get
			{
				return (float)this.m_coefficient;
			}
		}

		/// <summary>
		/// By default a forced apply is the same as Apply; ItemReward overrides it to skip the
		/// capacity check.
		/// </summary>
		public virtual void ForceApply(UserModel user)
		{
			this.Apply(user);
		}
	}
}

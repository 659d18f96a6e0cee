/*
 * Base timed ability placed on a map area, with an optional rectangle and an optional placing
 * user. The SuperClass attribute ties the string "type" key to AreaAbilityType, and each subclass
 * marked with SubClass names its own value, such as NONE here. The virtual members hold the
 * defaults that a subclass overrides: deletable, a 1x1 shape, a white effect colour, no progress
 * bar, empty InitialInvoke and DeleteInvoke hooks, and every user counted as a target.
 */
using System;
using President.Networking;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[SuperClass(typeof(AreaAbilityType), "type", SuperClassAttribute.Type.STRING)]
	public class AreaAbilityModel : TimerModel
	{
		[SerializableField("area")]
		[Optional]
		protected RectArea m_area;

		[Optional]
		[SerializableField("userId", "スキル設置者")]
		protected Users.Ref m_user;


		// ===========================================================

		public AreaAbilityModel()
		{
		}

		public AreaAbilityModel(DateTime start, DateTime complete, RectArea area, string hash, UserModel user) : base(start, complete, hash)
		{
			m_area = area;
			m_user = new Users.Ref(user);
		}

		public UserModel user {
			// Resolves the stored user reference against whichever session is current at the time
			// of reading.
			get { return m_user.GetValue(Session.current); }
		}

		public virtual bool isDeletable {
			get { return true; }
		}

		public virtual Vector2 shape {
			get { return new Vector2(1f, 1f); }
		}

		public virtual RectArea area {
			get { return m_area; }
		}

		public virtual ColorModel effectColor {
			get { return new ColorModel(Color.white); }
		}

		public virtual bool showProgressBar {
			get { return false; }
		}

		// ===========================================================

		public virtual void InitialInvoke()
		{
		}

		public virtual void DeleteInvoke(UserModel user)
		{
		}

		public virtual bool IsTarget(UserModel targetUser)
		{
			return true;
		}
	}

	[SubClass(AreaAbilityType.NONE)]
	public class NoneAreaAbilityModel : AreaAbilityModel
	{
		public NoneAreaAbilityModel()
		{
		}

	}
}

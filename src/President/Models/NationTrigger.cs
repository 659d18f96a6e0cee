/*
 * Yes-or-no conditions checked against a UserModel: each Trigger subclass implements IsValid, and
 * the SuperClass and SubClass attributes pair each subclass with a TriggerType value carried in a
 * string field named "type". Callers can evaluate any Trigger through IsValid alone.
 */
using System;
using UnityEngine;

using President.Models.Defs;


namespace President.Models
{
	[SuperClass(typeof(TriggerType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class Trigger
	{
		public abstract bool IsValid(UserModel user);
	}

	#region trigger subclasses

	[SubClass(TriggerType.NONE)]
	public class NoneTrigger : Trigger
	{
		/// <summary>
		/// Never satisfied, and HappeningTrigger below also returns false whatever its type.
		/// </summary>
		public override bool IsValid(UserModel user)
		{
			return false;
		}
	}

	[SubClass(TriggerType.SUPPORT)]
	public class SupportTrigger : Trigger
	{
		[SerializableField("under", "未満")]
		[Optional]
		protected XorInt m_under = -1;

		[SerializableField("over", "より大きい")]
		[Optional]
		protected XorInt m_over = -1;

		[SerializableField("value", "イコール")]
		[Optional]
		protected XorInt m_value = -1;

		public override bool IsValid(UserModel user)
		{
			// Each set bound overwrites the previous result, so when several are set only the last
			// one counts, in the order under, over, value; with none set the answer is false.
			bool comp_bool = false;
			// The rate is multiplied by 100 before comparing, so a rate of 0.42 gives 42, making
			// under 50 true and over 42 false.
			float currents_rate = user.population.supportRateForDisplay * 100;
			if(m_under != -1) comp_bool = m_under > currents_rate;
			if(m_over != -1) comp_bool = m_over < currents_rate;
			if(m_value != -1) comp_bool = m_value == currents_rate;
			return comp_bool;
		}
	}

	/// <summary>
	/// Bounds here default to -1, so an unset bound takes no part in the comparison.
	/// </summary>
	[SubClass(TriggerType.PEOPLE)]
	public class PeopleTrigger : Trigger
	{
		[Optional]
		[SerializableField("under", "未満")]
		protected XorInt m_under = -1;

		[Optional]
		[SerializableField("over", "より大きい")]
		protected XorInt m_over = -1;

		[SerializableField("value", "イコール")]
		[Optional]
		protected XorInt m_value = -1;

		public override bool IsValid(UserModel user)
		{
			bool comp_bool = false;
			// Follows the same overwrite rule as SupportTrigger, and the head count is also
			// multiplied by 100, so 3 compares as 300.
			float currents_rate = user.population.currentPeople * 100;
			if(m_under != -1) comp_bool = m_under > currents_rate;
			if(m_over != -1) comp_bool = m_over < currents_rate;
			if(m_value != -1) comp_bool = m_value == currents_rate;
			return comp_bool;
		}
	}

	[SubClass(TriggerType.HAPPENING)]
	public class HappeningTrigger : Trigger
	{
		[SerializableField("happeningType", "タイプ")]
		protected Defs.HappeningType m_type;
		
		public override bool IsValid(UserModel user)
		{
			return false;
		}
	}

	[SubClass(TriggerType.SHORTAGE_ELECTRICITY)]
	public class ShortageElectricityTrigger : Trigger
	{
		public override bool IsValid(UserModel user)
		{
			return user.electricity.insufficient;
		}
	}

	[SubClass(TriggerType.SHORTAGE_WATER)]
	public class ShortageWaterTrigger : Trigger
	{
		public override bool IsValid(UserModel user)
		{
			return user.water.insufficient;
		}
	}

	#endregion
}

/*
 * Defines energy/water passive skills limited to buildings on chosen field types, with a base that
 * reports zero for both the flat water value and the water rate. Four variants each override one
 * of the two: the count variants return the rounded parameter as a flat amount and the persent
 * variants return it as a rate. The down forms negate the value. Unlike the count-down water
 * skill, these take no base amount as input.
 */
using UnityEngine;
using President.Models.Defs;
using President.Models.Skills.Passive;

namespace President.Models.Skills
{
	/// <summary>
	/// フィールドタイプ別場所で出る水・エナジーのパッシブスキル
	/// </summary>
	public abstract class PlaceFieldTypeWaterPassiveSkill : PlaceFieldTypePassiveSkill, IHasEffectBuildingModel, WaterCountUpPassiveSkill, WaterCountPercentUpPassiveSkill,AreaWaterEffectivePassiveSkill
	{
		protected PlaceFieldTypeWaterPassiveSkill()
		{

		}


		/// <summary>
		/// エナジー・水パッシブスキルがある場合の取得量を取得。
		/// </summary>
		/// <returns>The energy water value.</returns>
		public virtual int GetWaterValue()
		{
			return 0;
		}

		/// <summary>
		/// エナジー・水パッシブスキルがある場合の取得基礎値を取得。
		/// </summary>
		/// <returns>The energy water rate.</returns>
		public virtual int GetWaterRate()
		{
			// Zero is the neutral rate, which the two count variants leave in place.
			return 0;
		}

	}



	/// <summary>
	/// フィールドタイプ別場所でエナジー・水の出る基本値を増やすパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_ENERGY_WATER_COUNT_UP)]
	public class PlaceFieldTypeWaterUpPassiveSkill : PlaceFieldTypeWaterPassiveSkill
	{
		public PlaceFieldTypeWaterUpPassiveSkill()
		{
			
		}

		public override int GetWaterValue() 
		{
			// A parameter of 10 gives +10 here and -10 in the down variant below.
			return Round.ToInt(skillParam.value);
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でエナジー・水の出る基本値を減らすパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_ENERGY_WATER_COUNT_DOWN)]
	public class PlaceFieldTypeWaterDownPassiveSkill : PlaceFieldTypeWaterPassiveSkill
	{
		public PlaceFieldTypeWaterDownPassiveSkill()
		{

		}

		public override int GetWaterValue()
		{
			return -(Round.ToInt (skillParam.value));
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でエナジー・水の基本値に対して、足す倍率を上げるパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_ENERGY_WATER_PERSENT_UP)]
	public class PlaceFieldTypeWaterPercentUpPassiveSkill : PlaceFieldTypeWaterPassiveSkill
	{
		public PlaceFieldTypeWaterPercentUpPassiveSkill()
		{
			
		}

		public override int GetWaterRate()
		{
			// Returns the rounded value as a whole-number rate; a parameter of 15 gives 15 while
			// GetWaterValue stays 0.
			return Round.ToInt(skillParam.value);
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でエナジー・水の基本値に対して、足す倍率を下げるパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_ENERGY_WATER_PERSENT_DOWN)]
	public class PlaceFieldTypeWaterPercentDownPassiveSkill : PlaceFieldTypeWaterPassiveSkill
	{
		public PlaceFieldTypeWaterPercentDownPassiveSkill()
		{

		}

		public override int GetWaterRate()
		{
			return -(Round.ToInt(skillParam.value));
		}
	}
}

/*
 * Defines item-yield passive skills limited to buildings on chosen field types. An abstract base
 * returns zero for both the flat item value and the item rate, and four variants each override one
 * of them. The count variants give the rounded parameter as a flat amount and the persent variants
 * give it as a rate, with the down forms negated. Which buildings qualify comes from the inherited
 * IsEffect check.
 */
using UnityEngine;
using President.Models.Defs;
using President.Models.Skills.Passive;

namespace President.Models.Skills
{
	/// <summary>
	/// フィールドタイプ別場所で出るアイテム増減パッシブスキル
	/// </summary>
	public abstract class PlaceFieldTypeItemPassiveSkill : PlaceFieldTypePassiveSkill, IHasEffectBuildingModel, ItemCountUpPassiveSkill, ItemCountPercentUpPassiveSkill,AreaItemEffectivePassiveSkill
	{
		protected PlaceFieldTypeItemPassiveSkill()
		{

		}


		/// <summary>
		/// アイテムパッシブスキルがある場合の取得量を取得。
		/// </summary>
		/// <returns>The item value.</returns>
		public virtual int GetItemValue()
		{
			// Zero means no flat change, so the variants that only set a rate keep this default.
			return 0;
		}

		/// <summary>
		/// アイテムパッシブスキルがある場合の取得基礎値を取得。
		/// </summary>
		/// <returns>The item rate.</returns>
		public virtual int GetItemRate()
		{
			return 0;
		}
	}

	/// <summary>
	/// フィールドタイプ別場所でアイテムの出る基本値を増やすパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_COLLECT_ITEM_COUNT_UP)]
	public class PlaceFieldTypeItemUpPassiveSkill : PlaceFieldTypeItemPassiveSkill
	{
		public PlaceFieldTypeItemUpPassiveSkill()
		{
			
		}

		public override int GetItemValue() 
		{
			// A parameter value of 5 returns 5 here, while GetItemRate stays 0.
			return Round.ToInt(skillParam.value);
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でアイテムの出る基本値を減らすパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_COLLECT_ITEM_COUNT_DOWN)]
	public class PlaceFieldTypeItemDownPassiveSkill : PlaceFieldTypeItemPassiveSkill
	{
		public PlaceFieldTypeItemDownPassiveSkill()
		{

		}

		public override int GetItemValue()
		{
			// A parameter value of 5 returns -5; the sign flip is the only difference from the up
			// variant.
			return -(Round.ToInt (skillParam.value));
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でアイテムの基本値に対して、足す倍率を上げるパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_COLLECT_ITEM_PERSENT_UP)]
	public class PlaceFieldTypeItemPercentUpPassiveSkill : PlaceFieldTypeItemPassiveSkill
	{
		public PlaceFieldTypeItemPercentUpPassiveSkill()
		{
			
		}

		public override int GetItemRate()
		{
			return Round.ToInt(skillParam.value);
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でアイテムの基本値に対して、足す倍率を下げるパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_COLLECT_ITEM_PERSENT_DOWN)]
	public class PlaceFieldTypeItemPercentDownPassiveSkill : PlaceFieldTypeItemPassiveSkill
	{
		public PlaceFieldTypeItemPercentDownPassiveSkill()
		{

		}

		public override int GetItemRate()
		{
			// Negates the rounded rate, so a value of 20 yields -20 while GetItemValue stays 0.
			return -(Round.ToInt(skillParam.value));
		}
	}
}

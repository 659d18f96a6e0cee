using UnityEngine;
using President.Models.Defs;
using President.Models.Skills.Passive;

namespace President.Models.Skills
{
	/// <summary>
	/// フィールドタイプ別場所で出るコインパッシブスキル
	/// </summary>
	public abstract class PlaceFieldTypeCoinPassiveSkill : PlaceFieldTypePassiveSkill, IHasPassiveCoinRate, IHasPassiveCoinValue, IHasEffectBuildingModel, AreaCoinEffectivePassiveSkill
	{
		/// <summary>
		/// The base returns 0 for both the rate and the value, so each subclass changes only one of
		/// them and leaves the other neutral.
		/// </summary>
		protected PlaceFieldTypeCoinPassiveSkill()
		{

		}

		/// <summary>
		/// コインパッシブスキルがある場合の取得基礎値を取得。
		/// </summary>
		/// <returns>The coin rate.</returns>
		public virtual int GetCoinRate()
		{
			return 0;
		}

		/// <summary>
		/// コインパッシブスキルがある場合の取得量を取得。
		/// </summary>
		/// <returns>The coin value.</returns>
		public virtual int GetCoinValue()
		{
			return 0;
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でコインの出る基本値を増やすパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_COIN_CAPACITY_UP)]
	public class PlaceFieldTypeCoinUpPassiveSkill : PlaceFieldTypeCoinPassiveSkill
	{
		public PlaceFieldTypeCoinUpPassiveSkill()
		{
			
		}

		/// <summary>
		/// コインパッシブスキルがある場合の取得量を取得。
		/// </summary>
		/// <returns>The coin value.</returns>
		public override int GetCoinValue() 
		{
			// Adds a flat amount. With a value of 5, coins rise by 5, and the rate stays 0.
			return Round.ToInt(skillParam.value);
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でコインの出る基本値を減らすパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_COIN_CAPACITY_DOWN)]
	public class PlaceFieldTypeCoinDownPassiveSkill : PlaceFieldTypeCoinPassiveSkill
	{
		public PlaceFieldTypeCoinDownPassiveSkill()
		{

		}

		/// <summary>
		/// コインパッシブスキルがある場合の取得量を取得。
		/// </summary>
		/// <returns>The coin value.</returns>
		public override int GetCoinValue()
		{
			// The sign is applied here, so the data holds a positive magnitude. A value of 5
			// yields -5.
			return -(Round.ToInt (skillParam.value));
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でコインの基本値に加算するパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_COIN_CAPACITY_PERCENT_UP)]
	public class PlaceFieldTypeCoinPercentUpPassiveSkill : PlaceFieldTypeCoinPassiveSkill
	{
		public PlaceFieldTypeCoinPercentUpPassiveSkill()
		{

		}

		/// <summary>
		/// コインパッシブスキルがある場合の取得基礎値を取得。
		/// </summary>
		/// <returns>The coin rate.</returns>
		public override int GetCoinRate()
		{
			// Changes only the rate. A value of 20 yields +20 and leaves the flat coin value at 0.
			return Round.ToInt(skillParam.value);
		}
	}


	/// <summary>
	/// フィールドタイプ別場所でコインの基本値に減算するパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.PLACE_FIELDTYPE_COIN_CAPACITY_PERCENT_DOWN)]
	public class PlaceFieldTypeCoinPercentDownPassiveSkill : PlaceFieldTypeCoinPassiveSkill
	{
		public PlaceFieldTypeCoinPercentDownPassiveSkill()
		{

		}

		/// <summary>
		/// コインパッシブスキルがある場合の取得基礎値を取得。
		/// </summary>
		/// <returns>The coin rate.</returns>
		public override int GetCoinRate()
		{
			// A value of 20 yields -20. The data must store a positive number, or the effect
			// reverses.
			return -(Round.ToInt (skillParam.value));
		}
	}
}

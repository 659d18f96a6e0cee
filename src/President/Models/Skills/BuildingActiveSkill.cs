/*
 * Defines the abstract base for a building's active skill, carrying a reference to its
 * ActiveSkillDef and a cool time. Subclasses override the default behaviour, which has no target
 * type and treats an area as valid when it lies inside the session's buildable area. By default
 * the invoke methods do nothing, the skill is always invocable and active, and the description
 * comes from the definition. The nested SkillParam holds optional numeric parameters that default
 * to zero.
 */
using System;
using UnityEngine;

namespace President.Models.Defs {
	/// <summary>
	/// コスト消費型のスキル
	///   スキルIDごとにスキルクラスを追加していく
	/// </summary>
	[SuperClass(typeof(SkillType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class BuildingActiveSkill {
		protected static Logger logger = new Logger("president.models.activeskill");

		[SerializableField ("skillId", "スキル種類")]
		protected Def<ActiveSkillDef>.Ref m_DescDef;
		public ActiveSkillDef descDef { get { return m_DescDef.Value; } }

		[SerializableField ("coolTime", "再使用可能までの時間")]
		protected ScalableTimeSpan m_coolTime;

		/// <summary>
		/// 再使用可能までの時間
		/// </summary>
		public ScalableTimeSpan coolTime { get { return m_coolTime; } }

		/// <summary>
		/// スキルの対象タイプ
		/// </summary>
		public virtual SkillTargetType skillTargetType{
			get{
				return SkillTargetType.NONE;
			}
		}

		/// <summary>
		/// スキルの対象エリアが有効かどうか
		/// </summary>
		public virtual bool IsSetArea(RectArea area){
			// Valid only when the current session's buildable area contains the whole of area;
			// Session.current must be set.
			return ((IArea)Session.current.buildings.buildableArea).IsSuperSetOf ((IArea)area);
		}

		/// <summary>
		/// 対象の施設のコイン効果が適用されるかどうか
		/// </summary>
		public virtual bool isEffectCoinFromTargetBuildings {
			get {
				return false;
			}
		}

		/// <summary>
		/// スキルを発動する
		/// </summary>
		/// <param name="building">Building.</param>
		public virtual void Invoke (BuildingModel building){
			
		}

		/// <summary>
		/// スキルを発動する（エリア）
		/// </summary>
		public virtual void InvokeArea (UserModel self, BuildingModel building, RectArea area){

		}

		/// <summary>
		/// 発動できるかどうか
		/// </summary>
		public virtual bool IsInvocable(UserModel invoker, BuildingModel building){
			return true;
		}

		/// <summary>
		/// 設置後に発動待機状態になるかどうか
		/// </summary>
		public virtual bool IsActive(){
			return true;
		}

		/// <summary>
		/// スキル説明を取得
		/// </summary>
		public virtual string GetDescription(){
			return descDef.description;
		}

		public class SkillParam {
			[SerializableField ("shape")]
			[Optional]
			protected XorInt m_shape = 0;

			[SerializableField ("count")]
			[Optional]
			protected XorInt m_count = 0;

			[SerializableField ("value", "渡す引数")]
			[Optional]
			protected XorFloat m_value = 0f;

			[SerializableField ("limit", "上限")]
			[Optional]
			protected XorInt m_limit = 0;

			public float value { get { return m_value; }}

			/// <summary>
			/// A single shape value gives a square, so 3 yields (3, 3).
			/// </summary>
			public Vector2 shape { get { return new Vector2 (m_shape, m_shape);} }

			public int count { get { return m_count; }}

			public int limit { get { return m_limit; } }
		}
	}

}

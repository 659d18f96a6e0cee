/*
 * Registered under TAKE_HAPPENING, this ability turns a hit into a happening action on the
 * building, using the happening def referenced in its param. Whether a building qualifies is left
 * to HappeningDef.CanTakeHappening, called with a fresh empty set and both flags false. The param
 * also holds whether and how far the happening spreads around the target, which this class never
 * reads.
 */
using President.Models.Defs;
using UnityEngine;
using President.Grid;

namespace President.Models.abilities
{
	[SubClass(AbilityType.TAKE_HAPPENING)]
	public class HappeningAbility : AttackerAbility
	{
		[TemporaryOptional]
		[SerializableField("param", "パラメーター")]
		protected AbilityParam m_param = new AbilityParam();
		
		public HappeningAbility()
		{
		}

		public AbilityParam param
		{
			get
			{
				return m_param;
			}
		}

		public override PresidentAction Invoke(UserModel user, AttackerModel attacker, BuildingModel building, int damage) {
			// The damage argument is not passed on, and happening.Value resolves the referenced
			// def on every call.
			return AttackerTakeHappeningActionExtensions.TakeAttackerHappening (user, attacker, building, param.happening.Value);
		}
		
		public override void ShowAttackEffect(BuildingModel building) {
			var b = GridFacade.Instance.Retrieve (building);
			b.StartTapEffect ();
		}

		public override bool IsInvokableBuilding(BuildingModel building) {
			// A new empty HashSet is passed on each call, so nothing from an earlier check carries
			// over.
			return HappeningDef.CanTakeHappening (param.happening.Value.happeningDef, building, new System.Collections.Generic.HashSet<BuildingModel>(), false, false);
		}

		public class AbilityParam {
			[SerializableField("isAttackRound", "周囲にハプニングを発生させるか")]
			[TemporaryOptional]
			protected bool m_isAttackRound = false;		// 攻撃した対象の周囲の建物にハプニングを発生させるか
			
			[SerializableField("happening", "起こす対象のハプニング")]
			[TemporaryOptional]
			protected Def<HappeningParamDef>.Ref m_happening = new Def<HappeningParamDef>.Ref (3);
			
			[SerializableField("AttackRoundSize", "周囲にハプニングを発生させるサイズ")]
			[TemporaryOptional]
			protected int m_attackRoundSize = 1;	// 攻撃を受けた建物の周囲にn-1ブロック目まで攻撃する

			public Def<HappeningParamDef>.Ref happening {
				get {
					return m_happening;
				}
			}
			
			public bool isAttackRound {
				get {
					return m_isAttackRound;
				}
			}
			
			public int attackRoundSize {
				get {
					return m_attackRoundSize;
				}
			}
		}
	}
}

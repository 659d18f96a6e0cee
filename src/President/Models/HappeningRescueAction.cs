/*
 * Fires a building's happening-support skill against the happenings it can rescue. The constructor
 * builds one send-data record per rescuable building, holding the happening id, the total damage,
 * the new attack value and the elapsed growth time. PrepareImpl rejects the action if any recorded
 * id is no longer among the session's happenings. ExecuteImpl starts the skill cool time and emits
 * SKILL_INVOKE with the buildings whose new attack value is positive. It then applies each record
 * to its happening's building with the skill's staff and emits TROUBLE_RESCUE.
 */
namespace President.Models {	
	using System;
	using System.Linq;
	using President.Grid;
	using President.Models.Defs;
	using UnityEngine;

	[MultiPlayAction(false)]
	[PresidentAction(ActionType.BuildingSkill_happeningSupport)]
	public partial class RescueHappeningAction : BuildingAction {
		/// <summary>
		/// A serialized per-happening snapshot; the integer values are stored as XorInt and cast
		/// back to int in the getters.
		/// </summary>
		public class HappeningResuceSendData {
			[SerializableField("userHappeningId")]
			protected XorInt m_userHappeningId;

			[SerializableField("reduceValue", "与えた総ダメージ")]
			protected XorInt m_reduceValue;

			[SerializableField("attackValue", "再設定するattackValue")]
			protected XorInt m_attackValue;

			[SerializableField("timeElapsedForGrowing", "ハプニングが経過した時間間隔(領域拡大用)。スピードが更新される度に変更されます")]
			protected TimeSpan m_timeElapsedForGrowing;

			public HappeningResuceSendData() { }

			public HappeningResuceSendData(int id, int reduce, int attack, TimeSpan elapsed) {
				m_userHappeningId = (XorInt)id;
				m_reduceValue = (XorInt)reduce;
				m_attackValue = (XorInt)attack;
				m_timeElapsedForGrowing = elapsed;
			}

			public int userHappeningId {
				get { return (int)this.m_userHappeningId; }
			}

			public int reduceValue {
				get { return (int)this.m_reduceValue; }
			}

			public int attackValue {
				get { return (int)this.m_attackValue; }
			}

			public TimeSpan timeElapsedForGrowing {
				get { return this.m_timeElapsedForGrowing; }
			}
		}

		[SerializableField("userHappenings")]
		protected System.Collections.Generic.List<HappeningResuceSendData> m_userHappenings = new System.Collections.Generic.List<HappeningResuceSendData>();

		public RescueHappeningAction(){}

		/// <summary>
		/// Each happening the building's skill can rescue takes the skill's value at once and its
		/// areaAttackValue more each second.
		/// </summary>
		public RescueHappeningAction(BuildingModel target) : base(target) {
			// areaAttackValue is passed as the attack increase, and the skill's value, cast to
			// int, as the base reduction.
			var skill = target.def.activeSkill as Skills.HappeningBuildingActiveSkill;
			foreach (var building in target.GetRescueBuildings()) {
				m_userHappenings.Add(SetSpeedInfo(building.happening, skill.skillParam.areaAttackValue, (int)skill.skillParam.value));
			}
		}

		public System.Collections.Generic.List<HappeningResuceSendData> userHappenings {
			get { return this.m_userHappenings; }
		}

		/// <summary>
		/// Example: with reduce 50, attackValue 4 and GetAttackCount 10, reduceTotal is 50 + 40 =
		/// 90, and with addAttackValue 3 the next attack is 7; an attack value of zero adds no
		/// prior damage.
		/// </summary>
		protected HappeningResuceSendData SetSpeedInfo(HappeningModel happening, int addAttackValue, int reduce) {
			int reduceTotal = reduce;
			int nextAttack = happening.attackValue + addAttackValue;
			var elapsedTime = happening.GetTimeElapsedForGrowing();

			var id = happening.userHappeningId;
			if (happening.attackValue != 0) {
				reduceTotal += happening.GetAttackCount() * happening.attackValue;
			}

			return new HappeningResuceSendData(id, reduceTotal, nextAttack, elapsedTime);
		}

		public override bool PrepareImpl(UserModel user) {
			foreach (var userHappening in this.m_userHappenings) {
				// A single missing happening fails the whole action.
				if (!this.currentSession.happenings.Any(x => x.userHappeningId == userHappening.userHappeningId))
					return false;
			}

			return true;
		}

		public override bool ExecuteImpl(UserModel user) {
			var building = this.GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(time);

			// ToList evaluates this at once, indexing userIdHappenings by id, so it relies on the
			// ids checked in PrepareImpl still being present.
			var buildings = this.userHappenings.Where(x => x.attackValue > 0).Select(x => this.currentSession.happenings.userIdHappenings[x.userHappeningId].building);
			user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(building, buildings.ToList()));
			foreach (var data in this.userHappenings.ToArray()) {
				// Looks each happening up through GetByHash with the id's string form rather than
				// through userIdHappenings.
				var createdHappening = this.currentSession.happenings.GetByHash(data.userHappeningId.ToString());
				createdHappening.building.UpdateHappening(data, building.def.activeSkill.descDef.staff);
			}
			user.Emit(UserModel.EventType.TROUBLE_RESCUE, building);
			this.currentSession.SetDirty();
			return true;
		}
	}
}

namespace Core {
	using System.Collections.Generic;
	using System.Linq;
	using President;
	using President.Models;	
	using President.Models.Defs;
	using UnityEngine;
	
	static class RescueHappeningExtensions {
		public static RescueHappeningAction Rescue(this IHasUserExecutor user, BuildingModel model) {
			var action = new RescueHappeningAction(model);
			return user.Execute(action);
		}
	}
}

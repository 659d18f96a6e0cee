using System;
using System.Collections.Generic;
using System.Linq;
using Core;

namespace President.Models.Future
{
	public class AttackerChangeTargetCalculator : ProxyableCalculator<AttackerModel> 
	{
		protected override void Take(AttackerModel attacker)
		{
		    // Every unlocked attacker without a valid target is retargeted, not only the one
		    // taken.
		    var targetAttackers = ModelReferences.ProtectFromRemove(GetTargetAttackers(), Session.current.attackers);
			var user = attacker.owner.GetValue(Session.current);

			foreach (var targetAttacker in targetAttackers)
			{
				ProcessAttacker(targetAttacker);
			}
		}

		private void ProcessAttacker(AttackerModel attacker)
		{
		    var owner = attacker.owner.GetValue(Session.current);
			var buildings = Session.current.buildings;
			var attackers = Session.current.attackers;

			if (attacker.def.canCounterattack || attacker.IsDefender)
			{
				AttackerModel defender = null;
				
				// 1. 반격을 할 수 있는 타입
				// 2. 방어자(상대방이 정한 유닛)
				// 이 경우에는 유닛(방어자, 반격자 포함)을 우선시되게 공격한다.
				// 만약 탐색되는 유닛이 없을 경우에는 건물을 우선적으로 공격한다.
				var targets = attacker.IsDefender ? attackers.GetDefenceTypeAttackers(attacker.def.defenseType) : attackers.GetDefenceTypeDefenders(attacker.def.defenseType);
				// Candidates must be alive and belong to neither the attacker's owner nor its
				// team.
				defender =
				targets
					.Where                        (x =>  x.hp > 0 && !x.owner.IsSameUserOrTeam(attacker.owner))
					.Where(x => attacker.IsDefender || (attacker.gridPos - x.gridPos).magnitude < attacker.def.searchRange)   // 방어자는 탐색제한을 검사하지않는다.
					.OrderBy                      (x => (attacker.gridPos - x.gridPos).magnitude)
					.Take(3)                      // 가장 가까이 있는 녀석 3마리
					.Choose(null);                // 랜덤으로 1마리 선정

				// When no unit is found, a defender falls through to Finish below and never picks
				// a building.
				if (defender != null)
				{
					owner.ChangeTargetDefender(attacker, defender);
					return;
				}
			}
			
			if (!attacker.IsDefender)
			{
				// 기본(방어자가 아님)
				// 건물 공격완료 이후에 목표지점을 없앴으므로 다시 목표지점을 선정한다.
				BuildingModel building = null;
				var isMulti = Session.current.isMulti;
				bool hasBuilding = false;

				// In multi play the check uses the first opposite team's attackables. Otherwise it
				// uses the owner's own entry.
				if (isMulti)
				{
					var oppositeTeam = Session.current.GetOppositeTeams(owner).FirstOrDefault();
					hasBuilding = buildings.attackables[oppositeTeam].HasAttackableBuildings(new[] { attacker.def });
				}
				else
				{
					hasBuilding = buildings.attackables[owner].HasAttackableBuildings(new[] { attacker.def });
				}

				if (hasBuilding)
				{
					building = attacker.GetNextTargetBuilding(buildings);
				}				

				// Building stays null when hasBuilding is false, so the attacker is finished.
				if (building == null)
				{
			        owner.Finish(attacker);			// 이 유닛이 타겟으로 설정할 타겟건물이 없음. 알아서 퇴각행동
				}
				else
				{
					owner.ChangeTarget(attacker, building);
				}
			}
			else
			{
				// 방어자이고 방어할 대상이 없음. 알아서 퇴각행동
				owner.Finish(attacker);
			}
		}

		private IEnumerable<AttackerModel> GetTargetAttackers()
		{
			var buildings = Session.current.buildings;
			return LockExtensions.Unlocked(Session.current.attackers).
				Where(x => !x.HasValidTarget(Session.current));
		}

		protected override Event GetNextEvent()
		{
			// Due immediately. Any unlocked attacker without a valid target triggers it.
			var attacker = GetTargetAttackers().FirstOrDefault();
			if (attacker != null)
			{
				return new Event(TimeProvider.time, attacker);
			}
			return Never;
		}
	}
}

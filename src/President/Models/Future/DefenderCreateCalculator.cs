/*
 * Schedules defender spawns from defense buildings. Candidates come from two sources. The first is
 * buildings that can defend the target of a ready-to-attack attacker and can start creating a
 * defender. The second is defense buildings that can create their next defender while some
 * attacker has a defense type they cover. The event time is the earliest nextCreatableDefenderAt,
 * clamped to now. Taking the event puts a defender from every unlocked candidate that shares that
 * exact time. Results are cached per Unity frame and cleared after each take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models.Skills.Passive;
using UnityEngine;

namespace President.Models.Future
{
    public class DefenderCreateCalculator : ProxyableCalculator<BuildingModel>
    {
        private Event cachedEvent = null;

        protected Session currentSession
        {
            get { return Session.current; }
        }

        protected override void Take(BuildingModel context)
        {
            // All candidates whose nextCreatableDefenderAt equals the chosen building's are
            // handled in the same event.
            var targetBuildings = GetTargetBuildings()
                .Where(x => x.nextCreatableDefenderAt == context.nextCreatableDefenderAt)
                .ToArray();

            foreach (var defenseBuilding in targetBuildings)
            {
                if (LockExtensions.IsLocked(defenseBuilding))
                {
                    continue;
                }
                // Aims the defender at the first attacker that is not owned by the building's user
                // or team and whose defense type the building can defend; this can be null.
                var targetAttacker = GetTargetAttacker(defenseBuilding);
                var targetUser = defenseBuilding.user.GetValue(currentSession);
                var param = defenseBuilding.GetDefenseSkillParam();
                AttackerPutDefenderExtensions.PutDefender(targetUser, param.attacker, param.level, defenseBuilding.pos,
                    targetAttacker, defenseBuilding);
            }

            cachedEvent = null;
        }

        private AttackerModel GetTargetAttacker(BuildingModel context)
        {
            var user = context.user.GetValue(currentSession);
            return currentSession.attackers
                .Where(a => !a.owner.IsSameUserOrTeam(context.user))
                .Where(a => context.CanDefense(a.def.defenseType))
                .FirstOrDefault();
        }

        private IEnumerable<BuildingModel> GetTargetBuildings()
        {
            var buildings = currentSession.buildings;
            var attackers = currentSession.attackers;

            var targetViaDefenseSkill = attackers
                .Unlocked()
                .Where(x => x.GetTargetBuilding(buildings) != null)
                .Where(x => x.IsReadyForAttack(currentSession))
                .SelectMany(x => x.GetTargetBuilding(buildings).GetDefensibleBuildings(x.def))
                .Unlocked()
                .Where(x => x.canStartCreateDefender);

            var targetViaUnableBuildings = buildings.defenseBuildings.GetAll()
                .Unlocked()
                .Where(x => x.canCreateNextDefender)
                .Where(x => attackers.Any(a => x.CanDefense(a.def.defenseType)));

            return targetViaDefenseSkill.Concat(targetViaUnableBuildings);
        }

        protected override Event GetNextEvent()
        {
            if (lastGetEventFrame == Time.frameCount && cachedEvent != null)
            {
                return cachedEvent;
            }
            lastGetEventFrame = Time.frameCount;
            cachedEvent = null;
            var targets = GetTargetBuildings();

            // Example: if the earliest candidate became ready two seconds ago, the event is placed
            // at the current time instead.
            var defenseBuilding = targets.MinOrDefault(x => x.nextCreatableDefenderAt);

            Event ret;
            if (defenseBuilding != null)
            {
                var at = DateTimeUtil.Max(TimeProvider.time, defenseBuilding.nextCreatableDefenderAt);
                ret = new Event(at, defenseBuilding);
            }
            else
            {
                ret = Never;
            }

            cachedEvent = ret;
            return ret;
        }

        private int lastGetEventFrame = -1;
    }
}

/*
 * Triggers mines. Whenever an unlocked attacker stands on an available, unlocked mine building, an
 * event at the current time is produced for the first such building. Taking the event explodes the
 * mine for the building's user. Every attacker whose grid position lies inside the building's
 * area, expanded by the mine skill's range, takes the skill's damage.
 */
using System;
using System.Linq;
using Core;

namespace President.Models.Future
{
    public class DefenderMineCalculator : ProxyableCalculator<BuildingModel>
    {
        protected Session currentSession
        {
            get { return Session.current; }
        }

        protected override void Take(BuildingModel context)
        {
            var defenseUser = context.user.GetValue(currentSession);
            var param = context.mineSkillParam;
            var area = BuildingGeometryExtensions.GetArea(context).GetExpandedArea(param.range);
            // Attackers in the area are selected whether or not they are locked, and the query is
            // lazy, so it is evaluated inside ExplodeMine.
            var targets = currentSession.attackers
                .Where(x => area.Contains(x.gridPos));
            AttackerExplodeMineExtensions.ExplodeMine(defenseUser, context, targets, param.damage);
        }

        protected override Event GetNextEvent()
        {
            var buildings = currentSession.buildings;
            var target = LockExtensions
                .Unlocked(Session.current.attackers)
                .Select(x => STuple.Create(x, x.GetBuildingAtCurrent(buildings)))
                .Where(x => x.second != null && x.second.available)
                .Where(x => x.second.IsMineBuilding())
                .Select(x => x.second)
                .Unlocked()
                .FirstOrDefault();

            if (target != null)
            {
                // The current time makes the event due immediately in the calculator loop.
                return new Event(TimeProvider.time, target);
            }
            else
            {
                return Never;
            }
        }
    }
}

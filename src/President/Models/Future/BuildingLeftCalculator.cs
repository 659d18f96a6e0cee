/*
 * Schedules when an incomplete building is left. Among the user's unlocked, completable incomplete
 * buildings, it picks the one with the earliest completableAt and adds the area's
 * leftBuildingTime. When that moment arrives, it hands the building to
 * BuildingLeftExtensions.LeftBuilding.
 */
using System;
using System.Linq;
using Core;
using UnityEngine;

namespace President.Models.Future
{
    public class BuildingLeftCalculator : ProxyableCalculator<BuildingModel>
    {
        protected override void Take(BuildingModel context)
        {
            if (context != null)
            {
                BuildingLeftExtensions.LeftBuilding(m_user, context);
            }
        }

        protected override Event GetNextEvent()
        {
            var target = m_user
                .buildings.incompleteBuildings[m_user]
                .Where(x => !LockExtensions.IsLocked(x) && x.isCompletable)
                .MinOrDefault(x => x.completableAt);

            if (target == null)
            {
                return Never;
            }

            var at = target.completableAt + Session.current.areaSetting.leftBuildingTime;
            // A deadline that has already passed is clamped to the current time, so the event is
            // due at once instead of being dated in the past.
            var time = TimeProvider.time < at ? at : TimeProvider.time;

            return new Event(time, target);
        }
    }
}

/*
 * Completes this user's buyouts. GetNextEvent considers m_user's unlocked, unfinished buyouts that
 * complete before the area setting ends, and Take completes the chosen one through
 * BuyoutCompleteExtensions.
 */
using System;
using System.Linq;
using Core;

namespace President.Models.Future
{
    public class BuildingBuyoutCalculator : ProxyableCalculator<BuyoutBuildingModel>
    {
        protected override void Take(BuyoutBuildingModel context)
        {
            var branch = context.GetBranch(m_user.buildings);

            // The complete view is shown when there is no branch building or when its branch has
            // enough resource.
            bool isComplateShowCompleteView = branch == null ? true : branch.hasEnoughResource;

            BuyoutCompleteExtensions.BuyoutComplete(m_user, context, isComplateShowCompleteView);
        }

        protected override Event GetNextEvent()
        {
            var buildings = m_user.buildings;
            var buyouts = Session.current.buyouts.Where(x => LockExtensions.IsLocked(x) == false && x.isFinish == false && UserModelExteisions.IsSameUser(m_user, x.GetUser(buildings))).Where(x => x.completedAt < Session.current.areaSetting.endAt);
            // A buyout whose branch lacks enough resource is returned at the current time, ahead
            // of the completedAt order. ToArray materializes the query once for this scan.
            foreach (var buyout in buyouts.ToArray())
            {
                var building = buyout.GetBranch(m_user.buildings);

                if (building != null && building.hasEnoughResource == false)
                {
                    return new Event(TimeProvider.time, buyout);
                }
            }

            var target = buyouts.MinOrDefault(x => x.completedAt);
            if (target != null)
            {
                var time = TimeProvider.time < target.completedAt ? target.completedAt : TimeProvider.time;
                return new Event(time, target);
            }
            
            return Never;
        }
    }
}

/*
 * Fails fire happenings on the user's buildings when their duration runs out. The unlocked
 * building whose fire start time plus duration comes first is scheduled at that end time, and
 * taking it calls FailHappening. Nothing is scheduled until happeningFailedLock is finished for
 * the user.
 */
using System.Linq;
using Core;
using President.Models.Defs;

namespace President.Models.Future
{
    public class HappeningFailedCalculator : ProxyableCalculator<BuildingModel>
    {
        protected override Event GetNextEvent()
        {
            if (!ConstantsDef.Instance.happeningFailedLock.IsFinish(m_user))
            {
                return Never;
            }

            var target = m_user.buildings.happeningBuildings[m_user]
                .Where(x => x.happening.def is FireHappeningDef)
                .Where(x => !LockExtensions.IsLocked(x))
                .MinOrDefault(x => x.happening.startedAt + x.happening.param.duration);

            if (target != null)
            {
                return new Event(target.happening.startedAt + target.happening.param.duration, target);
            }
            else
            {
                return Never;
            }
        }

        protected override void Take(BuildingModel building)
        {
            FailHappeningExtensions.FailHappening(m_user, building);
        }
    }
}

/*
 * Ends this user's area abilities. GetNextEvent picks m_user's unlocked ability with the earliest
 * completedAt, and Take deletes its invocation and then runs the area-ability finish for it.
 */
using System;
using System.Linq;
using Core;

namespace President.Models.Future
{
    public class AreaAbilityCalculator : ProxyableCalculator<AreaAbilityModel>
    {
        protected override void Take(AreaAbilityModel model)
        {
            model.DeleteInvoke(m_user);
            AreaAbilityFinishExtensions.AreaAbilityFinish(m_user, model);
        }

        protected override Event GetNextEvent()
        {
            var target = Session.current.abilities.Where(x => !LockExtensions.IsLocked(x) && x.user == m_user).MinOrDefault(x => x.completedAt);
            if (target != null)
            {
                // A completion time already in the past is clamped to now, so the event fires
                // immediately.
                var time = target.completedAt < TimeProvider.time ? TimeProvider.time : target.completedAt;
                return new Event(time, target);
            }
            return Never;
        }
    }
}

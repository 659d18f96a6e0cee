/*
 * For each unlocked, attacking move happening, schedules the end of its destruction at
 * finishDestroyAt, earliest first. Taking the event calls MonsterDestroyEnd for the calculator's
 * user.
 */
using System.Linq;
using Core;

namespace President.Models.Future
{
    public class HappeningDestroyCalculator : ProxyableCalculator<MoveHappeningModel>
    {
        protected override Event GetNextEvent()
        {
            var target = Session.current.happenings.OfType<MoveHappeningModel>()
                .Where(x => x.isAttack && !LockExtensions.IsLocked(x))
                .MinOrDefault(x => x.finishDestroyAt);

            if (target != null)
            {
                // Unlike the building-left calculator, a finishDestroyAt already in the past is
                // not clamped to now.
                return new Event(target.finishDestroyAt, target);
            }
            else
            {
                return Never;
            }
        }

        protected override void Take(MoveHappeningModel happening)
        {
            MoveHappeningDestroyEndActionExtensions.MonsterDestroyEnd(m_user, happening);
        }
    }
}

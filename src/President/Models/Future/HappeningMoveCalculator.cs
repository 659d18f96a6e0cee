/*
 * Per-user calculator that advances moving monster happenings. It reads Session.current rather
 * than a held session, picks the unlocked, non-attacking MoveHappeningModel with the earliest
 * nextMovedAt, and moves it through the user given at Setup.
 */
using System.Linq;

namespace President.Models.Future
{
    public class HappeningMoveCalculator : ProxyableCalculator<MoveHappeningModel>
    {

        protected override Event GetNextEvent()
        {
            var happening = Session.current.happenings.OfType<MoveHappeningModel>()
                .Where(x => x.isAttack == false && Core.LockExtensions.IsLocked(x) == false)
                .MinOrDefault(x => x.nextMovedAt);

            if (happening != null)
            {
                return new Event(happening.nextMovedAt, happening);
            }
            return Never;
        }

        protected override void Take(MoveHappeningModel happening)
        {
            m_user.MonsterMove(happening);
        }
    }
}

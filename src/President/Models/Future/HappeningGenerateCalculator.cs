/*
 * Turns reserved happenings into live ones when their start time comes. GetNextEvent picks the
 * unlocked reservation with the earliest startedAt, and Take resolves it. Monster happenings are
 * created through the session user. Other happenings are aimed at a building chosen from the
 * reservation's seed; they are blocked by prevention or started as trouble, or cancelled when no
 * target exists or the building-happening cap is reached.
 */
using System;
using System.Linq;
using President.Models.Defs;

namespace President.Models.Future
{
    public class HappeningGenerateCalculator : Takable<HappeningReservedModel>
    {
        private Session m_session;

        public HappeningGenerateCalculator(Session session)
        {
            m_session = session;
        }

        protected override Event GetNextEvent()
        {
            var happening = m_session.reservedHappenings
                .Where(x => Core.LockExtensions.IsLocked(x) == false)
                .MinOrDefault(x => x.startedAt);

            if (happening != null)
            {
                // Clamps the event to the present: a reservation that started at 9:00 but is seen
                // at 9:05 is scheduled for 9:05, so an overdue reservation is taken right away.
                var at = TimeProvider.time >= happening.startedAt ? TimeProvider.time : happening.startedAt;
                return new Event(at, happening);
            }
            return Never;
        }

        protected override void Take(HappeningReservedModel model)
        {
            // The target is chosen before the type is checked, though only the non-monster branch
            // uses it.
            BuildingModel target = HappeningDef.ChooseHappening(m_session, model.happening.happeningDef, model.randSeed, null, false);
            if (model.happening.happeningDef.type != HappeningType.MONSTER)
            {
                // CanTakeHappeningWithLimit returns true when the cap is already reached, so true
                // here cancels the reservation.
                if (target == null || CanTakeHappeningWithLimit())
                {
                    CancelHappeningActionExtensions.CancelHappening(m_session.user, model);
                }
                else
                {
                    UserModel targetUser = target.user.GetValue(m_session);
                    if (target.InPreventionHappening(model.happening.happeningDef.type))
                    {
                        Core.PreventionHappeningExtensions.PreventionHappening(targetUser, model);
                    }
                    else
                    {
                        Core.StartTroubleExtensions.StartTrouble(targetUser, target, model);
                    }

                    // The target owner's citylog counter is raised only while calculating offline.
                    if (m_session.isOffline)
                    {
                        targetUser.citylog += 1;
                    }
                }
            }
            else
            {
                m_session.user.MonsterCreate(model);
            }
        }

        /// <summary>
        /// Caps building happenings by owned area: with 40 cells owned, a coefficient of 0.1 and
        /// happeningMaxNum 3, ceil(4.0) = 4 is clamped to 3, so 3 existing building happenings
        /// already give true.
        /// </summary>
        public bool CanTakeHappeningWithLimit()
        {
            Session session = m_session;
            // Buildings whose user id is 0 are left out, and each building counts as the number of
            // cells in its area.
            var buildingCount = session.buildings.Where(x => x.user.id != 0).Select(x => Core.BuildingGeometryExtensions.GetArea(x).Count).Sum();
            int happeningNum = UnityEngine.Mathf.CeilToInt(buildingCount * session.happeningCoefficient);
            happeningNum = happeningNum <= session.happeningMaxNum ? happeningNum : session.happeningMaxNum;
            return session.happenings.buildingHappenings.Count >= happeningNum;
        }
    }
}

/*
 * Lets a building report to a defense building when an attacker steps on it. It looks for the
 * first unlocked attacker standing on an available, unlocked building that can report for the
 * attacker's def and has a defense building to report to. That match yields an event at the
 * current time. Taking the event passes the building's user, the reporting building and the
 * defense building to ReportDefenseBuilding.
 */
using System;
using System.Linq;
using Core;

namespace President.Models.Future
{
    public class DefenderReportCalculator : ProxyableCalculator<CTuple<BuildingModel, BuildingModel>>
    {
        protected Session currentSession
        {
            get { return Session.current; }
        }

        protected override void Take(CTuple<BuildingModel, BuildingModel> _context)
        {
            // first is the building that was stepped on; second is the defense building found by
            // GetReportDefenseBuilding.
            var reportBuilding = _context.first;
            var defenseUser = reportBuilding.user.GetValue(currentSession);
            var defenseBuilding = _context.second;
            AttackerReportDefenseExtensions.ReportDefenseBuilding(defenseUser, reportBuilding, defenseBuilding);
        }

        protected override Event GetNextEvent()
        {
            var buildings = currentSession.buildings;
            var result = LockExtensions
                .Unlocked(Session.current.attackers)
                .Select(x => STuple.Create(x, x.GetBuildingAtCurrent(buildings)))
                .Where(x => x.second != null && x.second.available)
                .Where(x => x.second.CanReportToDefenseBuilding(x.first.def))
                .Select(x => x.second)
                .Unlocked()
                .Select(x => CTuple.Create(x, x.GetReportDefenseBuilding()))
                .Where(x => x.second != null)
                .FirstOrDefault();

            if (result != null)
            {
                return new Event(TimeProvider.time, result);
            }
            else
            {
                return Never;
            }
        }
    }
}

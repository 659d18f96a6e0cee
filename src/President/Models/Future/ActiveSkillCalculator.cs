/*
 * Schedules active skills. GetNextEvent picks the available active-skill building that has no
 * balloon showing and whose skill is ready earliest. Take sets that building's balloon flag and
 * prepares its skill, and the flag keeps it out of later searches.
 */
using System.Linq;
using Core;

namespace President.Models.Future
{
	public class ActiveSkillCalculator : ProxyableCalculator<BuildingModel>
	{
		protected override void Take(BuildingModel model)
		{
			model.IsDisplayingActiveSkillBalloon = true;
			model.PrepareActiveSkill();
		}

		protected override Event GetNextEvent()
		{
			var buildings = m_user.buildings.activeSkillBuildings.GetAll();
			var target = BuildingPathing.Available(buildings).Where(x => !x.IsDisplayingActiveSkillBalloon).MinOrDefault(_ => _.GetActiveSkillAvailableTime());
			if (target != null)
			{
				var time = target.GetActiveSkillAvailableTime() < TimeProvider.time ? TimeProvider.time : target.GetActiveSkillAvailableTime();
				return new Event(time, target);
			}
			return Never;
		}
	}
}

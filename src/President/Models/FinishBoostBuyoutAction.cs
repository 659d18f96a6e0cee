/*
 * Completes a buyout early through a building skill. It starts the building's active-skill cool
 * time and sets the buyout's completion time.
 */
using System;

namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.BuildingSkill_boostBuyoutComplete)]
    public class FinishBoostBuyoutAction : DoubleTargetAction<BuildingModel, BuyoutBuildingModel>
    {

        public FinishBoostBuyoutAction() { }

        public FinishBoostBuyoutAction(BuildingModel building, BuyoutBuildingModel buyoutModel)
            : base(building, buyoutModel)
        {
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = this.GetPrimaryValue(user.buildings);
            // The cool time starts at TimeProvider.time, while the completion below uses
            // this.time, the action's own time.
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);

            var buyout = this.GetSecondaryValue(this.currentSession.buyouts);
            buyout.SetCompletedAt(this.time);

            return true;
        }
    }
}

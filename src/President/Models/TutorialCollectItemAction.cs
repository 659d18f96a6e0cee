/*
 * Tutorial variant of item collection. ExecuteImpl clears the building's tutorial flag, then runs
 * the normal collection in the parent. The Core factory picks this class when that flag is set.
 */
using System;

namespace President.Models
{
    [PresidentAction(ActionType.Tutorial_collectItem)]
    public class TutorialCollectItemAction : CollectItemAction
    {
        public TutorialCollectItemAction()
        {
        }

        public TutorialCollectItemAction(BuildingModel building, Def<President.Models.Defs.ItemDef>.Ref item, int count,
            DateTime collectedAt) : base(building, item, count, collectedAt)
        {
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            building.modifiedForTutorial = false;
            return base.ExecuteImpl(user);
        }
    }
}

using System.Linq;
using President.Models;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Starts the promotion (rank-up or level-up) the game currently offers for the first
    /// building the matcher accepts, paying its price as the upgrade panel does. Nothing starts
    /// when the building has no promotion on offer.
    /// </summary>
    [SubClass(TutorialInstructionType.PROMOTE)]
    public class PromoteInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        private BuildingMatcher m_matcher;

        public override void Execute(TutorialController controller)
        {
            var building = facade.buildings.First(x => m_matcher.Match(x.buildingModel));
            var context = building.buildingModel.promotionContext;
            if (context != null)
            {
                facade.currentUser.PromoteStart(context.promotion.price, context);
            }
        }
    }

    /// <summary>
    /// Locks building level-up and rank-up, which hides their buttons, until UNLOCK_PROMOTION.
    /// </summary>
    [SubClass(TutorialInstructionType.LOCK_PROMOTION)]
    public class LockPromotionInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            controller.LockFeature(FeatureType.LEVELUP_BUILDING);
        }
    }

    [SubClass(TutorialInstructionType.UNLOCK_PROMOTION)]
    public class UnlockPromotionInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            controller.UnlockFeature(FeatureType.LEVELUP_BUILDING);
        }
    }
}

using System.Linq;
using President.Models;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Selects the first building the matcher accepts, whatever the SELECT_BUILDING lock says,
    /// and keeps it as the controller's selected building.
    /// </summary>
    [SubClass(TutorialInstructionType.SELECT_BUILDING)]
    public class SelectBuildingInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        private BuildingMatcher m_matcher;

        public override void Execute(TutorialController controller)
        {
            var building = facade.buildings.First(x => m_matcher.Match(x.buildingModel));
            controller.selectedBuilding = building;
            input.SelectBuilding(building, true);
        }
    }

    /// <summary>
    /// Clears the selection, whatever the UNSELECT_BUILDING lock says.
    /// </summary>
    [SubClass(TutorialInstructionType.UNSELECT_BUILDING)]
    public class UnselectBuildingInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            controller.selectedBuilding = null;
            input.UnselectBuilding(true);
        }
    }

    /// <summary>
    /// Selects the first temporary building on the grid (one not yet placed for real).
    /// </summary>
    [SubClass(TutorialInstructionType.SELECT_TEMPORARY_BUILDING)]
    public class SelectTemporaryBuildingInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            var building = facade.buildings.First(x => x.isTemporary);
            controller.selectedBuilding = building;
            input.SelectBuilding(building, true);
        }
    }
}

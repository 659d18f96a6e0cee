using System.Linq;
using President.Grid;
using President.Models;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Draws the electricity and water supply lines out of the chosen corners (upper-left,
    /// upper-right, bottom-left, bottom-right) of the first building the matcher accepts; a type
    /// with no corner set has its line removed.
    /// </summary>
    [SubClass(TutorialInstructionType.SET_RESOURCE_LINE)]
    public class SetResourceLineInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        private BuildingMatcher m_matcher;

        [SerializableField("electricity"), Optional]
        private bool[] m_electricity = new bool[4];

        [SerializableField("water"), Optional]
        private bool[] m_water = new bool[4];

        public override void Execute(TutorialController controller)
        {
            var building = facade.buildings.First(x => m_matcher.Match(x.buildingModel));
            var lines = building.GetComponent<TutorialResourceLineController>();
            lines.SetElectricity(m_electricity[0], m_electricity[1], m_electricity[2], m_electricity[3]);
            lines.SetWater(m_water[0], m_water[1], m_water[2], m_water[3]);
        }
    }

    [SubClass(TutorialInstructionType.CLEAR_ALL_RESOURCE_LINES)]
    public class ClearAllResourceLinesInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            foreach (var lines in facade.buildings.Select(x => x.GetComponent<TutorialResourceLineController>()).Where(x => x != null))
            {
                lines.SetElectricity(false, false, false, false);
                lines.SetWater(false, false, false, false);
            }
        }
    }
}

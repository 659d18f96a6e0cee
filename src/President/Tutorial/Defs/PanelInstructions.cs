using System.Collections;
using President.Views;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Holds the tutorial until the target panel is among the showing panels.
    /// </summary>
    [SubClass(TutorialInstructionType.WAIT_FOR_PANEL_SHOW)]
    public class WaitForPanelShowInstruction : PanelInstruction
    {
        public override IEnumerator Wait()
        {
            while (!SingletonBehaviour<PanelManager>.Instance.HasPanel(m_target))
            {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Holds the tutorial until the target panel is no longer among the showing panels.
    /// </summary>
    [SubClass(TutorialInstructionType.WAIT_FOR_PANEL_HIDE)]
    public class WaitForPanelHideInstruction : PanelInstruction
    {
        public override IEnumerator Wait()
        {
            while (SingletonBehaviour<PanelManager>.Instance.HasPanel(m_target))
            {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Turns the showing target panel's object on or off; the panel must be showing.
    /// </summary>
    [SubClass(TutorialInstructionType.SWITCH_PANEL_ACTIVE)]
    public class SwitchPanelActiveInstruction : PanelInstruction
    {
        [SerializableField("active")]
        private bool m_active;

        public override void Execute(TutorialController controller)
        {
            SingletonBehaviour<PanelManager>.Instance.GetPanel(m_target).gameObject.SetActive(m_active);
        }
    }

    [SubClass(TutorialInstructionType.PANEL_SHOW)]
    public class ShowPanelInstruction : PanelInstruction
    {
        public override void Execute(TutorialController controller)
        {
            controller.ShowPanel(m_target);
        }
    }

    /// <summary>
    /// Opens the mission panel the way the game UI's mission button does.
    /// </summary>
    [SubClass(TutorialInstructionType.MISSION_PANEL_SHOW)]
    public class ShowMissionPanelInstruction : PanelInstruction
    {
        public override void Execute(TutorialController controller)
        {
            GameUI.Instance.ShowQuest();
        }
    }

    /// <summary>
    /// Opens the store, which also shows whatever an earlier SCHEDULE_SELECT_STORE_* step set.
    /// </summary>
    [SubClass(TutorialInstructionType.BUILD_PANEL_SHOW)]
    public class ShowBuildPanelInstruction : PanelInstruction
    {
        public override void Execute(TutorialController controller)
        {
            GameUI.Instance.ShowBuild();
        }
    }

    [SubClass(TutorialInstructionType.PANEL_HIDE)]
    public class HidePanelInstruction : PanelInstruction
    {
        public override void Execute(TutorialController controller)
        {
            controller.HidePanel(m_target);
        }
    }
}

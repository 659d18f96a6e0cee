using President.Models;
using President.Models.Defs;
using President.Views;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Shows the target panel listing the names of everyone in the current game.
    /// </summary>
    [SubClass(TutorialInstructionType.PVP_SHOW_BATTLE_MEMBERS)]
    public class PvpShowBattleMembers : PanelInstruction
    {
        public override void Execute(TutorialController controller)
        {
            SingletonBehaviour<PanelManager>.Instance.Show<Panel>(m_target, new MemberListViewModel(Session.current));
        }
    }

    /// <summary>
    /// Reserves a building for the player's storage, to be handed over by PVP_UPDATE_STORAGE.
    /// </summary>
    [SubClass(TutorialInstructionType.PVP_ADD_STORAGE)]
    public class PvpAddStorage : TutorialInstruction
    {
        [SerializableField("building")]
        private Def<BuildingParameterDef>.Ref m_building;

        [SerializableField("count")]
        private int m_count;

        public override void Execute(TutorialController controller)
        {
            facade.currentUser.reservedBuildings.Add(new ReservedStorageBuildingModel(m_building.Value, m_count));
        }
    }

    /// <summary>
    /// Announces the reserved buildings, as the timed storage refresh of a multiplayer game does,
    /// so the supply panel offers them to the player.
    /// </summary>
    [SubClass(TutorialInstructionType.PVP_UPDATE_STORAGE)]
    public class PvpUpdateStorage : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            facade.currentUser.UpdateStorageInPvP();
        }
    }

    /// <summary>
    /// Shows the target panel listing the player's mini missions and their rewards.
    /// </summary>
    [SubClass(TutorialInstructionType.PVP_SHOW_MINI_MISSIONS)]
    public class PvpShowMiniMissions : PanelInstruction
    {
        public override void Execute(TutorialController controller)
        {
            SingletonBehaviour<PanelManager>.Instance.Show<Panel>(m_target, new MiniMissionListViewModel(facade.currentUser));
        }
    }
}

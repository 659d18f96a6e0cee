using System;
using System.Collections.Generic;
using System.Linq;
using President.App;
using President.Models;
using President.Models.Defs;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Flies the player to a made-up rival city to attack it: the city is built here from the
    /// step's user and buildings, with no server behind it.
    /// </summary>
    [SubClass(TutorialInstructionType.PSEUDO_ATTACK_LOGIN)]
    public class PseudoAttackLoginInstruction : TutorialInstruction
    {
        [SerializableField("user")]
        private UserInstance m_user;

        [SerializableField("buildings")]
        private List<BuildingInstance> m_buildings;

        [SerializableField("nextInstructions"), Optional]
        private SerializableAsset<Instructions>.Ref m_nextInstructions;

        [SerializableField("scene"), Optional]
        private Def<SceneDef>.Ref m_scene;

        [SerializableField("areaRange")]
        private int m_areaRange;

        [SerializableField("attackers")]
        private List<ItemModel> m_attackers;

        [SerializableField("duration")]
        private TimeSpan m_duration;

        public override void Execute(TutorialController controller)
        {
            // The own city's calculators stop before the made-up city's session takes over, so no
            // action of the own city is made and sent into it.
            Session.current.ClearCalculators();
            var original = Session.current.user;
            var login = new PseudoAttackLoginModel(m_user.Create(original),
                new Buildings(m_buildings.Select(x => x.Create())), m_nextInstructions, original,
                m_scene, m_areaRange, m_attackers, m_duration);
            var main = SingletonBehaviour<Main>.Instance;
            main.AcquireLoginModel(login);
            main.PseudoAttackStart(login.DeriveSession());
        }
    }

    /// <summary>
    /// Starts a made-up multiplayer game: the first user is the player, the others play against
    /// them, all built here from the step's data with no server behind it.
    /// </summary>
    [SubClass(TutorialInstructionType.PSEUDO_LOGIN)]
    public class PseudoLoginInstruction : TutorialInstruction
    {
        [SerializableField("users")]
        private List<UserInstance> m_users;

        [SerializableField("buildings")]
        private List<BuildingInstance> m_buildings;

        [SerializableField("eventPanel"), Optional]
        private EventPanelDataModel m_eventPanel;

        [SerializableField("inviolableAreas"), Optional]
        private List<InviolableArea> m_inviolableAreas = new List<InviolableArea>();

        [SerializableField("nextInstructions"), Optional]
        private SerializableAsset<Instructions>.Ref m_nextInstructions;

        [SerializableField("areaSetting")]
        private AreaSettingModel m_areaSetting;

        [SerializableField("scene"), Optional]
        private Def<SceneDef>.Ref m_scene;

        [SerializableField("teams"), Optional]
        private Teams m_teams = new Teams();

        [SerializableField("areaRange"), Optional]
        private int m_areaRange = 10;

        public override void Execute(TutorialController controller)
        {
            var original = Session.current.user;
            var login = new PseudoLoginModel(m_users.Select(x => x.Create(original)).ToList(),
                new Buildings(m_buildings.Select(x => x.Create())), m_eventPanel, m_inviolableAreas,
                m_nextInstructions, m_areaSetting, m_scene, original, m_teams, m_areaRange);
            var main = SingletonBehaviour<Main>.Instance;
            main.AcquireLoginModel(login);
            main.PseudoMultiPlayStart(login.DeriveSession());
        }
    }
}

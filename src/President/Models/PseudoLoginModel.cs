/*
 * Builds a multiplayer-looking login model locally from supplied users and buildings, used when
 * isPseudo is true. The first user becomes self and the rest become other users. The constructor
 * adjusts data it was given: it renames the first other user and replaces the parameter of every
 * head building, choosing values by whether the current session user is a bill company. It then
 * creates a single area hashed from the user's current area and sets empty happenings and
 * reservations.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    using Tutorial;
    using Defs;

    public class PseudoLoginModel : LoginModel
    {
        public override UserModel self { get { return m_user; } }
        public override bool isMulti { get { return true; } }
        public override bool isPseudo { get { return true; } }
        public override List<UserModel> otherUsers { get { return m_otherUsers; } }
        public override EventPanelDataModel eventPanel { get { return m_eventPanel; } }
        public override AreaSettingModel areaSetting { get { return m_areaSetting; } }
        public override Instructions instructions
        {
            get { return m_instructions != null ? m_instructions.value : null; }
        }
        public override Teams teams { get { return m_teams; } }
        public override List<InviolableArea> inviolableAreas { get { return m_inviolableAreas; } }

        public UserModel originalUser { get; private set; }
        public override int compatibleVersion { get { return App.Env.compatibilityVersion; } }
        /// <summary>
        /// Reading this with no scene throws, so callers should test hasScene first.
        /// </summary>
        public SceneDef scene
        {
            get { return m_scene.Value; }
        }
        public bool hasScene
        {
            get { return m_scene != null; }
        }

        public PseudoLoginModel(List<UserModel> users, Buildings buildings, EventPanelDataModel eventPanel, List<InviolableArea> inviolableAreas, SerializableAsset<Instructions>.Ref nextInstructions, AreaSettingModel areaSetting, Def<SceneDef>.Ref scene, UserModel originalUser, Teams teams, int areaRange = 10)
        {
            // First() throws on an empty list, so at least one user is required; a list of one
            // leaves m_otherUsers empty, and the rename below is skipped.
            m_user = users.First();
            m_otherUsers = users.Skip(1).ToList();
            if (m_otherUsers.Count > 0)
            {
                m_otherUsers[0].name = Session.current.user.IsBillCompany() ? "Penny" : "Lucy";
            }
            m_buildings = buildings;
            // The buildings passed in are changed in place: every head building gets a new
            // buildingParam whose choice depends on Session.current.user, so a session must exist
            // here.
            foreach (var head in m_buildings.Where(x => x.IsHead()))
            {
                head.buildingParam = Session.current.user.IsBillCompany() ? Def<BuildingParameterDef>.Get(27201) : Def<BuildingParameterDef>.Get(5010001);
            }
            m_eventPanel = eventPanel;
            m_inviolableAreas = inviolableAreas;
            m_areas = new Areas();
            var area = new AreaModel(Def<AreaDef>.Get(1), areaRange);
            ((IHashSettable)area).SetHash(user.currentAreaHash);
            m_areas.Add(area);
            m_instructions = nextInstructions;

            m_reservedHappening = new List<HappeningReservedModel>();
            m_happenings = new Happenings();
            m_areaSetting = areaSetting;
            m_scene = scene;
            this.originalUser = originalUser;
            m_teams = teams;
        }

        private UserModel m_user;
        private List<UserModel> m_otherUsers;
        private EventPanelDataModel m_eventPanel;
        private AreaSettingModel m_areaSetting;
        private SerializableAsset<Instructions>.Ref m_instructions;
        protected Teams m_teams;
        private List<InviolableArea> m_inviolableAreas;
        private Def<SceneDef>.Ref m_scene;
    }
}

/*
 * Builds an in-memory rival-city model for a simulated attack, with no deserialization involved.
 * The constructor sets the same user as both the attacking and owning user, creates one area and
 * empty happenings, and adds the given attacker items to that user's item store. Scene and
 * instructions are held locally; callers check hasScene before reading scene.
 */
namespace President.Models
{
    using System.Collections.Generic;
    using Tutorial;
    using Defs;

    public class PseudoAttackLoginModel : RivalCityLoginModel
    {
        public PseudoAttackLoginModel(UserModel user, Buildings buildings, 
            SerializableAsset<Instructions>.Ref nextInstructions,
            UserModel originalUser, Def<SceneDef>.Ref scene, int areaRange, 
            List<ItemModel> attackers, System.TimeSpan duration) 
        {

            // m_user is assigned first because the area hash below reads m_user.currentAreaHash.
            m_user = user;
            m_self = user;
            m_buildings = buildings;
            m_instructions = nextInstructions;
            m_scene = scene;

            m_reservedHappening = new List<HappeningReservedModel>();

            m_areas = new Areas();
            var area = new AreaModel(Def<AreaDef>.Get(1), areaRange);
            ((IHashSettable)area).SetHash(m_user.currentAreaHash);
            m_areas.Add(area);
            m_happenings = new Happenings();
            this.originalUser = originalUser;

            // This changes the passed-in user itself: each attacker's item and count are added to
            // its items, so calling twice adds the counts twice.
            foreach (var attacker in attackers)
            {
                user.items.Add(attacker.item, (uint)attacker.count);
            }

            m_attackTimeDuration = duration;
        }
        public override bool isMulti { get { return false; } }
        public override bool isPseudo { get { return true; } }
        public override Instructions instructions
        {
            get { return m_instructions != null ? m_instructions.value : null; }
        }

        public UserModel originalUser { get; private set; }
        public override int compatibleVersion { get { return App.Env.compatibilityVersion; } }
		/// <summary>
		/// Dereferences m_scene directly, so a null scene throws; check hasScene first.
		/// </summary>
		public SceneDef scene
		{
			get { return m_scene.Value; }
		}
		public bool hasScene { 
			get { return m_scene != null; }
		}
		
		private SerializableAsset<Instructions>.Ref m_instructions;
		private Def<SceneDef>.Ref m_scene;
    }
}

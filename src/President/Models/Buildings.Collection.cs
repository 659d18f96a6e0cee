/*
 * Keeps the session's building models together with many derived indexes: collision and effect
 * maps over grid cells, road and waterway networks, and per-user or per-team indexers that each
 * hold the buildings matching one predicate. Methods such as Complete, ChangeOwner, the buyout
 * handlers and the Modify scope wrap a change as Unmanage, change the model, Manage, so every
 * indexer drops the building under its old state and re-adds it under the new one. After a
 * structural change, UpdateResources splits electricity and water per user or team through two
 * dispatchers, and UpdateAvailablePassiveSkill recomputes skill availability. Initialize must run
 * before Add and Remove do any indexing; until then they only touch the base collection.
 * Collection-level events reach OnEvent subscribers through Emit unless BuildingModel.eventLock is
 * held, and IsPlacable applies the placement rules against the same maps and networks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using President.Models.Skills;
using President.Grid;
using UnityEngine;
using President.Game;
using Core;

namespace President.Models
{
	/// <summary>
	/// CollectionManager supplies elements, m_elements, m_index and the base Add and Remove;
	/// everything below layers indexes and resource bookkeeping over that storage.
	/// </summary>
	public class Buildings : CollectionManager<BuildingModel>, ISessionCreationHandler, IDeserializationHandler
	{
		/// <summary>
		/// Kinds of collection-level change carried by Event and raised through Emit.
		/// </summary>
		public enum EventType {
			CREATE,
			DELETE,
			MODIFIED,
			PROMOTE,
			DEMOTE,
			CHANGE_THEME,
			GENERATE,
			EXTEND,
			LESS_WATER,
			LESS_POWER,
			EVENT_PANEL,
			CHANGE_LEVELUP_SETTING,
		};

		/// <summary>
		/// Payload handed to OnEvent subscribers: the kind, the building concerned, which may be
		/// null, and a parameter whose type depends on the kind, such as the EventPanelEventParam
		/// that TakeEventPanel sends with EVENT_PANEL.
		/// </summary>
		public struct Event
		{
			public Event (EventType eventType, BuildingModel building, object paramater) {
				this.type = eventType;
				this.model = building;
				this.param = paramater;
			}

			public Event (EventType type, BuildingModel building) : this(type, building, null) {}

			public EventType type { get; private set; }
			public BuildingModel model { get; private set; }
			public object param { get; private set; }
		};

		/// <summary>
		/// Subscriptions go to OnEventField, which starts as an empty lambda, so Emit can invoke it
		/// without a null check when nobody has subscribed.
		/// </summary>
		public event Action<Event> OnEvent { add { OnEventField += value; } remove { OnEventField -= value; } }

		static Logger logger = new Logger ("ingame.model.buildings");
		Action<Event> OnEventField = x => {};

		/// <summary>
		/// Passes session creation on to each building currently in the collection; reachable only
		/// through the interface.
		/// </summary>
		void ISessionCreationHandler.OnSessionCreate ()
		{
			foreach(var building in elements) {
				((ISessionCreationHandler)building).OnSessionCreate();
			}
		}

		/// <summary>
		/// Builds the four calculators that take this collection in their constructors. Both
		/// constructors call it last, after every other indexer exists, and it runs again after
		/// deserialization, so these four are rebuilt from this instance.
		/// </summary>
		void IDeserializationHandler.OnDeserialize ()
		{
			m_connectedToRoad = new ConnectedToRoadCalculator(this);
			m_openRoads = new OpenRoadCalculator(this);
			m_people = new PeopleCalculator(this);
			m_happeningEffect = new HappeningEffectIndexer(this);
		}

		/// <summary>
		/// Resolves to Session.current on every access, so it follows whichever session is current
		/// at that moment rather than one captured at construction.
		/// </summary>
		Session session { get { return Session.current; } }
		/// <summary>
		/// Set by Initialize from session.isTeamMulti. It makes the four resource properties below
		/// return team-wide indexers, and it makes UpdateResources dispatch once per team instead
		/// of once per user.
		/// </summary>
		public bool requireTeam { get; private set; }

		/// <summary>
		/// Both dispatchers are constructed with false; UpdateResources runs one Dispatch through
		/// each per user or team.
		/// </summary>
		ResourceDispatcher m_electricityDispatcher;
		ResourceDispatcher m_waterDispatcher;

		Roads m_roads;
		public Roads roads { get { return m_roads; } }

		Waterways m_waterways;
		public Waterways waterways { get { return m_waterways; } }

		CombinedFreeAreaIndexer m_freeAreas;
		public CombinedFreeAreaIndexer freeAreas { get { return m_freeAreas; } }

		/// <summary>
		/// One building per grid cell across its area; GetAt reads it and IsPlacable checks it for
		/// collisions.
		/// </summary>
		PositionMap<BuildingModel> m_collisionMap;
		public PositionMap<BuildingModel> collisionMap { get { return m_collisionMap; } }

		/// <summary>
		/// Cells reserved by temporary buildings through ManageTemporaryBuilding. IsPlacable treats
		/// any marked cell as a collision, although these buildings never enter the collection or
		/// any indexer.
		/// </summary>
		PositionMap<TemporaryBuildingModel> m_temporaryCollisionMap;
		public PositionMap<TemporaryBuildingModel> temporaryCollisionMap { get { return m_temporaryCollisionMap; } }

		/// <summary>
		/// Keyed by effect area, so one cell can list several buildings; GetAffectBuildings reads
		/// it.
		/// </summary>
		PositionMultiMap<BuildingModel> m_effectMap;
		public PositionMultiMap<BuildingModel> effectMap { get { return m_effectMap; } }



		#region Indexers

		ActiveSkillBuildingIndexer m_activeSkillBuildings;
		public ActiveSkillBuildingIndexer activeSkillBuildings { get { return m_activeSkillBuildings; } }


		AbilitiedBuildingIndexer m_abilitiedBuildings;
		public AbilitiedBuildingIndexer abilitiedBuildings { get { return m_abilitiedBuildings; } }


		UserBuildingIndexer m_incompleteBuildings;
		public UserBuildingIndexer incompleteBuildings { get { return m_incompleteBuildings; } }


		UserBuildingIndexer m_waterSuppliers;
		TeamBuildingIndexer m_teamWaterSuppliers;
		/// <summary>
		/// Picks the team-wide or per-user indexer on each read, so the result follows requireTeam
		/// as it stands at that moment; UpdateResources hands it to the water dispatcher.
		/// </summary>
		public IUserResolvable waterSuppliers { get { return requireTeam ? (IUserResolvable)m_teamWaterSuppliers : m_waterSuppliers; } }


		UserBuildingIndexer m_electricitySuppliers;
		TeamBuildingIndexer m_teamElectricitySuppliers;
		public IUserResolvable electricitySuppliers { get { return requireTeam ? (IUserResolvable)m_teamElectricitySuppliers : m_electricitySuppliers; } }

		UserBuildingIndexer m_waterDemanders;
		TeamBuildingIndexer m_teamWaterDemanders;
		/// <summary>
		/// Uses the same requireTeam switch as the supplier properties, so the demanders and
		/// suppliers given to one dispatch always come from the same side.
		/// </summary>
		public IUserResolvable waterDemanders { get { return requireTeam ? (IUserResolvable)m_teamWaterDemanders : m_waterDemanders; } }

		UserBuildingIndexer m_electricityDemanders;
		TeamBuildingIndexer m_teamElectricityDemanders;
		public IUserResolvable electricityDemanders { get { return requireTeam ? (IUserResolvable)m_teamElectricityDemanders : m_electricityDemanders; } }

		UserBuildingIndexer m_nonResourceBuildings;
		public UserBuildingIndexer nonResourceBuildings { get { return m_nonResourceBuildings; } }


		UserBuildingIndexer m_promotableBuildings;
		public UserBuildingIndexer promotableBuildings { get { return m_promotableBuildings; } }

		UserBuildingIndexer m_rankUpableBuildings;
		public UserBuildingIndexer rankUpableBuildings { get { return m_rankUpableBuildings; } }

		UserBuildingIndexer m_promotingBuildings;
		public UserBuildingIndexer promotingBuildings { get { return m_promotingBuildings; } }

		UserBuildingIndexer m_populationBuildings;
		public UserBuildingIndexer populationBuildings { get { return m_populationBuildings; } }

		UserBuildingIndexer m_buyoutSuppliers;
		public UserBuildingIndexer buyoutSuppliers { get { return m_buyoutSuppliers; } }

		/// <summary>
		/// Its predicate is the complement of m_uncompletedBuildingsCounter's, so the two split the
		/// buildings between them by the completed flag.
		/// </summary>
		BuildingCounter m_completedBuildingsCounter;
		public BuildingCounter completedBuildingsCounter { get { return m_completedBuildingsCounter; } }

		BuildingDefIndexer m_defIndexer;
		public BuildingDefIndexer defIndexer { get { return m_defIndexer; }}

		UserBuildingIndexer m_coinBuildings;
		public UserBuildingIndexer coinBuildings { get { return m_coinBuildings; } }
		UserBuildingIndexer m_producingBuildings;
		public UserBuildingIndexer producingBuildings { get { return m_producingBuildings; } }
		UserBuildingIndexer m_producingAttackerBuildings;
		public UserBuildingIndexer producingAttackerBuildings { get { return m_producingAttackerBuildings; } }

		TeamBuildingIndexer m_defenseBuildings;
		public TeamBuildingIndexer defenseBuildings { get { return m_defenseBuildings; } }

		UserBuildingIndexer m_generatingBuildings;
		public UserBuildingIndexer generatingBuildings { get { return m_generatingBuildings; } }
		UserBuildingIndexer m_roadsCounter;
		public UserBuildingIndexer roadsCounter { get { return m_roadsCounter; } }
		UserBuildingIndexer m_notRoads;
		public UserBuildingIndexer notRoads { get { return m_notRoads; } }
		UserBuildingIndexer m_heads;
		public UserBuildingIndexer heads { get { return m_heads; } }
		BuildingCounter m_uncompletedBuildingsCounter;
		public BuildingCounter uncompletedBuildingsCounter { get { return m_uncompletedBuildingsCounter; } }
		/// <summary>
		/// Created in OnDeserialize rather than in the constructors, as are m_openRoads, m_people
		/// and m_happeningEffect.
		/// </summary>
		ConnectedToRoadCalculator m_connectedToRoad;
		public ConnectedToRoadCalculator connectedToRoad { get { return m_connectedToRoad; } }
		OpenRoadCalculator m_openRoads;
		public OpenRoadCalculator openRoads { get { return m_openRoads; } }
		PeopleCalculator m_people;
		public PeopleCalculator people { get { return m_people; } }

		/// <summary>
		/// Generic variant that holds a CostCalculator per user rather than a filtered building
		/// list.
		/// </summary>
		UserBuildingIndexer<CostCalculator> m_cost;
		public UserBuildingIndexer<CostCalculator> cost { get { return m_cost; } }

		HappeningBuildingIndexer m_happeningBuildings;
		public HappeningBuildingIndexer happeningBuildings { get { return m_happeningBuildings; } }
		HappeningEffectIndexer m_happeningEffect;
		public HappeningEffectIndexer happeningEffect { get { return m_happeningEffect; } }

		TeamBuildingIndexer<BuildingTypeIndexer> m_teamBuildingTypes;
		UserBuildingIndexer<BuildingTypeIndexer> m_userBuildingTypes;
		public TeamBuildingIndexer<BuildingTypeIndexer> teamBuildingTypes { get { return m_teamBuildingTypes; } }
		public UserBuildingIndexer<BuildingTypeIndexer> userBuildingTypes { get { return m_userBuildingTypes; } }

		UserBuildingIndexer m_userBuildings;
		public UserBuildingIndexer userBuildings { get { return m_userBuildings; } }
		TeamBuildingIndexer m_teamBuildings;
		public TeamBuildingIndexer teamBuildings { get { return m_teamBuildings; } }

		UserBuildingIndexer m_passiveSkills;
		public UserBuildingIndexer passiveSkills { get { return m_passiveSkills; } }

		/// <summary>
		/// Per-user BuildingCounter; GetUniqueBuildings draws on the GetUnique result of each.
		/// </summary>
		UserBuildingIndexer<BuildingCounter> m_userBuildingCount;
		public UserBuildingIndexer<BuildingCounter> userBuildingCount { get { return m_userBuildingCount; } }

		PassiveSkillBuildingIndexer<AreaCoinEffectivePassiveSkill> m_areaCoinEffectivePassiveSkills;
		public PassiveSkillBuildingIndexer<AreaCoinEffectivePassiveSkill> areaCoinEffectivePassiveSkills { get { return m_areaCoinEffectivePassiveSkills; } }
		PassiveSkillBuildingIndexer<AreaElectricityEffectivePassiveSkill> m_areaElectricityEffectivePassiveSkills;
		public PassiveSkillBuildingIndexer<AreaElectricityEffectivePassiveSkill> areaElectricityEffectivePassiveSkills { get { return m_areaElectricityEffectivePassiveSkills; } }
		PassiveSkillBuildingIndexer<AreaWaterEffectivePassiveSkill> m_areaWaterEffectivePassiveSkills;
		public PassiveSkillBuildingIndexer<AreaWaterEffectivePassiveSkill> areaWaterEffectivePassiveSkills { get { return m_areaWaterEffectivePassiveSkills; } }
		PassiveSkillBuildingIndexer<AreaItemEffectivePassiveSkill> m_areaItemEffectivePassiveSkills;
		public PassiveSkillBuildingIndexer<AreaItemEffectivePassiveSkill> areaItemEffectivePassiveSkills { get { return m_areaItemEffectivePassiveSkills; } }

		ThemeCounter m_themeCounter;
		public ThemeCounter themeCounter { get { return m_themeCounter; } }

		/// <summary>
		/// Holds the live InsufficientResources while StoreInsufficients has a fresh locked
		/// instance in its place.
		/// </summary>
		InsufficientResources m_storedInsufficients;
		InsufficientResources m_insufficients;
		public InsufficientResources insufficients { get { return m_insufficients; } }

		PlaceFieldTypeBuildingIndexer m_placeFieldTypeBuildings;
		public PlaceFieldTypeBuildingIndexer placeFieldTypeBuildings { get { return m_placeFieldTypeBuildings; } }

		TeamBuildingIndexer<AttackableBuildingIndexer> m_attackables;
		public TeamBuildingIndexer<AttackableBuildingIndexer> attackables { get { return m_attackables; } }
		#endregion
		/// <summary>
		/// While locked, UpdateResources and UpdateAvailablePassiveSkill return at once without
		/// dispatching.
		/// </summary>
		public Locker dontDispatch = new Locker ();

		UserBuildingIndexer m_huntBuildings;
		/// <summary>
		/// Hands dontDispatch to LockerController.Create, giving callers a controller over the lock
		/// that suppresses resource dispatch.
		/// </summary>
		public LockerController DontDispatch () { return LockerController.Create (dontDispatch); }

		/// <summary>
		/// Swaps in a fresh InsufficientResources, initialized against this collection and locked,
		/// and keeps the live one for RestoreInsufficients. Calls must pair: a second Store before
		/// Restore overwrites the saved instance and the first one is lost.
		/// </summary>
		public void StoreInsufficients ()
		{
			m_storedInsufficients = m_insufficients;
			m_insufficients = new InsufficientResources ();
			m_insufficients.Initialize (this);
			LockExtensions.Lock (m_insufficients);
		}

		/// <summary>
		/// Unlocks the temporary instance and puts the saved one back; nothing the temporary
		/// instance gathered is carried over.
		/// </summary>
		public void RestoreInsufficients ()
		{
			LockExtensions.Unlock (m_insufficients);
			m_insufficients = m_storedInsufficients;
		}

		public UserBuildingIndexer huntBuildings { get { return m_huntBuildings; } }

		#region Initialize / Finalize

		/// <summary>
		/// Gate for Add and Remove: until Initialize sets it, they change only the base collection
		/// and skip indexing, resource updates, mission checks and events.
		/// </summary>
		bool m_initialized = false;
		/// <summary>
		/// Controls whether m_indexers yields m_freeAreas; RequireFreeAreas sets it.
		/// </summary>
		bool m_requireFreeAreas;
		/// <summary>
		/// When true, Add skips UpdateResources and UpdateAvailablePassiveSkill and Remove skips
		/// UpdateResources. PromotionComplete sets it while removing materials so the dispatch runs
		/// once afterwards.
		/// </summary>
		public bool dontUpdateResourcesAutomatically = false;

		HashSet<BuildingModel> m_affectedHash;

		/// <summary>
		/// Builds every map, network and indexer empty, each with its filter predicate; no
		/// buildings are added here.
		/// </summary>
		public Buildings ()
		{
			m_electricityDispatcher = new ElectricityDispatcher (false);
			m_waterDispatcher = new WaterDispatcher (false);

			m_roads = new Roads ();
			m_waterways = new Waterways ();

			// The collision and temporary maps key on a building's own area and the effect map on
			// its effect area, so a building whose effect reaches past its footprint sits in more
			// effect cells than collision cells.
			m_collisionMap = new PositionMap<BuildingModel> (x => BuildingGeometryExtensions.GetArea (x));
			m_temporaryCollisionMap = new PositionMap<TemporaryBuildingModel> (x => BuildingGeometryExtensions.GetArea (x));
			m_effectMap = new PositionMultiMap<BuildingModel> (x => BuildingGeometryExtensions.GetEffectArea (x));

			m_activeSkillBuildings = new ActiveSkillBuildingIndexer ();
			m_abilitiedBuildings = new AbilitiedBuildingIndexer ();
			// Indexers evaluate their predicate when a building is added, and properties such as
			// completed can change later. Callers therefore Unmanage before such a change and
			// Manage after it, so the building moves between indexers.
			m_incompleteBuildings = new UserBuildingIndexer (x => !x.completed);

			m_waterSuppliers = new UserBuildingIndexer (x => x.hasWater);
			m_teamWaterSuppliers = new TeamBuildingIndexer (x => x.hasWater);
			m_electricitySuppliers = new UserBuildingIndexer (x => x.hasPower);
			m_teamElectricitySuppliers = new TeamBuildingIndexer (x => x.hasPower);
			m_waterDemanders = new UserBuildingIndexer (x => x.RequireWater ());
			m_teamWaterDemanders = new TeamBuildingIndexer (x => x.RequireWater ());

			m_electricityDemanders = new UserBuildingIndexer (x => x.RequireElectricity ());
			m_teamElectricityDemanders = new TeamBuildingIndexer (x => x.RequireElectricity ());

			// Buildings outside the resource network: they neither demand nor supply water or
			// electricity and are not roads.
			m_nonResourceBuildings = new UserBuildingIndexer (x => !x.RequireWater () && !x.RequireElectricity () && !x.hasWater && !x.hasPower && !x.IsRoad ());

			m_promotableBuildings = new UserBuildingIndexer (x => x.IsPromotable() || x.IsUpgradeable());
			// A building can rank up when its building parameter has a next entry.
			m_rankUpableBuildings = new UserBuildingIndexer (x => BuildingParameterExtensions.GetNext (x.buildingParam) != null);
			m_promotingBuildings = new UserBuildingIndexer (x => x.toBePromoted);

			m_populationBuildings = new UserBuildingIndexer (x => x.GetPeople () > 0);

			m_buyoutSuppliers = new UserBuildingIndexer (x => x.hasBuyout);

			m_completedBuildingsCounter = new BuildingCounter (x => x.completed);
			m_defIndexer = new BuildingDefIndexer ();

			m_coinBuildings = new UserBuildingIndexer (x => x.HasCoin());
			m_producingBuildings = new UserBuildingIndexer (x => x.HasProductItem());
			m_producingAttackerBuildings = new UserBuildingIndexer (x => x.CanProductAttacker());
			m_defenseBuildings = new TeamBuildingIndexer (x => x.HasDefenseSkill());
			m_generatingBuildings = new UserBuildingIndexer(x => x.HasGenerateItem());
			m_roadsCounter = new UserBuildingIndexer(x => x.IsRoad());
			m_notRoads = new UserBuildingIndexer(x => !x.IsRoad());
			m_heads = new UserBuildingIndexer(x => x.def.type.isHead == true);
			m_uncompletedBuildingsCounter = new BuildingCounter (x => !x.completed);

			m_cost = new UserBuildingIndexer<CostCalculator> ();

			m_happeningBuildings = new HappeningBuildingIndexer ();

			m_teamBuildingTypes = new TeamBuildingIndexer<BuildingTypeIndexer> ();
			m_userBuildingTypes = new UserBuildingIndexer<BuildingTypeIndexer> ();
			m_userBuildings = new UserBuildingIndexer (x => true);
			m_teamBuildings = new TeamBuildingIndexer (x => true);
			m_passiveSkills = new UserBuildingIndexer (x => !x.def.passiveSkills.IsNullOrEmpty());
			m_userBuildingCount = new UserBuildingIndexer<BuildingCounter> ();
			m_areaCoinEffectivePassiveSkills = new PassiveSkillBuildingIndexer<AreaCoinEffectivePassiveSkill> ();
			m_areaElectricityEffectivePassiveSkills = new PassiveSkillBuildingIndexer<AreaElectricityEffectivePassiveSkill> ();
			m_areaWaterEffectivePassiveSkills = new PassiveSkillBuildingIndexer<AreaWaterEffectivePassiveSkill> ();
			m_areaItemEffectivePassiveSkills = new PassiveSkillBuildingIndexer<AreaItemEffectivePassiveSkill> ();

			m_themeCounter = new ThemeCounter ();
			m_placeFieldTypeBuildings = new PlaceFieldTypeBuildingIndexer ();
			m_attackables = new TeamBuildingIndexer<AttackableBuildingIndexer>();
			// Leaves out roads, waterways, bridges, and buildings whose def is releasable or an
			// object.
			m_huntBuildings = new UserBuildingIndexer ( x => !x.isRoad && ! x.isWaterway && !x.isBridge && !(x.def.isReleasable || x.def.isObject) );

			m_affectedHash = new HashSet<BuildingModel>();

			((IDeserializationHandler)this).OnDeserialize();
		}
		/// <summary>
		/// Same setup as the parameterless constructor, then each given building goes into
		/// m_elements and through AddIndex without Manage. The maps, networks and indexers stay
		/// empty until Initialize manages the elements.
		/// </summary>
		public Buildings (IEnumerable<BuildingModel> buildings)
		{
			m_electricityDispatcher = new ElectricityDispatcher (false);
			m_waterDispatcher = new WaterDispatcher (false);

			m_roads = new Roads ();
			m_waterways = new Waterways ();

			m_collisionMap = new PositionMap<BuildingModel> (x => BuildingGeometryExtensions.GetArea (x));
			m_temporaryCollisionMap = new PositionMap<TemporaryBuildingModel> (x => BuildingGeometryExtensions.GetArea (x));
			m_effectMap = new PositionMultiMap<BuildingModel> (x => BuildingGeometryExtensions.GetEffectArea (x));

			m_activeSkillBuildings = new ActiveSkillBuildingIndexer ();
			m_abilitiedBuildings = new AbilitiedBuildingIndexer ();
			m_incompleteBuildings = new UserBuildingIndexer (x => !x.completed);

			m_waterSuppliers = new UserBuildingIndexer (x => x.hasWater);
			m_teamWaterSuppliers = new TeamBuildingIndexer (x => x.hasWater);
			m_electricitySuppliers = new UserBuildingIndexer (x => x.hasPower);
			m_teamElectricitySuppliers = new TeamBuildingIndexer (x => x.hasPower);
			m_waterDemanders = new UserBuildingIndexer (x => x.RequireWater ());
			m_teamWaterDemanders = new TeamBuildingIndexer (x => x.RequireWater ());

			m_electricityDemanders = new UserBuildingIndexer (x => x.RequireElectricity ());
			m_teamElectricityDemanders = new TeamBuildingIndexer (x => x.RequireElectricity ());

			m_nonResourceBuildings = new UserBuildingIndexer (x => !x.RequireWater () && !x.RequireElectricity () && !x.hasWater && !x.hasPower && !x.IsRoad ());

			m_promotableBuildings = new UserBuildingIndexer (x => x.IsPromotable() || x.IsUpgradeable());
			m_rankUpableBuildings = new UserBuildingIndexer (x => BuildingParameterExtensions.GetNext (x.buildingParam) != null);
			m_promotingBuildings = new UserBuildingIndexer (x => x.toBePromoted);

			m_populationBuildings = new UserBuildingIndexer (x => x.GetPeople () > 0);

			m_buyoutSuppliers = new UserBuildingIndexer (x => x.hasBuyout);

			m_completedBuildingsCounter = new BuildingCounter (x => x.completed);
			m_defIndexer = new BuildingDefIndexer ();

			m_coinBuildings = new UserBuildingIndexer (x => x.HasCoin());
			m_producingBuildings = new UserBuildingIndexer (x => x.HasProductItem());
			m_producingAttackerBuildings = new UserBuildingIndexer (x => x.CanProductAttacker());
			m_defenseBuildings = new TeamBuildingIndexer (x => x.HasDefenseSkill());
			m_generatingBuildings = new UserBuildingIndexer(x => x.HasGenerateItem());
			m_roadsCounter = new UserBuildingIndexer(x => x.IsRoad());
			m_notRoads = new UserBuildingIndexer(x => !x.IsRoad());
			m_heads = new UserBuildingIndexer(x => x.def.type.isHead == true);
			m_uncompletedBuildingsCounter = new BuildingCounter (x => !x.completed);

			m_cost = new UserBuildingIndexer<CostCalculator> ();

			m_happeningBuildings = new HappeningBuildingIndexer ();

			m_teamBuildingTypes = new TeamBuildingIndexer<BuildingTypeIndexer> ();
			m_userBuildingTypes = new UserBuildingIndexer<BuildingTypeIndexer> ();
			m_userBuildings = new UserBuildingIndexer (x => true);
			m_teamBuildings = new TeamBuildingIndexer (x => true);
			m_passiveSkills = new UserBuildingIndexer (x => !x.def.passiveSkills.IsNullOrEmpty());
			m_userBuildingCount = new UserBuildingIndexer<BuildingCounter> ();
			m_areaCoinEffectivePassiveSkills = new PassiveSkillBuildingIndexer<AreaCoinEffectivePassiveSkill> ();
			m_areaElectricityEffectivePassiveSkills = new PassiveSkillBuildingIndexer<AreaElectricityEffectivePassiveSkill> ();
			m_areaWaterEffectivePassiveSkills = new PassiveSkillBuildingIndexer<AreaWaterEffectivePassiveSkill> ();
			m_areaItemEffectivePassiveSkills = new PassiveSkillBuildingIndexer<AreaItemEffectivePassiveSkill> ();

			m_themeCounter = new ThemeCounter ();
			m_placeFieldTypeBuildings = new PlaceFieldTypeBuildingIndexer ();
			m_attackables = new TeamBuildingIndexer<AttackableBuildingIndexer>();
			m_huntBuildings = new UserBuildingIndexer ( x => !x.isRoad && ! x.isWaterway && !x.isBridge && !(x.def.isReleasable || x.def.isObject) );

			m_affectedHash = new HashSet<BuildingModel>();

			foreach(var elem in buildings) {
				m_elements.Add(elem);
				AddIndex(elem);
			}

			((IDeserializationHandler)this).OnDeserialize();
		}

		/// <summary>
		/// Built anew on each enumeration. Manage adds to the indexers in this order and Unmanage
		/// removes in the reverse order. m_freeAreas is yielded only while m_requireFreeAreas is
		/// true, so toggling that flag while buildings are managed makes the free-area indexer miss
		/// the matching adds or removes.
		/// </summary>
		IEnumerable<IUserBuildingIndexer> m_indexers { get {
			if(m_requireFreeAreas) yield return m_freeAreas;
			yield return m_userBuildingCount;
			yield return m_passiveSkills;
			yield return m_areaCoinEffectivePassiveSkills;
			yield return m_areaElectricityEffectivePassiveSkills;
			yield return m_areaWaterEffectivePassiveSkills;
			yield return m_areaItemEffectivePassiveSkills;
			yield return m_heads;
			yield return m_roadsCounter;
			yield return m_notRoads;
			yield return m_coinBuildings;
			yield return m_generatingBuildings;
			yield return m_producingBuildings;
			yield return m_promotingBuildings;
			yield return m_activeSkillBuildings;
			yield return m_abilitiedBuildings;
			yield return m_waterSuppliers;
			yield return m_electricitySuppliers;
			yield return m_buyoutSuppliers;
			yield return m_waterDemanders;
			yield return m_electricityDemanders;
			yield return m_nonResourceBuildings;
			yield return m_promotableBuildings;
			yield return m_rankUpableBuildings;
			yield return m_completedBuildingsCounter;
			yield return m_defIndexer;
			yield return m_uncompletedBuildingsCounter;
			yield return m_incompleteBuildings;
			yield return m_connectedToRoad;
			yield return m_openRoads;
			yield return m_userBuildings;
			yield return m_cost;
			yield return m_happeningBuildings;
			yield return m_happeningEffect;
			yield return m_populationBuildings;
			yield return m_themeCounter;
			yield return m_huntBuildings;
			yield return m_userBuildingTypes;
			yield return m_teamBuildingTypes;
			yield return m_placeFieldTypeBuildings;
			yield return m_attackables;
			yield return m_defenseBuildings;
			yield return m_producingAttackerBuildings;
			yield return m_teamBuildings;
			yield return m_teamWaterDemanders;
			yield return m_teamElectricityDemanders;
			yield return m_teamWaterSuppliers;
			yield return m_teamElectricitySuppliers;
			yield return m_people;

		} }
		#endregion

		/// <summary>
		/// Left, right, down and up unit steps; CheckWaterwaysConnectivity probes the four cells
		/// next to a waterway with them.
		/// </summary>
		static Vector2 [] dirs = new Vector2 [] { new Vector2 (-1, 0), new Vector2 (1, 0), new Vector2 (0, -1), new Vector2 (0, 1) };

		/// <summary>
		/// Flattens the GetUnique results of every per-user counter into one sequence; no Distinct
		/// is applied across users.
		/// </summary>
		public IEnumerable<BuildingDef> GetUniqueBuildings ()
		{
			return m_userBuildingCount.GetAll().SelectMany(x => x.GetUnique());
		}


		#region Provider
		public IGroundInformationProvider groundInfo { get; private set; }
		#endregion

		#region Querying
		/// <summary>
		/// Recomputed from the current session's own area on every read; IsPlacable reads it once
		/// per cell of the area it tests.
		/// </summary>
		public RectArea buildableArea { get { return session.self.area.GenerateBuildableArea(); } }

		/// <summary>
		/// Manages every existing building without placement checks while BuildingModel.eventLock
		/// is held, so neither buildings nor this collection emit events. It then dispatches
		/// resources, resets speeds for the session user and binds the session's
		/// InsufficientResources. m_initialized is set before attacked buildings are applied, which
		/// go through Modify scopes.
		/// </summary>
		public void Initialize (Session session)
		{
			requireTeam = session.isTeamMulti;

			// Holding this lock also silences this collection's Emit, which returns at once while
			// it is locked.
			BuildingModel.eventLock.Lock ();
			foreach (var elem in elements) {
				OnAddElement (elem);
				// dontCheck is true, so these buildings skip the IsPlacable test that Manage would
				// otherwise run.
				Manage (elem, true);
			}
			BuildingModel.eventLock.Unlock ();

			UpdateResources ();
			UpdateSpeeds (session.user);

			m_insufficients = session.insufficients;
			m_insufficients.Initialize (this);

			m_initialized = true;

			if(session.attackedBuildings != null) {
				UpdateAttackedBuilding (session.attackedBuildings);
			}
		}

		/// <summary>
		/// Returns the list the def indexer holds for def; what comes back for a def it has never
		/// seen depends on BuildingDefIndexer.
		/// </summary>
		public List<BuildingModel> Gets (BuildingDef def)
		{
			return m_defIndexer.Get (def);
		}

		/// <summary>
		/// Adds to the base collection only: no indexing, resource update, mission check or event,
		/// even after Initialize.
		/// </summary>
		public void AddWeak (BuildingModel building)
		{
			base.Add (building);
		}
		/// <summary>
		/// Reports one occurrence of condition T with param to the current session's missions, when
		/// the session has any.
		/// </summary>
		void CheckCondition<T> (object param) where T : Condition
		{
			var s = Session.current;
			if (s.missions != null) s.missions.CheckCondition<T> (param, 1);
		}
		/// <summary>
		/// After Initialize this indexes the building through Manage, which runs the placement
		/// check, then refreshes resources and passive skills unless suppressed, reports
		/// CreateBuildingCondition and emits CREATE.
		/// </summary>
		public void Add (BuildingModel building)
		{
			base.Add (building);

			if (!m_initialized)
				return;

			Manage (building);

			if (!dontUpdateResourcesAutomatically) {
				UpdateResources ();
				UpdateAvailablePassiveSkill ();
			}

			CheckCondition<CreateBuildingCondition> (building);

			Emit (EventType.CREATE, building);

			// A new road or waterway changes how its neighbors connect, so each building on a cell
			// bordering it re-emits its state.
			if (building.IsRoad () || building.IsWaterway ()) this.Touch (BuildingGeometryExtensions.GetArea (building).GetNeighborings ());
		}

		public void RemoveWeak (BuildingModel building)
		{
			base.Remove (building);
		}

		/// <summary>
		/// The area is read before anything changes and used after removal to touch the neighbors
		/// of a road-like building. Before Initialize only the base collection changes and the
		/// method returns early.
		/// </summary>
		public void Remove (BuildingModel building)
		{
			var area = BuildingGeometryExtensions.GetArea (building);
			if (m_initialized) {
				Unmanage (building);
				base.Remove (building);
			} else {
				base.Remove (building);
				return;
			}

			if (!dontUpdateResourcesAutomatically) {
				UpdateResources ();
			}

			// Tests def.isKindOfRoad, while Add tests IsRoad or IsWaterway, so the buildings whose
			// neighbors get touched are chosen differently on the two sides.
			if (building.def.isKindOfRoad) {
				this.Touch (area.GetNeighborings ());
			}

			Emit (EventType.DELETE, building);
		}



		/// <summary>
		/// The building leaves the indexers while incomplete and rejoins as completed, for example
		/// moving from m_incompleteBuildings to the completed counter. UpdateResources is called
		/// whatever dontUpdateResourcesAutomatically holds, and no collection event is emitted.
		/// </summary>
		public void Complete (UserModel user, BuildingModel building)
		{
			Unmanage (building);
			building.Complete (user);
			Manage (building);

			UpdateResources ();

			CheckCondition<CompleteBuildingCondition> (building);
		}

		/// <summary>
		/// Same sequence as Complete, with fasterTime passed to the model.
		/// </summary>
		public void FasterComplete (UserModel user, BuildingModel building, TimeSpan fasterTime)
		{
			Unmanage (building);
			building.FasterComplete (user, fasterTime);
			Manage (building);

			UpdateResources ();

			CheckCondition<CompleteBuildingCondition> (building);
		}

		/// <summary>
		/// Unlike the methods around it, this changes the model without an Unmanage and Manage
		/// pair.
		/// </summary>
		public void BoostBuildingTime (BuildingModel model, System.DateTime setTime)
		{
			model.BoostBuildingTime (setTime);
		}

		public void BoostPromotionTime (BuildingModel model, System.DateTime setTime)
		{
			model.BoostPromotionTime (setTime);
		}

		/// <summary>
		/// Re-indexes around building.Left and redistributes resources, without a passive-skill
		/// refresh.
		/// </summary>
		public void Left (BuildingModel building)
		{
			Unmanage (building);
			building.Left ();
			Manage (building);

			UpdateResources ();
		}

		/// <summary>
		/// The owner decides which per-user and per-team indexer entries a building falls under, so
		/// it must leave them under the old owner before ChangeOwner and rejoin under the new one.
		/// </summary>
		public void ChangeOwner (BuildingModel building, Users.Ref user)
		{
			Unmanage (building);
			building.ChangeOwner (user);
			Manage (building);

			UpdateResources ();
			UpdateAvailablePassiveSkill ();
		}

		/// <summary>
		/// Re-indexes the target. When isBuyout is true, each material is handed to user inside its
		/// own Unmanage and Manage pair, so materials must then be non-null. One dispatch and one
		/// skill refresh follow for the whole batch.
		/// </summary>
		public void BuyoutComplete (BuildingModel model, Users.Ref user,bool isBuyout ,List<BuildingModel> materials)
		{
			Unmanage (model);
			model.BuyoutComplete (model ,user, isBuyout);
			Manage (model);

			if (isBuyout)
				foreach (var material in materials) {
					Unmanage (material);
					material.user = user;
					Manage (material);
				}

			UpdateResources ();
			UpdateAvailablePassiveSkill ();
		}

		public void BuyoutCancel (BuildingModel model, Users.Ref user)
		{
			Unmanage (model);
			model.BuyoutCancel (model ,user);
			Manage (model);

			UpdateResources ();
			UpdateAvailablePassiveSkill ();
		}
		public void BuyoutForceCanceled (BuildingModel model, Users.Ref user)
		{
			Unmanage (model);
			model.BuyoutForceCanceled (model ,user);
			Manage (model);

			UpdateResources ();
			UpdateAvailablePassiveSkill ();
		}

		public void BoostBuyoutCoolTime (BuildingModel model, Users.Ref user)
		{
			Unmanage (model);
			model.BoostBuyoutCoolTime (model, user);
			Manage (model);

			UpdateResources ();
			UpdateAvailablePassiveSkill ();
		}

		public void BuyoutOppose (BuildingModel model, BuildingModel branch, Users.Ref user)
		{
			Unmanage (model);
			model.BuyoutOppose (model, branch, user);
			Manage (model);

			UpdateResources ();
			UpdateAvailablePassiveSkill ();
		}



		/// <summary>
		/// A building counts as managed when its parent is set; Manage sets parent to this and
		/// Unmanage clears it.
		/// </summary>
		bool IsManaged (BuildingModel building)
		{
			return !(building == null || building.parent == null);
		}

		public void Manage (BuildingModel building)
		{
			Manage (building, false);
		}
		/// <summary>
		/// dontCheck skips the placement test; Initialize passes true and the public overload
		/// passes false. Cached values are refreshed first so the test reads current state, and
		/// again at the end so later readers see the new indexes.
		/// </summary>
		void Manage (BuildingModel building, bool dontCheck)
		{
			CachedValueManager.defaultManager.Update ();
			// A failing placement throws InvalidOperationException before any map, network or
			// indexer is touched.
			if (!dontCheck && !IsPlacable (BuildingGeometryExtensions.GetArea (building), building)) {
				throw new InvalidOperationException("unplacable");
			}

			building.parent = this;
			m_collisionMap.Mark (building);
			m_effectMap.Mark (building);
			m_roads.Add (building);
			m_waterways.Add (building);

			foreach (var indexer in m_indexers) {
				indexer.Add (building);
			}

			CachedValueManager.defaultManager.Update ();
		}

		/// <summary>
		/// Only marks the temporary collision map; the building joins neither the collection nor
		/// any indexer.
		/// </summary>
		public void ManageTemporaryBuilding (TemporaryBuildingModel building)
		{
			m_temporaryCollisionMap.Mark (building);
		}

		/// <summary>
		/// Undoes Manage in reverse: indexers in reverse order, then the waterway and road
		/// networks, then the effect and collision maps, and last the parent link.
		/// </summary>
		public void Unmanage (BuildingModel building)
		{
			CachedValueManager.defaultManager.Update ();
			foreach (var indexer in m_indexers.Reverse ()) {
				indexer.Remove (building);
			}

			m_activeSkillBuildings.Remove (building);
			m_waterways.Remove (building);
			m_roads.Remove (building);
			m_effectMap.Unmark (building);
			m_collisionMap.Unmark (building);

			building.parent = null;
			CachedValueManager.defaultManager.Update ();
		}

		public void UnmanageTemporaryBuilding (TemporaryBuildingModel building)
		{
			m_temporaryCollisionMap.Unmark (building);
		}


		/// <summary>
		/// The heads indexer's entries for the current session user.
		/// </summary>
		public IEnumerable<BuildingModel> GetHead ()
		{
			return heads [session.user];
		}

		/// <summary>
		/// For every current buyout, looks up its target in this collection and emits that target's
		/// status when one is found.
		/// </summary>
		public void OnTick (DateTime time)
		{
			foreach (var buyout in Session.current.buyouts) {
				var status = buyout.targetHash.GetValue (this);
				if (status != null) status.Emit ();
			}
		}


		/// <summary>
		/// Lazily yields the building at each point and skips empty cells. A building covering
		/// several of the points is yielded once per point, so callers that need distinct buildings
		/// must dedupe, as the custom-limiter branch of IsPlacable does with Distinct.
		/// </summary>
		public IEnumerable<BuildingModel> Map (IEnumerable<Vector2> points)
		{
			foreach (Vector2 point in points) {
				var building = GetAt(point);

				if ( building != null ) {
					yield return building;
				}
			}
		}

		#endregion

		#region Verification

		/// <summary>
		/// Delegates to Roads.TryGetPath; what path holds after a failure depends on Roads.
		/// </summary>
		public bool GetRoadPath (BuildingModel start, BuildingModel end, out List<BuildingModel> path)
		{
			return m_roads.TryGetPath (start, end, out path);
		}

		/// <summary>
		/// Checks whether moving a waterway to destArea keeps water reaching a river. The real
		/// model leaves m_waterways and a new BuildingModel built from sourceModel is added at
		/// destArea. Then every waterway cell next to the old position, and the new area unless it
		/// is storage, must still find a river cell. The finally block reverses both changes even
		/// if a search throws. Non-waterways, or a missing ground provider, pass at once.
		/// </summary>
		bool CheckWaterwaysConnectivity (IBuildingModel sourceModel, RectArea destArea)
		{
			if (groundInfo == null) return true;
			if (!sourceModel.IsWaterway ()) return true;

			var realSource = sourceModel as BuildingModel;
			// The real model is removed meanwhile so its old cells cannot count as connecting
			// anything during the search.
			var source = new BuildingModel (sourceModel);

			if (realSource != null) m_waterways.Remove (realSource);
			if (!President.Models.IAreaExtensions.IsEmpty (destArea)) m_waterways.Add (source, destArea);

			try {
				Func<Vector2, bool> isGoal = b => GroundTypeExtensions.GetAt (groundInfo, b) == GroundType.RIVER;
				if (sourceModel != null) {
					var path = dirs.Where (x => {
						var building = GetAt(x + sourceModel.pos);

						return building != null && building.IsWaterway ();
					});
					// Fails when any waterway cell bordering the old position can no longer reach
					// a cell whose ground type is RIVER.
					if (path.Any (x => !m_waterways.Find (x + sourceModel.pos, isGoal))) return false;
				}

				// IsRemovable passes RectArea.Storage, so a removal is judged only by the neighbor
				// check above.
				if (!destArea.IsStorage () && !m_waterways.Find (destArea.pos, isGoal)) return false;
			} finally {
				if (!President.Models.IAreaExtensions.IsEmpty (destArea)) m_waterways.Remove (source, destArea);
				if (realSource != null) m_waterways.Add (realSource);
			}

			return true;
		}

		bool IsConnectedByRoadToPower (Vector2 pos)
		{
			return IsConnectedBy(pos, b => b.isRoad, b => b.GetElectricity() > 0);
		}
		bool IsConnectedByRoad (Vector2 pos, Func<BuildingModel, bool> target)
		{
			return IsConnectedBy(pos, b => b.isRoad, target);
		}
		bool IsConnectedBy (Vector2 pos, Func<BuildingModel, bool> container, Func<BuildingModel, bool> target)
		{
			return false;
		}
		/// <summary>
		/// loc carries a position and a rotation flag. The result is true when any cell bordering
		/// the def's area at that placement holds a road owned by the same user.
		/// </summary>
		public bool IsConnectedToRoad (BuildingDef building, CTuple<Vector2, bool> loc, UserModel user)
		{
			var neighborings = BuildingGeometryExtensions.GetArea(building, new Vector2(loc.first.x, loc.first.y), loc.second).GetNeighboringPositions();
			foreach(var b in neighborings) {
				var model = GetAt((int)b.x, (int)b.y);

				if(model != null && model.IsRoad() && user.IsSameUser(model.user)) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The waterway test runs only when the version context is not compatible with 107 and the
		/// session is the user's own city; in every other case removal succeeds.
		/// </summary>
		public CheckPlacableResult IsRemovable (IBuildingModel source)
		{
			if (!VersionContext.IsCompatibleWith (107) && !CheckWaterwaysConnectivity (source, RectArea.Storage) && session.isMyCity) {
				return CheckPlacableResult.FailedByWaterway;
			}

			return CheckPlacableResult.Succeeded;
		}

		/// <summary>
		/// Single-source overload that wraps source in a one-element list.
		/// </summary>
		public CheckPlacableResult IsPlacable (RectArea area, IBuildingModel source, Features features = null, IGroundInformationProvider ground = null)
		{
			return IsPlacable (area, new List<IBuildingModel> { source }, features, ground);
		}
		/// <summary>
		/// Runs checks in order and returns the first failure: the unchanged-area shortcut, the
		/// owned area, collision with other buildings, temporary reservations, field-type rules,
		/// and then the feature-gated road, house and resource adjacency tests, waterway
		/// connectivity and custom limiters. fromStorage skips the shortcut and onlyCollision skips
		/// only the waterway test. First throws when sources is empty.
		/// </summary>
		public CheckPlacableResult IsPlacable (RectArea area, IEnumerable<IBuildingModel> sources, Features features = null, IGroundInformationProvider ground = null, bool fromStorage = false, bool onlyCollision = false)
		{
			var source = sources.First ();
			if (!fromStorage) {
				var realSource = sources.First () as BuildingModel;
				// A building tested at exactly the area it occupies passes at once, skipping every
				// other check. That lets an Unmanage and Manage pair re-add a building whose area
				// did not change.
				if (realSource != null && President.Models.IAreaExtensions.EqualArea (area, BuildingGeometryExtensions.GetArea (source))) return CheckPlacableResult.Succeeded;
			}

			// 自領地外には配置できない
			if (area.Any (x => !buildableArea.Contains (x))) return CheckPlacableResult.FailedByOwnedFields;

			// 建物が近すぎたら配置できない
			foreach (Vector2 pos in area) {
				// The sources are passed so cells they already occupy do not count as a collision,
				// as when a building is moved.
				if (m_collisionMap.Contains (pos, sources.OfType<BuildingModel> ().Cast<BuildingModel> ())) return CheckPlacableResult.FailedByCollision;
			}
			// 一時的な配置衝突シミュレーション
			foreach (Vector2 pos in area) {
				if (m_temporaryCollisionMap.Contains (pos)) return CheckPlacableResult.FailedByCollision;
			}

			// Field-type rules for the user's area def apply only with real ground data; with no
			// provider, or a NullGroundInformationProvider, they are skipped.
			var areaChecks = AreaFieldTypeDef.GetArea (session.user.area.def);
			if (areaChecks != null && groundInfo != null && !(groundInfo is NullGroundInformationProvider)) {
				var result = areaChecks.PlacableBuilding (area, source);
				if(!result) return result;
			}

			// 道路に隣接していないと配置できない
			var limit_plot_around_road = features == null ? false : !features [FeatureType.LIMIT_PLOT_AROUND_ROAD].isAvailable;
			// 家に囲まれていないと配置できない
			var limit_plot_around_house = features == null ? false : !features [FeatureType.LIMIT_PLOT_AROUND_HOUSE].isAvailable;
			// 資源タイルの隣には水道と電気がある状態でしか配置できない
			var limit_plot_around_resources = features == null ? false : !features [FeatureType.LIMIT_PLOT_AROUND_RESOURCES].isAvailable;
			// 自分または友人が定義できる条件で配置を制限
			var limit_plot_custom = features == null ? false : !features [FeatureType.LIMIT_PLOT_CUSTOM].isAvailable;

			// Each limit flag above is on when its feature is not available, and a null features
			// turns all of them off. The neighboring roads are materialized once and reused by the
			// road, water and power checks.
			var neighborings = Map (area.GetNeighborings ());

			var neighboringRoads = neighborings.Where (x => x.isRoad).ToArray ();
			if (limit_plot_around_road && !neighboringRoads.Any()) return CheckPlacableResult.FailedByRoads;

			if (limit_plot_around_house) {
				if (!Map (area.GetExpandedArea (1)).Any (x => x.def.id == 81))
					return CheckPlacableResult.FailedByHouse;
			}

			// Water and power are read from the temporary transmission flags of neighboring roads
			// only, so a supplier standing right next to the area does not satisfy the resource
			// rule.
			var neighborWaters = neighboringRoads.Where (x => (bool)x.temporaryTransmitWater).ToArray ();
			var neighborPowers = neighboringRoads.Where (x => (bool)x.temporaryTransmitElectricity).ToArray ();
			if (limit_plot_around_resources) {
				if (!neighborWaters.Any () || !neighborPowers.Any ())
					return CheckPlacableResult.FailedByResources;
			}

			// Runs only when the version context is not compatible with 107 and onlyCollision is
			// false.
			if (!VersionContext.IsCompatibleWith (107) && !onlyCollision && !CheckWaterwaysConnectivity (source, area)) {
				return CheckPlacableResult.FailedByWaterway;
			}

			// Each limiter takes its first match from the distinct buildings within the source's
			// effect range around the area, and the match leaves the pool so it cannot satisfy a
			// second limiter. Without isOrCondition every limiter must match, failing at the first
			// miss; with it, at least one must. Example: limiters A and B with one building
			// matching both, A takes it and B finds none, so the AND form fails and the OR form
			// passes with count 1.
			if (limit_plot_custom) {
				var count = 0;
				var effectRange = sources.First().GetEffectRange ();
				var expandedArea = Map (area.GetExpandedArea ((int)effectRange.x, (int)effectRange.y)).Distinct ().ToList ();
				foreach (var limiter in features.limiter.buildings) {
					var building = limiter.FirstOrDefault (expandedArea);
					if (building == null) {
						if (!features.limiter.isOrCondition) return CheckPlacableResult.Custom (features.limiter.message);
						continue;
					}

					count++;
					expandedArea.Remove (building);
				}

				if (features.limiter.isOrCondition && count == 0) return CheckPlacableResult.Custom (features.limiter.message);
			}

			return CheckPlacableResult.Succeeded;
		}
		/// <summary>
		/// True only when a building occupies (x, y) and belongs to the same user.
		/// </summary>
		public bool IsOwned (UserModel user, int x, int y)
		{
			var model = GetAt (x, y);
			return (model != null && user.IsSameUser(model.user));
		}

		#endregion

		#region Building Operator

		/// <summary>
		/// Integer overload that turns the cell into a Vector2 key.
		/// </summary>
		public BuildingModel GetAt (int x, int y)
		{
			return GetAt (new Vector2 (x, y));
		}

		/// <summary>
		/// Uses the collision map's fast lookup, while GetAffectedBuildings and Touch use Get.
		/// </summary>
		public BuildingModel GetAt (Vector2 pos)
		{
			return m_collisionMap.GetFast (pos);
		}

		public bool IsRoad (Vector2 pos)
		{
			var building = GetAt (pos);
			if (building != null && building.IsRoad ()) {
				return true;
			}

			return false;
		}



		/// <summary>
		/// Unlike IsRoad, a bridge also counts here.
		/// </summary>
		public bool IsKindOfRoad (Vector2 pos)
		{
			var building = GetAt (pos);
			if (building != null && (building.IsRoad () || building.IsBridge())) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// A cell ends a waterway when it holds a water supplier (unless exceptSupplier), a
		/// waterway (which must be available when exceptUnavailableWaterway is set), or river
		/// ground. With exceptSupplier true, a supplier falls through to the waterway and river
		/// tests.
		/// </summary>
		public bool IsWaterwayEndPoint (Vector2 pos, bool exceptSupplier = false, bool exceptUnavailableWaterway = false)
		{
			var building = GetAt (pos);
			if (building != null) {
				if (building.IsWaterSupplier () && !exceptSupplier)
					return true;
				if (building.IsWaterway ()) {
					if (!exceptUnavailableWaterway || building.available)
						return true;
				}
			}

			if (groundInfo != null && GroundTypeExtensions.GetAt(groundInfo, pos) == GroundType.RIVER)
				return true;

			return false;
		}

		#endregion

		#region Action Method

		/// <summary>
		/// Moves a batch. Every building is unmanaged before any moves, so buildings can take cells
		/// another one in the batch is leaving. Each is then moved and re-managed in list order,
		/// and its placement check sees only the batch members already re-added. Neighbors of old
		/// and new areas are touched after resources are redistributed, and per-building events
		/// come last, once all state is final.
		/// </summary>
		public void Modify(IEnumerable<BuildingUpdateAction.Entry> updates) {
			// 建物移動の前準備をし……
			var neighborings = new HashSet<Vector2> ();
			var list = updates.ToList ();
			// Neighbors of the old areas are gathered first, since an area changes once the
			// building moves.
			list.ForEach (x => neighborings.AddRange (BuildingGeometryExtensions.GetArea (x.boundBuilding).GetNeighborings ()));
			list.ForEach (x => Unmanage (x.boundBuilding));

			// それぞれ新しい位置へ移動させる
			list.ForEach (x => x.boundBuilding.Modify (x.pos, x.rotation, supress: true));
			list.ForEach (x => Manage (x.boundBuilding));

			list.ForEach (x => neighborings.AddRange (BuildingGeometryExtensions.GetArea (x.boundBuilding).GetNeighborings ()));

			UpdateResources ();
			UpdateAvailablePassiveSkill();

			this.Touch (neighborings);

			list.ForEach (x => x.boundBuilding.UpdateInsufficientByChangePosition ());
			list.ForEach (x => x.boundBuilding.Emit ());
			list.ForEach (x => Emit (EventType.MODIFIED, x.boundBuilding));
		}

		#endregion

		#region Query method
		/// <summary>
		/// Uses the building's current position and rotation.
		/// </summary>
		public IEnumerable<BuildingModel> GetAffectedBuildings(IBuildingModel building) {
			return GetAffectedBuildings(building, building.pos, building.rotation);
		}

		/// <summary>
		/// Scans the cells of the source's effect area at its current position and keeps each
		/// building there whose own effect area overlaps the source's area at pos and rot. The
		/// inner loop can add one model several times; the HashSet keeps a single entry.
		/// </summary>
		public IEnumerable<BuildingModel> GetAffectedBuildings(IBuildingModel building, Vector2 pos, bool rot) {
			HashSet<BuildingModel> result = new HashSet<BuildingModel>();
			var area = BuildingGeometryExtensions.GetArea(building, pos, rot);

			foreach(var p in President.Models.IAreaExtensions.ToArea(BuildingGeometryExtensions.GetEffectArea(building))) {
				var model = m_collisionMap.Get(p);

				if(model != null && !result.Contains(model)) {
					foreach(var p2 in President.Models.IAreaExtensions.ToArea(BuildingGeometryExtensions.GetEffectArea(model))) {
						if(area.Contains(p2)) {
							result.Add(model);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Asks the effect map for buildings whose effect area covers any of the building's cells,
		/// collecting into workingBuffer, or into a new set when it is null.
		/// </summary>
		public HashSet<BuildingModel> GetAffectBuildings (BuildingModel building, HashSet<BuildingModel> workingBuffer = null)
		{
			return m_effectMap.GetByArea (building.GetAreaPositions (), workingBuffer ?? new HashSet<BuildingModel> ());
		}

		/// <summary>
		/// Re-emits the building on pos, if any, so its listeners recompute; a building covering
		/// several touched cells emits once per cell.
		/// </summary>
		void Touch (Vector2 pos)
		{
			var model = m_collisionMap.Get (pos);
			if ( model != null ) {
				model.Emit ();
			}

		}
		void Touch (IEnumerable<Vector2> positions)
		{
			foreach (var pos in positions) this.Touch (pos);
		}

		/// <summary>
		/// Counts every building in the collection by def type, whoever owns it; a type with no
		/// buildings is absent rather than zero.
		/// </summary>
		public Dictionary<BuildingTypeDef, int> GetBuildingTypeCount () {
			var result = new Dictionary<BuildingTypeDef, int>();

			foreach(var model in elements) {
				if(result.ContainsKey(model.def.type)) {
					result[model.def.type]++;
				} else {
					result.Add(model.def.type, 1);
				}
			}
			return result;
		}

		/// <summary>
		/// Completed power demanders adjacent to a road; GetShortPowerConnectedToRoadBuildings
		/// applies the road filter a second time.
		/// </summary>
		IEnumerable<BuildingModel> GetPowerSuppliedBuildings () {
			return m_electricityDemanders.GetAll().Where(x => x.isConnectedToRoad).Completed();
		}
		IEnumerable<BuildingModel> GetWaterSuppliedBuildings () {
			return m_waterDemanders.GetAll().Where(x => x.isConnectedToRoad).Completed();
		}

		public IEnumerable<BuildingModel> GetShortPowerConnectedToRoadBuildings () {
			return GetPowerSuppliedBuildings().Where(x => !x.powerSupplied && x.isConnectedToRoad);
		}
		/// <summary>
		/// Every completed power demander without power, whether connected to a road or not.
		/// </summary>
		public IEnumerable<BuildingModel> GetShortPowerBuildings () {
			return m_electricityDemanders.GetAll().Where(x => !x.powerSupplied).Completed();
		}

		public IEnumerable<BuildingModel> GetShortWaterConnectedToRoadBuildings () {
			return GetWaterSuppliedBuildings().Where(x => !x.waterSupplied && x.isConnectedToRoad);
		}
		public IEnumerable<BuildingModel> GetShortWaterBuildings () {
			return m_waterDemanders.GetAll().Where(x => !x.waterSupplied).Completed();
		}
		#endregion

		#region Update elements
		/// <summary>
		/// Re-anchors each of the user's buildings so start is now minus the elapsed time at
		/// coefficient 1, keeping progress and resetting the rate. Example: 30 minutes elapsed
		/// gives start = now − 30 minutes and coefficient 1. Completed buildings use production
		/// time and the rest use completion time.
		/// </summary>
		public void UpdateSpeeds (UserModel user)
		{
			foreach (var building in Own (user)) {
				if (building.completed) {
					var factor = building.timeElapsedForProduce;
					var coefficient = 1f;
					var start = TimeProvider.time - factor.Div (coefficient);

					building.SetProducingInfo (start, coefficient);
				} else {
					var factor = building.timeElapsedForCompletion;
					var coefficient = 1;
					var start = TimeProvider.time - factor.Div (coefficient);

					building.SetCompleteInfo (start, coefficient);
				}
			}
		}

		/// <summary>
		/// Calls Prepare on op and returns the same object.
		/// </summary>
		public BuildingsTemporaryOperation Temporary (BuildingsTemporaryOperation op)
		{
			op.Prepare ();
			return op;
		}
		/// <summary>
		/// Has each electricity demander and each water demander record its current state as
		/// temporary; a building that demands both is called twice.
		/// </summary>
		public void UpdateResourcesTemporary (UserModel user)
		{
			foreach (var building in m_electricityDemanders.GetAll()) {
				building.SetCurrentAsTemporary ();
			}
			foreach (var building in m_waterDemanders.GetAll()) {
				building.SetCurrentAsTemporary ();
			}
		}
		/// <summary>
		/// Returns at once while dontDispatch is locked. Otherwise it dispatches electricity, then
		/// water, per user, or per team through the team's first user, and writes the results to
		/// that user and, in team mode, to every teammate. Bridges are then updated and the session
		/// user's active-skill buildings re-emit. The cached-value refreshes on either side let the
		/// dispatch read current values and later readers see its results.
		/// </summary>
		public void UpdateResources ()
		{
			if (dontDispatch.isLocked)
				return;

			CachedValueManager.defaultManager.Update ();

			// In team mode, the first listed user of each team stands for the team, and the
			// dispatch reads the team-wide demanders and suppliers.
			var users = requireTeam
				? session.teams.Select (x => session.RetrieveUser (x.users.First ().id))
				: session.allUsers;

			foreach (var user in users) {
				var u = new Users.Ref (user);
				// Apply is called on each dispatch result before GetResult reads it.
				var electricityResult = m_electricityDispatcher.Dispatch (u, this, electricityDemanders, electricitySuppliers).Apply ();
				var waterResult = m_waterDispatcher.Dispatch (u, this, waterDemanders, waterSuppliers).Apply ();

				user.electricity = electricityResult.GetResult ();
				user.water = waterResult.GetResult ();

				if (requireTeam) {
					foreach (var r in user.GetTeam().users) {
						var value = session.RetrieveUser (r.id);
						value.electricity = electricityResult.GetResult ();
						value.water = waterResult.GetResult ();
					}
				}
			}

			m_roads.UpdateBridge ();

			CachedValueManager.defaultManager.Update ();

			foreach (var building in activeSkillBuildings[session.user]) {
				building.Emit ();
			}
		}

		/// <summary>
		/// Returns at once while dontDispatch is locked. Each passive-skill building recomputes
		/// availability against its owner. Changed buildings emit RESET_COLLECT_COIN and mark their
		/// owner dirty, and when any changed and the version context is compatible with 105,
		/// resources are dispatched again.
		/// </summary>
		public void UpdateAvailablePassiveSkill ()
		{
			if (dontDispatch.isLocked)
				return;

			var dummy = new UserModel ();
			var dirty = false;
			var hash = session.allUsersTable;

			CachedValueManager.defaultManager.Update ();

			if (passiveSkills != null) {
				foreach (var building in passiveSkills.GetAll()) {
					// A building whose owner is missing from allUsersTable is checked against a
					// blank UserModel, so its SetDirty reaches no session user.
					var user = building.user.GetValue (hash) ?? dummy;
					var update = building.UpdateAvailablePassiveSkill (user);
					dirty |= update;

					if (update) {
						building.Emit (BuildingModel.EventType.RESET_COLLECT_COIN);
						user.SetDirty ();
					}
				}
			}

			CachedValueManager.defaultManager.Update ();

			if (dirty && VersionContext.IsCompatibleWith(105))
				UpdateResources ();
		}

		#endregion

		#region Promotion method

		/// <summary>
		/// Re-indexes around PromotionStart, refreshes resources and skills, then emits PROMOTE on
		/// the collection and PROMOTION_START on the building. Hunting is updated for the
		/// building's own hunting when present, otherwise for the first material that has one.
		/// </summary>
		public void PromotionStart (UserModel user, BuildingPromotionDef promotion, BuildingModel building, IEnumerable<BuildingModel> materials, bool rotation)
		{
			Unmanage (building);
			building.PromotionStart (user, promotion, materials.ToList (), rotation);
			Manage (building);

			UpdateResources ();
			UpdateAvailablePassiveSkill ();

			Emit (EventType.PROMOTE, building);

			building.Emit (BuildingModel.EventType.PROMOTION_START);

			if (building.hunting != null) {
				HuntUpdateExtensions.HuntUpdate (user, building.hunting,building);
			} else if (materials != null) {
				foreach (var material in materials) {
					if (material != null && material.hunting != null) {
						HuntUpdateExtensions.HuntUpdate (user, material.hunting, material);
						break;
					}
				}
			}



		}

		/// <summary>
		/// building.promotion must be a NormalBuildingPromotionModel, or promotion is null and the
		/// next line throws. The materials' current people are summed before removal and handed to
		/// the promoted building; for example, 3 and 5 give 8. The removed materials are returned.
		/// </summary>
		public List<BuildingModel> PromotionComplete (UserModel user, BuildingModel building)
		{
			var promotion = building.promotion as NormalBuildingPromotionModel;
			var materials = user.buildings.Values(promotion.buildings).ToList ();
			var sumPeople = materials.Select (x => x.GetCurrentPeople ()).Sum ();

			try {
				// Suppresses automatic updates so removing the materials dispatches nothing; the
				// finally block clears the flag even if a Remove throws, and one dispatch follows
				// below.
				dontUpdateResourcesAutomatically = true;

				foreach (var material in materials) {
					Remove (material);
				}
			} finally {
				dontUpdateResourcesAutomatically = false;
			}

			Unmanage (building);
			building.PromotionComplete (user, sumPeople);
			Manage (building);

			UpdateResources ();
			UpdateAvailablePassiveSkill ();

			return materials;
		}

		/// <summary>
		/// Same pattern as Complete, with fasterTime passed to the model; no skill refresh.
		/// </summary>
		public void FasterPromotion (UserModel user, BuildingModel building, TimeSpan fasterTime)
		{
			Unmanage (building);
			building.FasterPromotionComplete (user, fasterTime);
			Manage (building);

			UpdateResources ();
		}
		#endregion

		#region Event method

		/// <summary>
		/// Every collection event goes out here; nothing is delivered while BuildingModel.eventLock
		/// is locked, the lock Initialize holds.
		/// </summary>
		public void Emit (EventType type, BuildingModel source = null, object param = null)
		{
			if (BuildingModel.eventLock.isLocked)
				return;

			OnEventField (new Event (type, source, param));
		}

		/// <summary>
		/// For each blank building inside the buildable area, a releasable or object def enters the
		/// user's area directly. The rest are gathered and claimed for user through Belong after
		/// the scan ends.
		/// </summary>
		public void CheckNewBuildable (UserModel user)
		{
			var list = new List<BlankBuildingModel> ();

			foreach (var building in this.Where (x => x is BlankBuildingModel)) {
				var blank = building as BlankBuildingModel;
				if (President.Models.IAreaExtensions.IsSuperSetOf (buildableArea, BuildingGeometryExtensions.GetArea (blank))) {
					if (blank.def.isReleasable || blank.def.isObject)
						blank.EnterUserArea ();
					else
						list.Add (blank);
				}
			}

			foreach (var blank in list) {
				ReleaseBuildingActionExtensions.Belong (user, blank.id);
			}
		}

		/// <summary>
		/// Reports ReleaseBuildingCondition with the new building's id, then replaces the object
		/// building through Remove and Add, so DELETE and then CREATE are emitted.
		/// </summary>
		public void BelongUserBuilding (BuildingModel objectBuilding, BuildingModel userBuilding)
		{
			CheckCondition<ReleaseBuildingCondition> (userBuilding.buildingId);
			Remove(objectBuilding);
			Add(userBuilding);
		}
		#endregion

		/// <summary>
		/// Enabling creates a new empty CombinedFreeAreaIndexer that only later Manage calls fill,
		/// so buildings managed earlier are absent from it. Disabling keeps the instance, but
		/// m_indexers stops yielding it.
		/// </summary>
		public void RequireFreeAreas (bool requireFreeAreas)
		{
			m_requireFreeAreas = requireFreeAreas;
			if (m_requireFreeAreas) {
				m_freeAreas = new CombinedFreeAreaIndexer ();
			}
		}



		/// <summary>
		/// Stores the provider and points the waterways at this collection for ground lookups; with
		/// updateResources true, a dispatch and skill refresh follow.
		/// </summary>
		public void SetGroundInfo (IGroundInformationProvider groundInfo, bool updateResources = true)
		{
			this.groundInfo = groundInfo;
			m_waterways.SetGroundInfo (this);

			if (updateResources) {
				UpdateResources ();
				UpdateAvailablePassiveSkill ();
			}
		}

		#region IDisposable

		bool m_disposed = false;
		public bool IsDisposed {
			get { return m_disposed; }
		}

		/// <summary>
		/// Marks the collection disposed, disposes each indexer m_indexers yields at this moment,
		/// with free areas included only while required, then drops the references listed below.
		/// </summary>
		public void Dispose ()
		{
			m_disposed = true;

			foreach (var indexer in m_indexers) {
				indexer.Dispose();
			}

			m_electricityDispatcher = null;
			m_waterDispatcher = null;

			m_freeAreas = null;
			m_userBuildingCount = null;

			m_passiveSkills = null;
			m_areaCoinEffectivePassiveSkills = null;
			m_areaElectricityEffectivePassiveSkills = null;
			m_areaWaterEffectivePassiveSkills = null;
			m_areaItemEffectivePassiveSkills = null;

			m_heads = null;
			m_roadsCounter = null;
			m_notRoads = null;
			m_coinBuildings = null;
			m_generatingBuildings = null;
			m_producingBuildings = null;
			m_promotingBuildings = null;
			m_activeSkillBuildings = null;
			m_abilitiedBuildings = null;
			m_waterSuppliers = null;
			m_electricitySuppliers = null;
			m_buyoutSuppliers = null;
			m_waterDemanders = null;
			m_electricityDemanders = null;
			m_nonResourceBuildings = null;
			m_promotableBuildings = null;
			m_rankUpableBuildings = null;
			m_completedBuildingsCounter = null;
			m_defIndexer = null;
			m_uncompletedBuildingsCounter = null;
			m_incompleteBuildings = null;
			m_connectedToRoad = null;
			m_openRoads = null;
			m_userBuildings = null;
			m_cost = null;
			m_happeningBuildings = null;
			m_happeningEffect = null;
			m_populationBuildings = null;
			m_themeCounter = null;
			m_huntBuildings = null;
			m_userBuildingTypes = null;
			m_teamBuildingTypes = null;
			m_teamBuildings = null;
			m_teamWaterDemanders = null;
			m_teamElectricityDemanders = null;
			m_teamWaterSuppliers = null;
			m_teamElectricitySuppliers = null;
			m_people = null;
		}

		#endregion

		#region Modification Operator

		/// <summary>
		/// Returns a scope that unmanages building now and manages it again on Dispose; used with
		/// using, the building rejoins even when the block throws. With updateResources true,
		/// Dispose also dispatches and refreshes skills.
		/// </summary>
		public BuildingModification Modify (BuildingModel building, bool updateResources = false)
		{
			return new BuildingModification (this, building, updateResources);
		}
		/// <summary>
		/// While the scope is open, building.modification points to it. Events handed to its Emit
		/// are queued and replayed on the building in call order after Dispose re-manages it.
		/// </summary>
		public class BuildingModification : IDisposable
		{
			Buildings m_parent;
			BuildingModel m_building;
			bool m_updateResources;
			List<HolderEntry> m_holders = new List<HolderEntry> ();

			/// <summary>
			/// One queued building event type with its parameter.
			/// </summary>
			internal class HolderEntry {
				public BuildingModel.EventType type;
				public object param;
			}


			public BuildingModification (Buildings parent, BuildingModel building, bool updateResources) {
				building.modification = this;

				m_parent = parent;
				m_building = building;
				m_updateResources = updateResources;

				// The building leaves every indexer in the constructor and stays out until
				// Dispose.
				parent.Unmanage (building);
			}

			public void Dispose () {
				// Manage runs the placement check against the building's state as changed inside
				// the scope.
				m_parent.Manage (m_building);
				if (m_updateResources) {
					m_parent.UpdateResources ();
					m_parent.UpdateAvailablePassiveSkill ();
				}

				// modification is cleared before the replay, so the building no longer refers to
				// this scope while the queued events are emitted.
				m_building.modification = null;
				foreach (var x in m_holders) {
					m_building.Emit (x.type, x.param);
				}
			}

			/// <summary>
			/// With no arguments it queues NONE with a null parameter.
			/// </summary>
			public void Emit (BuildingModel.EventType evt = BuildingModel.EventType.NONE, object prm = null) {
				m_holders.Add (new HolderEntry { type = evt, param = prm });
			}
		}

		#endregion

		/// <summary>
		/// Sends param as the payload of an EVENT_PANEL event for building.
		/// </summary>
		public void TakeEventPanel (BuildingModel building,EventPanelEventParam param)
		{
			Emit(EventType.EVENT_PANEL, building, param);
		}

		/// <summary>
		/// Goes through Remove, so the usual DELETE event and neighbor touches apply.
		/// </summary>
		public void Bomb (BuildingModel building, string abilityHash)
		{
			Remove (building);
		}

		/// <summary>
		/// Re-indexes around HighSpeedCollect without a resource dispatch.
		/// </summary>
		public void HighSpeedCollect (BuildingModel building, DateTime start, DateTime complete, string abilityHash, float coefficient)
		{
			Unmanage (building);
			building.HighSpeedCollect (start, complete, abilityHash, coefficient);
			Manage (building);
		}

		/// <summary>
		/// Does nothing unless the ability is still on the building; otherwise the building leaves
		/// the indexers while the ability is removed and rejoins afterwards.
		/// </summary>
		public void FinishAbility (BuildingModel building, BuildingAbilityModel ability)
		{
			if (building.abilities.Contains (ability)) {
				Unmanage (building);
				building.abilities.Remove (ability);
				Manage (building);
			}
		}

		/// <summary>
		/// Grows the happening inside a Modify scope that also dispatches resources, then emits
		/// every model happeningEffect.Touch returns for the building, after it has been
		/// re-managed.
		/// </summary>
		public void GrowHappening (BuildingModel building)
		{
			using (Modify (building, true)) {
				building.happening.Grow ();
			}


			foreach (var model in happeningEffect.Touch (building)) {
				model.Emit ();
			}
		}

		/// <summary>
		/// Each ref that resolves in this collection gets hp 0 and a breakdown at the current time
		/// inside a Modify scope, with no resource dispatch; refs that do not resolve are skipped.
		/// </summary>
		public void UpdateAttackedBuilding (List<Ref> attackedBuildings)
		{
			attackedBuildings.ForEach (x => {
				var building = x.GetValue (this);
				if (building != null) {
					using (Modify (building)) {
						building.hp = 0;
						building.Breakdown (TimeProvider.time, building.hash);
					}
				}
			});

		}

		/// <summary>
		/// Both overloads read the all-buildings indexer for the given user.
		/// </summary>
		public IEnumerable<BuildingModel> Own (UserModel user)
		{
			return userBuildings [user];
		}

		public IEnumerable<BuildingModel> Own (Users.Ref user)
		{
			return userBuildings [user];
		}

		/// <summary>
		/// Buildings the happening indexer currently holds.
		/// </summary>
		public IEnumerable<BuildingModel> HasHappening ()
		{
			return happeningBuildings.GetAll();
		}

		/// <summary>
		/// m_index comes from the base collection.
		/// </summary>
		public override string ToString()
		{
			return string.Format ("BUILDINGS#{0}, disposed = {1}", m_index, m_disposed);
		}
	}
}

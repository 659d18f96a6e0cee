/*
 * Tracks a user's missions as a collection: every added model is indexed by def id in missionsAll,
 * and models in the IN_PROGRESS state also go into an in-progress set. Game actions such as
 * starting plots, promotions, completions, obstacle removal, moves, mob events and user events
 * record what happened and then call TryFinish. TryFinish scans in-progress missions and either
 * finishes them outright or moves them to the cleared set. New missions come from a server request
 * started by CallNewMission; its callback adds unseen ones, raises NEW and rescans. Initialize
 * must run before anything that reads user.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using President.Tutorial;
using President.Models.Defs;
using President.Grid;
using President.App;



namespace President.Models
{
	public class Missions : CollectionManager<MissionModel>, ISessionCreationHandler
	{
		static Logger logger = new Logger("ingame.mission");
		/// <summary>
		/// Shared comparer makes the in-progress and cleared sets treat two models with the same
		/// defId as one element, so each set holds at most one model per mission def.
		/// </summary>
		static MissionModelEqualityComparer statusComparer = new MissionModelEqualityComparer();


		/// <summary>
		/// Starts with an empty handler so raising the event needs no null check.
		/// </summary>
		public event Action<Event> OnEvent = (x) => { };

		public Missions() : base()
		{
			missionsInProgress = new HashSet<MissionModel>(statusComparer);
			missionsCleared = new HashSet<MissionModel>(statusComparer);
			missionsAll = new Dictionary<int, MissionModel>();

			m_newMissonsList = new HashSet<MissionDef>();
			// One counter per DayType, sized from the enum's name count;
			// GetNewMissionCheckedCountByType indexes it by the enum value, so the values must run
			// from zero without gaps.
			newMissionTypeCheckedCount = new int[Enum.GetNames(typeof(MissionDef.DayType)).Length];


			m_startPlotCounter = new HashSet<BuildingDef>();
			m_removeCounter = new HashSet<BuildingDef>();
			m_moveCounter = new HashSet<BuildingDef>();
			m_completeCategoryGroupCounter = new HashSet<StoreCategoryGroupDef>();
			m_promotionCounter = new HashSet<BuildingDef>();
		}
		//런 계정 분리 페닉 전까지 튜토리얼 임시 미션 때 사용(통신언하고 가상화 처리)
		public Missions(bool dontUnlock) : base()
		{
			missionsInProgress = new HashSet<MissionModel>(statusComparer);
			missionsCleared = new HashSet<MissionModel>(statusComparer);
			missionsAll = new Dictionary<int, MissionModel>();

			m_newMissonsList = new HashSet<MissionDef>();
			newMissionTypeCheckedCount = new int[Enum.GetNames(typeof(MissionDef.DayType)).Length];


			m_startPlotCounter = new HashSet<BuildingDef>();
			m_removeCounter = new HashSet<BuildingDef>();
			m_moveCounter = new HashSet<BuildingDef>();
			m_completeCategoryGroupCounter = new HashSet<StoreCategoryGroupDef>();
			m_promotionCounter = new HashSet<BuildingDef>();
			// Set only here; when true CallNewMission returns at once, so no server mission list
			// is requested.
			m_dontUnlock = dontUnlock;
		}

		/// <summary>
		/// Required by ISessionCreationHandler; session creation does nothing in this collection.
		/// </summary>
		void ISessionCreationHandler.OnSessionCreate()
		{

		}

		/// <summary>
		/// Increased by one per HandlePromotion call, which then rescans missions.
		/// </summary>
		public int detectPromotionCount { get; private set; }
		private void HandlePromotion()
		{
			this.detectPromotionCount += 1;
			this.TryFinish();
		}

		#region station start count
		public void StartPlot(BuildingDef building)
		{
			// The sets record only whether a def was seen, so repeated StartPlot calls for the
			// same def still count as 1 in GetStartPlotCount.
			m_startPlotCounter.Add(building);
			TryFinish();
		}
		public HashSet<BuildingDef> m_startPlotCounter;
		public int GetStartPlotCount(BuildingDef building)
		{
			return m_startPlotCounter.Contains(building) ? 1 : 0;
		}
		#endregion

		public void PromoteBuilding(BuildingDef building)
		{
			m_promotionCounter.Add(building);
			TryFinish();
		}
		public HashSet<BuildingDef> m_promotionCounter;
		public int GetPromoteBuildingCount(BuildingDef building)
		{
			return m_promotionCounter.Contains(building) ? 1 : 0;
		}

		public void CompleteBuilding(BuildingDef building)
		{
			// Only the first store entry for the building is used; a building with no store entry
			// adds nothing but still triggers the rescan.
			var storeBuilding = StoreBuildingDef.Get(building).FirstOrDefault();
			if (storeBuilding != null)
			{
				this.m_completeCategoryGroupCounter.Add(storeBuilding.category.group);
			}
			this.TryFinish();
		}

		public HashSet<StoreCategoryGroupDef> m_completeCategoryGroupCounter;
		public int GetCompleteBuildingStoreCategoryCount(StoreCategoryGroupDef group)
		{
			return m_completeCategoryGroupCounter.Contains(group) ? 1 : 0;
		}

		/// 선택받은(움직일수있는장애물) 수집호출("TOUCH_OBSTACLE")
		public int GetSelectedObstacleCount()
		{
			// Nothing is recorded here: the result is 1 only while the building currently selected
			// on the grid is both releasable and an object.
			Building building = GridInput.Instance.selectedBuilding;
			if (building == null) return 0;
			BuildingDef def = building.model.def;
			if ((def.isReleasable == false) || def.isObject == false) return 0;
			return 1;
		}


		#region 움직인 오브젝트 수집
		public HashSet<BuildingDef> m_removeCounter;
		public void RemoveObstacle(BuildingDef def)
		{
			m_removeCounter.Add(def);
			TryFinish();
		}
		public int GetRemoveObstacleCount(BuildingDef def)
		{
			return m_removeCounter.Contains(def) ? 1 : 0;
		}
		#endregion

		#region 움직인 오브젝트 수집
		public HashSet<BuildingDef> m_moveCounter;
		public void MoveBuilding(BuildingDef def)
		{
			m_moveCounter.Add(def);
			TryFinish();
		}
		public int GetMoveCount(BuildingMatcher match)
		{
			// Unlike the other counters this takes a matcher and returns 1 if any moved def
			// matches, e.g. moved {A, B} with a matcher that accepts B gives 1.
			return m_moveCounter.Any(x => match.Match(x)) ? 1 : 0;
		}
		#endregion

		public UserModel user { get; private set; }
		private bool m_dontUnlock;

		/// <summary>
		/// Set while a mission list request is in flight so repeated CallNewMission calls send only
		/// one request; SyncNewMissions clears it on success or error.
		/// </summary>
		private bool m_requestNewMission;
		public HashSet<MissionDef> m_newMissonsList;
		public HashSet<MissionDef> newMissionsList
		{
			get
			{
				return this.m_newMissonsList;
			}
			private set
			{
				this.m_newMissonsList = value;
			}
		}

		private HashSet<MissionModel> missionsInProgress; // 진행중인 미션.
		private HashSet<MissionModel> missionsCleared; // 클리어한 미션 21

		/// <summary>
		/// Holds every added model whatever its state, so IsAccepted means the def id is present in
		/// this collection.
		/// </summary>
		public Dictionary<int, MissionModel> missionsAll; // 미션 ID,



		public void Initialize(UserModel user)
		{
			this.user = user;

			// From here on every user event reaches OnUserPropertyChanged, which drives rescans
			// and new mission requests.
			this.user.OnEvent += this.OnUserPropertyChanged;
		}

		
		public void CallNewMission()
		{
			if (m_dontUnlock) return;
			
            if (!m_requestNewMission)
            {
                m_requestNewMission = true;
                Singleton<HttpManager>.Instance.MissionList(SyncNewMissions);
            }
		}

		/// <summary>
		/// On error, hands it to the current Main state to show at the FRONTMOST layer. On success,
		/// each mission whose hash is not already in the collection is added, its def noted in
		/// newMissionsList and NEW raised; known hashes are skipped, so a repeated response adds
		/// nothing. The flag is cleared either way, then missions are rescanned.
		/// </summary>
		private void SyncNewMissions(Error error, List<MissionModel> missions)
		{
			if (error.hasError)
			{
				App.MainStates.Base state = Core.StateMachineExtensions.GetCurrentState<Main>(SingletonBehaviour<Main>.Instance) as App.MainStates.Base;
				state.ProcessError(error, null, Panel.Layer.FRONTMOST);
			}
			else
			{
				foreach (var mission in missions)
				{
					if (this.Any(x => x.hash == mission.hash) == false)
					{
						newMissionsList.Add(mission.def);
						Add(mission);
						OnEvent(new Event(EventType.NEW, mission));
					}
				}
			}
			
			m_requestNewMission = false;
			
			this.TryFinish();
		}

		/// <summary>
		/// Runs for each added model: sets its parent and indexes it by defId, where a later model
		/// with the same defId replaces the dictionary entry. It joins the in-progress set only if
		/// IN_PROGRESS, and there an existing model with the same defId is kept.
		/// </summary>
		protected override void OnAddElement(MissionModel mission)
		{
			mission.parent = this;

			missionsAll[mission.defId] = mission;
			if (mission.state == MissionModel.Status.IN_PROGRESS)
				missionsInProgress.Add(mission);
		}

		protected override void OnRemoveElement(MissionModel mission)
		{
			missionsAll.Remove(mission.def.id);
			if (missionsInProgress.Contains(mission))
				missionsInProgress.Remove(mission);
		}

		/// <summary>
		/// Offers param to the T condition of every in-progress mission, passing addNum unchanged
		/// (1 by default); each mission whose ProgressCondition returns true goes through
		/// UpdateMission, then all missions are rescanned.
		/// </summary>
		public void CheckCondition<T>(object param, int addNum = 1) where T : Condition
		{
			foreach (var mission in missionsInProgress)
			{
				if (mission.ProgressCondition<T>(param, addNum))
				{
					Core.UpdateMissionExtensions.UpdateMission(this.user, mission);
				}
			}

			this.TryFinish();
		}

		/// <summary>
		/// Starts the mission for the user, then rescans in case it is already complete.
		/// </summary>
		public void Accept(MissionModel mission)
		{
			mission.Start(user);
			TryFinish();
		}

		// 서브 테스트 성공시 유저 정보 업데이트
		public void UpdateCondition(MissionModel mission, List<MissionConditionProgressModel> progress)
		{
			mission.UpdateProgress(progress);
		}

		public void Cancel(MissionModel mission)
		{
			// Removed before Cancel so later rescans skip it; CANCEL is raised afterwards.
			missionsInProgress.Remove(mission);
			mission.Cancel();
			OnEvent(new Event(EventType.CANCEL, mission));
		}

		public bool IsValid(TargetUserCondtion trigger, MissionModel mission)
		{
			return trigger.IsValid(this.user, mission.GetProgress(trigger));
		}

		public bool IsCleared(MissionModel mission)
		{
			return missionsCleared.Contains(mission);
		}

		public bool IsAccepted(MissionDef master)
		{
			return this.IsAccepted(master.id);
		}

		public bool IsAccepted(int id)
		{
			return missionsAll.ContainsKey(id);
		}

		public bool IsInProgress(MissionDef master)
		{
			// IsAccepted is checked first so the indexer is reached only for ids present in
			// missionsAll.
			return this.IsAccepted(master) && missionsAll[master.id].state == MissionModel.Status.IN_PROGRESS;
		}

		public bool IsFinished(MissionDef master)
		{
			return this.IsFinished(master.id);
		}
		public bool IsFinished(int id)
		{
			return this.IsAccepted(id) && missionsAll[id].state == MissionModel.Status.COMPLETED;
		}

		public MissionModel GetUserMission(MissionDef master)
		{
			// Uses the indexer, so a def not in missionsAll throws KeyNotFoundException;
			// Get(MissionDef) returns null instead.
			return missionsAll[master.id];
		}


		/// <summary>
		/// Finishes the mission, drops it from the cleared set, raises FINISH to this collection's
		/// listeners and then FINISH_MISSION on the user.
		/// </summary>
		public void Finish(MissionModel mission)
		{
			mission.Finish();
			missionsCleared.Remove(mission);
			OnEvent(new Event(EventType.FINISH, mission));
			user.Emit(UserModel.EventType.FINISH_MISSION, mission);
		}

		/// <summary>
		/// Reads user for its checks, so it needs Initialize to have run.
		/// </summary>
		public void TryFinish()
		{
			// 진행중인 미션 체크.
			foreach (var mission in missionsInProgress.ToArray())
			{
				// 이미 실패했다면 훑지 않음.
				if (!missionsInProgress.Contains(mission)) continue;

				// Only the first complete condition decides which path a mission takes.
				var completeCondition = mission.def.completeConditions.FirstOrDefault();
				var isPeopleCondition = completeCondition is PeopleCondition;

				// A mission whose first condition is a PeopleCondition and whose isReadyForFinish
				// flag is set is finished at once through FinishMission, and a new list is
				// requested; it never enters the cleared set.
				if (isPeopleCondition && mission.isReadyForFinish == true)
				{
					//성공후 컨디션 체크
					missionsInProgress.Remove(mission);
					Core.FinishMissionExtensions.FinishMission(this.user, mission);
					this.CallNewMission();
				}
				else
				{
					// 시작해야 할 미션이되었는지 체크.
					if (!mission.started && !mission.IsReadyForAccept(user))
						continue;

					// 성공했는지 체크.
					if (!mission.IsReadyForFinish(user))
						continue;

					// Other finished missions move to the cleared set, which Finish later removes
					// them from.
					missionsInProgress.Remove(mission);
					missionsCleared.Add(mission);
				}
			}
		}

		/// <summary>
		/// Collects the mission, removes it from the in-progress set, then grants the def's rewards
		/// with false as the second GetRewards argument.
		/// </summary>
		public void GetReward(MissionModel status)
		{
			status.Collect();
			missionsInProgress.Remove(status);
			//** 보상요청 **
			user.GetRewards(status.def.rewards, false);
		}

		public void Delivery(MissionModel model, DeliveryItemModel itemModel)
		{
			Core.DeliveryMissionExtensions.delivery(user, model, itemModel);
		}

		/// <summary>
		/// Records the delivered id on the mission, charges the user for the first def item whose
		/// item id equals id, then rescans so a completed delivery mission can move on.
		/// </summary>
		public void DeliveryComplete(MissionModel model, int id)
		{
			var delivery = new IdModel(id);

			model.deliveries.Add(delivery);

			var deliveryItemModel = model.def.items.Where(x =>
			{
				return x.item.id == id;
			}).FirstOrDefault();

			user.Pay(deliveryItemModel);

			this.TryFinish();
		}


		/// <summary>
		/// Every user event except INITIALIZE triggers a rescan. TROUBLE_END reads its param as a
		/// BuildingModel and, for a supported happening, progresses CompleteHappeningCondition with
		/// the happening type; UPDATE_PEOPLE and LEVEL_UP request a new mission list.
		/// </summary>
		private void OnUserPropertyChanged(UserModel.Event evt)
		{
			if (evt.type != UserModel.EventType.INITIALIZE)
			{
				this.TryFinish();
			}

			if (evt.type == UserModel.EventType.TROUBLE_END)
			{
				var building = evt.param as BuildingModel;
				var happening = building.happening;
				if (happening.supported)
				{
					this.CheckCondition<CompleteHappeningCondition>(happening.type);
				}
			}

			if (evt.type == UserModel.EventType.UPDATE_PEOPLE)
			{
				CallNewMission();
			}

			if (evt.type == UserModel.EventType.LEVEL_UP)
			{
				CallNewMission();
			}
		}

		/// <summary>
		/// Mob events progress MobCondition missions with the event itself as the parameter.
		/// </summary>
		public void HandleMobEvent(MobController.MobEvent evt)
		{
			CheckCondition<MobCondition>(evt);
		}

		public MissionModel Get(MissionDef mission)
		{
			MissionModel missionModel = null;
			missionsAll.TryGetValue(mission.id, out missionModel);
			return missionModel;
		}

		#region 리스트 데이터
		/// <summary>
		/// Stores the def id under the "MissionDef" key of the read list, so IsNewMission returns
		/// false for it afterwards, and marks the user dirty.
		/// </summary>
		public void MarkMission(MissionDef master)
		{
			// 최근에 본 리스트에 넣어줌.
			AlreadyReadsController.Instance.Add("MissionDef", master.id);
			user.SetDirty();
		}

		public bool IsNewMission(MissionDef master)
		{
			// 최근에 본 게 아니면 새로 도착한 리스트임.
			return AlreadyReadsController.Instance.Contains("MissionDef", master.id) == false;
		}

		//미션하기 리스트를 보얼지 컨트롤
		public IEnumerable<MissionModel> GetVisibleMissions()
		{

			// A mission is listed when it is not completed and is started, ready to finish, or a
			// non-mob mission whose building is not sold out; an unstarted mob mission is listed
			// only once it is ready to finish.
			return this.elements.Where(x => x.completed == false).Where(x=>

				x.started ||
				x.IsReadyForFinish(this.user) ||
				(x.def.IsMobMission == false && x.IsSoldOutBuilding(this.user) == false)
			);


		}

		//미션하기 리스타를 보이는 타입을에 따라서
		public IEnumerable<MissionModel> GetVisibleMissionsByType(MissionDef.DayType type)
		{
			return this.elements.Where(x => x.completed == false)

				.Where(x =>
				x.started ||
				x.IsReadyForFinish(this.user) ||
				(x.def.IsMobMission == false && x.IsSoldOutBuilding(this.user) == false)
			)
				.Where(x => x.def.dayType == type);

		}

		//알램 체크하기 위해 보이는 미션 개수  
		public int GetVisibleMissionCount()
		{
			// Runs the whole visibility query on each call.
			return GetVisibleMissions().Count();
		}

		//터치시 사라지는 (OBJ) 미션
		public IEnumerable<MissionModel> GetNewMobMissions()
		{
			// Unstarted, uncompleted mob missions that are ready to accept.
			return this.elements.Where(x => x.def.IsMobMission && x.started == false && x.completed == false && x.isReadyForAccept);
		}


		//터치시 사라지는 (OBJ)에서 클리어 된 목록
		public IEnumerable<MissionModel> GetClearedMobMission()
		{
			// Returns the live cleared set, so the result changes as missions are cleared or
			// finished.
			return this.missionsCleared as IEnumerable<MissionModel>;
		}
		#endregion

		#region 새로운 미션 개수(Sub)


		private int newMissionCheckedCount;
		private int[] newMissionTypeCheckedCount;

		public int GetNewMissionCheckedCount()
		{
			return this.newMissionCheckedCount;
		}

		public int GetNewMissionCheckedCountByType(MissionDef.DayType type)
		{
			return this.newMissionTypeCheckedCount[(int)type];
		}

		public void NewMissionCheck()
		{
			// Increments only the total; the per-type counters are not changed here.
			this.newMissionCheckedCount++;
			this.user.SetDirty();
		}

		public void ClearNewMissionList()
		{
			this.newMissionsList.Clear();
		}

		public string NewMissionListText()
		{
			// Names are joined with no separator, e.g. names A and B give "AB"; with no missions
			// the result is string.Empty.
			string text = string.Empty;
			foreach (var mission in this.newMissionsList)
			{
				text += mission.name;
			}
			return text;
		}
		#endregion

		/// <summary>
		/// Payload of OnEvent; each constructor sets the type plus the model, the instructions or
		/// both, and any member it does not set stays null.
		/// </summary>
		public struct Event
		{
			public Event(EventType type, MissionModel mission) : this()
			{
				this.type = type;
				this.model = mission;
			}
			public Event(EventType type, Tutorial.Instructions inst) : this()
			{
				this.type = type;
				this.instructions = inst;
			}

			public Event(EventType type, MissionModel mission, Instructions inst) : this()
			{
				this.type = type;
				this.model = mission;
				this.instructions = inst;
			}

			public EventType type { get; private set; }
			public MissionModel model { get; private set; }
			public Instructions instructions { get; private set; }
		}

		public enum EventType
		{
			NEW,
			CREATE,
			OPEN,
			ACCEPT,
			CANCEL,
			COMPLETE,
			FINISH,
			INSTRUCTION,
		}
	}

	/// <summary>
	/// Two models are equal when their defId values are equal, and the hash uses the same value so
	/// hashing and equality agree.
	/// </summary>
	public class MissionModelEqualityComparer : IEqualityComparer<MissionModel>
	{
		public bool Equals(MissionModel a, MissionModel b)
		{
			return a.defId.Equals(b.defId);
		}

		public int GetHashCode(MissionModel a)
		{
			return a.defId.GetHashCode();
		}
	}
}

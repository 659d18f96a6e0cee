/*
 * Keeps a user's mini missions in the inherited collection and mirrors them into missionsAll keyed
 * by mission data id, through the add and remove hooks. Initialize must run first: it stores the
 * user, subscribes to the user's events, and re-adds the current elements to rebuild the
 * dictionary. After that, every user event except INITIALIZE runs TryFinish, which finishes each
 * mission reporting itself ready.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Apis.MultiPlay;

namespace President.Models
{
	public class MiniMissions : CollectionManager<MiniMissionModel>
	{
		public Dictionary<int, MiniMissionModel> missionsAll = new Dictionary<int, MiniMissionModel>();

		public UserModel user { get; private set; }

		public void Initialize(UserModel user)
		{
			this.user = user;

			user.OnEvent += OnUserPropertyChanged;

			missionsAll = new Dictionary<int, MiniMissionModel>();

			// Loops over a copy of elements, so Create adding to the collection cannot disturb the
			// loop.
			foreach (var v in new List<MiniMissionModel>(elements))
			{
				Create(v);
			}
		}

		protected override void OnAddElement(MiniMissionModel mission)
		{
			mission.parent = this;
			missionsAll[mission.data.id] = mission;
		}
		
		protected override void OnRemoveElement(MiniMissionModel mission)
		{
			missionsAll.Remove(mission.data.id);
		}
		
		public void Create(MiniMissionModel mission)
		{
			Add(mission);
		}

		public bool IsFinished(MiniMissionModel mission)
		{
			// A mission counts as finished once a completing user is set on it.
			return mission.user != null;
		}

		public MiniMissionModel GetUserMission(President.Models.Apis.MultiPlay.MiniMissionModel master)
		{
			// Throws KeyNotFoundException if no mission with the master's id is held.
			return missionsAll[master.id];
		}

		/// <param name="mission">ミッション</param>
		/// <param name="completeUser">協力者</param>
		public void Finish(MiniMissionModel mission, Users.Ref completeUser)
		{
			mission.Finish(completeUser);
			this.user.Emit(UserModel.EventType.FINISH_MISSION, mission);
		}

		public void TryFinish()
		{
			// Iterates a snapshot, so changes to missionsAll during finishing do not break the
			// loop.
			foreach (var mission in missionsAll.Values.ToArray())
			{
				if (mission.IsReadyForFinish(this.user))
					global::Core.FinishMiniMissionExtensions.FinishMiniMission(this.user, mission);
			}
		}

		static Logger logger = new Logger("ingame.miniMission");

		void OnUserPropertyChanged(UserModel.Event evt)
		{
			if (evt.type != UserModel.EventType.INITIALIZE)
				TryFinish();
		}
	}
}

/*
 * Publishes a mining response to the owner of a building. ExecuteImpl compares the action's user
 * with the session's self. Only when they match does it increment notice and emit MINING_PUBLISH
 * with the response on the building resolved from that user's buildings. The action's user is
 * marked dirty either way.
 */
namespace President.Models {
	using Core;
	using President;
	[FriendSocialActionAttibute(false)]
	[PresidentAction(ActionType.Mining_ownerReward)]
	public class MiningAction : PresidentAction {
		[SerializableField("response")]
		protected MiningResponseModel m_model;

		[SerializableField("building")]
		protected CollectionManager<BuildingModel>.Ref m_building;

		public MiningAction() { }

		public MiningAction(MiningResponseModel response, BuildingModel model) {
			this.m_model = response;
			// The building is kept as a collection reference and resolved later against
			// self.buildings.
			this.m_building = new CollectionManager<BuildingModel>.Ref(model);
		}

		public override bool ExecuteImpl(UserModel user) {
			var visitee = this.currentSession.self;

			if (this.self.Equals(visitee)) {
				visitee.notice++;

				// オーナーだけが新しいお金を受け取って良い
				var building = this.m_building.GetValue(self.buildings);
				building.Emit(BuildingModel.EventType.MINING_PUBLISH, m_model);
			}

			this.self.SetDirty();
			return true;
		}
	}
}

namespace Core {
	using President;
	using President.Models;
	using UnityEngine;

	static class MiningRewardExtensions {
		public static MiningAction MiningRewardPublish(this IHasUserExecutor user, MiningResponseModel response, BuildingModel model) {
			var action = new MiningAction(response, model);
			return user.Execute(action);
		}
	}
}

/*
 * Receiving side of a help boost. It moves the start of the target building's construction, or
 * failing that of its promotion, one hour earlier, then plays an effect on the matching grid
 * object.
 */
using System;

namespace President.Models
{
	[Version(105)]
	[PresidentActionAttribute(ActionType.Social_recvBoost)]
	[FriendSocialActionAttibute]
	[NotNeedSenderObject]
	public class HelpRecvAction : BuildingAction
	{
		[SerializableField("visitorUserId")]
		protected Users.Ref m_visitor;

		public HelpRecvAction() : base() { }
		public HelpRecvAction(BuildingModel building, UserModel visitor) : base(building)
		{
			m_visitor = (Users.Ref)visitor;
		}

		private static readonly TimeSpan BoostTime = new TimeSpan(1, 0, 0);

		public override bool ExecuteImpl(UserModel context)
		{
			var building = target.GetValue(currentSession.buildings);
			// Only unfinished work gains time: a build started 20 minutes ago now counts as
			// started 80 minutes ago.
			if (!building.completed && !building.isCompletable)
			{
				building.buildStartedAt -= BoostTime;
			}
			else if (building.isPromoting && !building.isPromotionCompletable)
			{
				building.promotion.startedAt -= BoostTime;
			}

			var currentBuilding = SingletonBehaviour<Grid.GridFacade>.Instance.Retrieve(building);
			if (currentBuilding != null)
			{
				SingletonBehaviour<Grid.GridFacade>.Instance.PlayGoldUseEffect(currentBuilding);
			}
			return true;
		}
	}
}

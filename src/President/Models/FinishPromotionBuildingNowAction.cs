/*
 * Finishes a building's promotion at once for gold. The constructor keeps only the gold part of
 * the given price, as an int. PrepareImpl rebuilds a gold-only price from it and charges the user
 * when IsManageable holds. ExecuteImpl and FinishImpl then run the same completion steps as the
 * plain finish action: complete the promotion, notify missions, trackers and session events, and
 * possibly run lottery panel actions.
 */
namespace President.Models
{
	/// <summary>建物の昇格の即時完了</summary>
	[PresidentAction(ActionType.Building_completePromoteWithGold), MultiPlayAction(true)]
	public class FinishPromotionBuildingNowAction : BuildingAction
	{
		[SerializableField("gold")]
		protected int m_gold;

		public FinishPromotionBuildingNowAction()
		{
		}

		public FinishPromotionBuildingNowAction(BuildingModel building, PriceModel price)
			: base(building)
		{
			m_gold = (int)price.gold;
		}

		/// <summary>最終価格</summary>
		protected PriceModel price
		{
			get
			{
				// Rebuilt on each access from the serialized gold with the other two amounts zero,
				// so a deserialized action charges the gold recorded when it was built.
				return new PriceModel(0, m_gold, 0);
			}
		}

		/// <summary>クライアントで実行</summary>
		public override bool PrepareImpl(UserModel context)
		{
			if (IsManageable(context))
			{
				context.Pay(price);
			}
			return base.PrepareImpl(context);
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			var materials = user.buildings.PromotionComplete(user, building);

			if (user.missions != null)
			{
				user.missions.PromoteBuilding(building.def);
			}

			currentSession.SetDirty();

			if (VersionContext.IsCompatibleWith(100) && IsManageable(user))
			{
				foreach (var pact in Session.current.LotteryEventPanel().NotNull())
				{
					user.Execute(pact);
				}
			}

			ManipulateDeck(() =>
			{
				foreach (var tracker in currentSession.trackers)
				{
					tracker.Promote(building, materials);
				}
			});

			return true;
		}

		/// <summary>完了イベント実行</summary>
		public override bool FinishImpl(UserModel user)
		{
			var building = GetValue(user.buildings);

			if (user.session.events != null)
			{
				user.session.events.PromoteBuilding(building.buildingParam);
			}
			return base.FinishImpl(user);
		}
	}
}

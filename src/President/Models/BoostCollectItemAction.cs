/*
 * Completes a building's collection item for gold. The constructor prices the time still needed
 * for the current item. It stores that price and a collection time moved back by that time plus
 * one second. Prepare pays the stored price when IsManageable holds, and execute passes the moved
 * time to BoostItem only when the user is the owner.
 */
using System;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 建物コレクションアイテム（GOLD）QuickCollect
	/// </summary>
	[PresidentAction(ActionType.Building_boostCollectItemWithGold)]
	[MultiPlayAction(true)]
	public class BoostCollectItemAction : BuildingAction
	{
		[SerializableField("gold")]
		protected int gold;

		[SerializableField("payPrice")]
		public PriceModel payPrice;

		[SerializableField("collectedAt")]
		protected DateTime collectedAt;

		public BoostCollectItemAction() { }

		public BoostCollectItemAction(BuildingModel building)
			: base(building)
		{
			var elapsedTime = building.timeElapsedForProduce;        // 建物が生成を開始してから時間経過
			var restTime = building.GetGenerateItem().time - elapsedTime;       // アイテム生成に必要な残り時間
			this.payPrice = PriceModel.TimeBoostGold(restTime);
			this.gold = (int)this.payPrice.gold;
			// Example: with 3 min left, collectedAt moves back 3 min 1 s, one second past the
			// point where the item would be finished.
			this.collectedAt = building.collectedAt.Add(-restTime.Add(TimeSpan.FromSeconds(1)));
		}

		protected override bool DontManipulateVersionInTeam()
		{
			return true;
		}

		public override bool PrepareImpl(UserModel context)
		{
			if (this.IsManageable(context))
			{
				context.Pay(this.payPrice);
			}
			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user)
		{
			if (user.id == self.id)
			{
				var building = this.GetValue(user.buildings);
				building.BoostItem(user, this.collectedAt);
				this.self.SetDirty();
			}
			return true;
		}
	}
}

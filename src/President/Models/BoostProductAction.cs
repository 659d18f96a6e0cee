/*
 * Finishes product production for gold. The constructor finds when production started and scales
 * the time since then by the building's produce speed. It subtracts that from the first item's
 * time to get the remainder, prices the remainder, and stores the start moved back by it. Prepare
 * pays when IsManageable holds, and execute hands that time to BoostProduct for the owner.
 */
using System;

namespace President.Models
{
	/// <summary>
	/// 商品生産加速（GOLD）
	/// </summary>
	[PresidentAction(ActionType.Product_boostWithGold)]
	[MultiPlayAction(true)]
	public class BoostProductAction : BuildingAction
	{
		[SerializableField("gold")]
		protected int gold;

		[SerializableField("payPrice")]
		public PriceModel payPrice;

		[SerializableField("collectedAt")]
		protected DateTime collectedAt;

		public BoostProductAction() { }

		public BoostProductAction(BuildingModel building)
			: base(building)
		{
			// 生産開始時間
			var startedAt = building.productItem.GetStartedAt(building);

			// 建物が生成を開始してから時間経過
			var elapsedTime = TimeSpanExtensions.Mul(TimeProvider.time - startedAt, building.speedForProduce);

			// アイテム生成に必要な残り時間
			var restTime = building.productItem.GetItem(0).time - elapsedTime;

			this.payPrice = PriceModel.TimeBoostGold(restTime);
			this.gold = (int)this.payPrice.gold;
			// Unlike the coin and item boosts, the shift is applied to the production start rather
			// than to building.collectedAt.
			this.collectedAt = startedAt.Add(-restTime);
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
				building.BoostProduct(user, this.collectedAt);
				this.self.SetDirty();
			}
			return true;
		}
	}
}

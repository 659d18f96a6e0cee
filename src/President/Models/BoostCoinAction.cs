/*
 * Finishes a commercial building's coin wait for gold. The constructor measures the remaining
 * wait, prices it, and stores a collection time moved back by that wait. Prepare charges the gold
 * when IsManageable holds. Execute applies the moved time, but only on the owner's own user model.
 */
using System;

namespace President.Models
{
	/// <summary>
	/// 商業施設コインQuickCollect（GOLD）
	/// </summary>
	[PresidentAction(ActionType.Building_boostCoinWithGold)]
	[MultiPlayAction(true)]
	public class BoostCoinAction : BuildingAction
	{
		[SerializableField("gold")]
		protected int gold;

		[SerializableField("collectedAt")]
		protected DateTime collectedAt;

		public BoostCoinAction() { }

		public BoostCoinAction(BuildingModel building)
			: base(building)
		{
			var elapsedTime = TimeProvider.time - building.collectedAt;
			var restTime = building.increaseTime - elapsedTime;
			this.gold = (int)PriceModel.TimeBoostGold(restTime).gold;
			// Example: with increaseTime at 10 min and the last collection 4 min ago, restTime is
			// 6 min. collectedAt then moves back 6 min, so the full 10 min appear elapsed.
			this.collectedAt = building.collectedAt.Add(-restTime);
		}

		protected override bool DontManipulateVersionInTeam()
		{
			return true;
		}

		public override bool PrepareImpl(UserModel context)
		{
			if (this.IsManageable(context))
			{
				var price = new PriceModel(0, this.gold, 0);
				context.Pay(price);
			}
			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user)
		{
			if (user.id == self.id)
			{
				var building = this.GetValue(user.buildings);
				building.BoostCoin(this.collectedAt);
				this.self.SetDirty();
			}

			return true;
		}
	}
}

/*
 * Speeds up a building's active skill for gold. The gold price comes from the remaining skill time
 * when the action is constructed, and it is stored. Prepare charges that price only when
 * IsManageable holds, and execute applies the boost and marks the owner dirty.
 */
namespace President.Models
{
	/// <summary>
	/// 発動スキル速度アップ（GOLD）
	/// </summary>
	[PresidentAction(ActionType.Building_boostSkillCoolTimeWithGold)]
	[MultiPlayAction(true)]
	public class BoostActiveSkillAction : BuildingAction
	{
		[SerializableField("gold")]
		protected int gold;

		public BoostActiveSkillAction() { }

		public BoostActiveSkillAction(BuildingModel building)
			: base(building)
		{
			var price = PriceModel.TimeBoostGold(building.activeSkillRemainings);
			// The price is truncated to int. The stored value, not a recomputed one, is what
			// prepare charges.
			this.gold = (int)price.gold;
		}

		public override bool PrepareImpl(UserModel context)
		{
			if (this.IsManageable(context))
			{
				var priceModel = new PriceModel(0, this.gold, 0);
				context.Pay(priceModel);
			}
			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			building.BoostActiveSkill();
			this.self.SetDirty();
			return true;
		}
	}
}

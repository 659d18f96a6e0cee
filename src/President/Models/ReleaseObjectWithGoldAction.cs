using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>建物の解放(ゴールド)</summary>
	[PresidentAction(ActionType.BuildingObject_releaseObjectWithGold)]
	public class ReleaseObjectWithGoldAction : BasicAction<BuildingModel>
	{
		/// <summary>建物ID</summary>
		[SerializableField("areaBuildingObjectId")]
		protected int id;
		/// <summary>
		/// The price is not serialized; only the gold is, so m_price is set by the building
		/// constructor or recomputed from the building definition on execution.
		/// </summary>
		PriceModel m_price;

		/// <summary>ゴールド値段</summary>
		[SerializableField("gold")]
		protected int gold;

		public ReleaseObjectWithGoldAction()
		{
		}

		public ReleaseObjectWithGoldAction(BuildingModel building) : base(building)
		{
			id = ((BlankBuildingModel)building).id;
			m_price = GoldPrice(building);
			gold = (int)m_price.gold;
		}

		static PriceModel GoldPrice(BuildingModel building)
		{
			var item = building.def.needItems.FirstOrDefault();
			// The gold price is converted from the first required item and its count.
			return new List<ItemModel>() { new ItemModel(item.item, item.count) }.GetGoldPrice();
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);

			building.Delete();			

			if (IsManageable(user))
			{
				building.PurgeInsufficients();
				user.buildings.Remove(building);
				// Here payment happens after the building is removed from the collection.
				if (m_price == null)
				{
					m_price = GoldPrice(building);
				}
				user.Pay(m_price);
				user.missions.RemoveObstacle(building.def);
			}

			self.SetDirty();
			return true;
		}
	}
}

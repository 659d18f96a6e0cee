/*
 * Places a new building from a store entry. PrepareImpl checks and charges the spending price
 * unless the build is free. ExecuteImpl creates the BuildingModel at the serialized position and
 * rotation and adds it to the user's buildings. For buildings that complete automatically, it then
 * runs a FinishBuildingAction on it at once. The gold part of the price comes from the virtual
 * gold property, which is zero here.
 */
using President.Models.Defs;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>建物の建築を開始する</summary>
	[DontBuffer]
	[MultiPlayAction(true), PresidentAction(ActionType.Building_create)]
	public class StartBuildingAction : ModelGeneratingAction<BuildingModel>
	{
		/// <summary>店舗参照</summary>
		[SerializableField("storeBuildingId")]
		protected Def<StoreBuildingDef>.Ref m_store;

		/// <summary>生成X</summary>
		[SerializableField("x")]
		protected int x;

		/// <summary>生成Y</summary>
		[SerializableField("y")]
		protected int y;

		/// <summary>生成回転</summary>
		[SerializableField("rotation")]
		protected bool rotate;

		/// <summary>無料で作ります</summary>
		protected bool m_freeBuy;

		/// <summary>実際に購入に使用したアイテム</summary>
		[SerializableField("items", "実際に購入に使用したアイテム")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public StartBuildingAction()
		{
		}

		/// <summary>コンストラクタ</summary>
		public StartBuildingAction(PriceModel price, StoreBuildingDef store, int x, int y, bool rotate, bool freeBuy)
		{
			m_items = price.items.ToList();
			m_store = store.Reference;
			this.x = x;
			this.y = y;
			this.rotate = rotate;
			m_freeBuy = freeBuy;
		}

		StoreBuildingDef store
		{
			get { return m_store.Value; }
		}

		BuildingDef building
		{
			get { return store.building; }
		}

		/// <summary>gold</summary>
		protected virtual int gold
		{
			get {
				return 0;
			}
		}

		/// <summary>生成した建物</summary>
		public BuildingModel model { get; private set; }

		/// <summary>使用したアイテム</summary>
		public PriceModel GetSpendingPrice(UserModel user)
		{
			var price = store.GetPrice(user);
			// Coin and point come from the store's current price for this user, gold from the gold
			// property and items from the serialized list. For example, a store price of 500 coin
			// with gold 0 yields 500 coin, 0 gold and 0 point plus the recorded items.
			return new PriceModel((int)price.coin, gold, (int)price.point, m_items);
		}

		/// <summary>工期を調整する</summary>
		public void ChangeCompleteTime(float multiplier)
		{
		}

		/// <summary>クライアントで実行</summary>
		public override bool PrepareImpl(UserModel user)
		{
			if (IsManageable(user) && !m_freeBuy)
			{
				if (!user.IsPayable(GetSpendingPrice(user)))
				{
					return false;
				}

				user.Pay(GetSpendingPrice(user));
			}
			return true;
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			model = new BuildingModel(store.building.defaultParam, x, y, rotate, hash, user);

			if (IsManageable(user))
			{
				model.speed = 1f;
			}

			user.buildings.Add(model);
			if (building.GetTemporary().CanCompleteAutomatically())
			{
				var finishAction = new FinishBuildingAction(model);
				// The nested finish shares this action's self, so it acts on the same actor, and
				// its ExecuteImpl is called directly here.
				finishAction.self = self;
				finishAction.ExecuteImpl(user);
				finishAction.RestoreVersion();
			}

			currentSession.SetDirty();

			return true;
		}
	}
}

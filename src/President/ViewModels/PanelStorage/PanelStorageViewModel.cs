/*
 * Drives the storage panel. The current tab picks which of the user's buildings or items become
 * cells, and ResetItems lays them out in rows of four. Selection, take-out, sell and expand
 * actions are raised as events for the owner to handle. The tab lives in a static field, so a new
 * panel reopens on the last tab unless asked to open building storage. Dispose must remove the
 * collection handlers added in the constructor.
 */
using President.App;
using President.Models;
using President.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.ViewModels.PanelStorage
{
	public class PanelStorageViewModel : BasicViewModel
	{
		enum Tabs
		{
			BUILDING,
			ITEM,
			EVENT_ITEM,
			ATTACKER,
		}

		enum Menus
		{
			TAKEOUT,
			SELL,
		}

		/// <summary>
		/// Cells per grid row; ResetItems groups cells by their index divided by this.
		/// </summary>
		private const int ColumnNum = 4;
		private const int MinRowNum = 1;

		public Command OnRectStore = () => { };
		private UserModel m_user;
		private bool m_isShowBuildingStorage;
		private List<ViewModel> m_items;
		/// <summary>
		/// Static, so the selected tab is shared by every panel instance and survives closing the
		/// panel.
		/// </summary>
		private static Tabs s_tabType;
		private Menus m_menuType;
		private ViewModel m_selected;
		/// <summary>
		/// Coins to animate for the last sale, consumed by a single read of coinEffect.
		/// </summary>
		private int m_coinEffect;

		public PanelStorageViewModel(UserModel user, bool openBuildingStorage)
		{
			m_user = user;

            if (openBuildingStorage)
            {
                s_tabType = Tabs.BUILDING;
            }

            // The grid is built before the handlers are attached; later changes to the collections
            // rebuild it through them.
            ResetItems();
            m_user.storageBuildings.OnEvent += OnStorageUpdate;
			m_user.items.OnEvent += OnItemUpdate;
			//★コンストラクタでは依存関係上、らちない処理発生のためエンティティの更新イベント明示的に発行
			m_user.items.UpdateEventItems();

			//ビルディング倉庫は、パネル非表示のタイミングで、他タブを選択している時に既読にしないように状態を記録しておく
			m_isShowBuildingStorage = s_tabType == Tabs.BUILDING;
		}

        public override void Dispose()
        {
            m_user.storageBuildings.OnEvent -= OnStorageUpdate;
			m_user.items.OnEvent -= OnItemUpdate;

			if (m_isShowBuildingStorage)
			{
				ResetNewStorageItem();
			}
		}

		private void ResetNewStorageItem()
		{
			Main.Instance.playerPrefsModel.newStorageItems.Clear();
			Main.Instance.playerPrefsModel.Save();

			//パネルの名称を「デザインパーツ」から「施設倉庫」に再更新
			GameUI.Instance.viewModel.SetDirty();
		}

		public void OnStorageUpdate(StorageBuildings.Event e)
		{
			if (s_tabType == Tabs.BUILDING)
			{
				ResetItems();
			}
		}

		public void OnItemUpdate(Items.Event e)
		{
			// Item changes rebuild the grid only on the ITEM and ATTACKER tabs; the event-item and
			// building tabs are left as they are.
			if (s_tabType == Tabs.ITEM ||
				s_tabType == Tabs.ATTACKER)
			{
				ResetItems();
			}
		}

		public void ResetItems()
		{
			// Each branch keeps only entries with a positive count and wraps them in fresh cell
			// view models, so sale counts and new flags start over on every rebuild.
			IEnumerable<ViewModel> items;
			if (s_tabType == Tabs.ITEM)
			{
				var i = m_user.items.GetDefaults();
				items = i.Where(x => x.Count > 0).Select(x => new ItemViewModel(this, x)).Cast<ViewModel>();
			}
			else if (s_tabType == Tabs.EVENT_ITEM)
			{
				var i = m_user.eventItems;
				items = i.Where(x => x.Count > 0).Select(x => new ItemViewModel(this, x)).Cast<ViewModel>();
			}
			else if (s_tabType == Tabs.ATTACKER)
			{
				var i = m_user.items.GetAttackers();
				items = i.Where(x => x.Count > 0).Select(x => new ItemViewModel(this, x)).Cast<ViewModel>();
			}
			else
			{
				var i = m_user.storageBuildings;
				items = i.Where(x => x.count > 0).Select(x => new BuildingViewModel(this, x)).Cast<ViewModel>();
			}

			// Pairs each cell with its index and groups by index / 4, e.g. 9 cells become rows of
			// 4, 4 and 1.
			var l = items
				.Select((x, i) => new { vm = x, index = i })
				.GroupBy(x => x.index / ColumnNum)
				.Select(x => x.Select(xx => xx.vm))
				.ToList()
				;

			while (l.Count < MinRowNum) { l.Add(Enumerable.Empty<ViewModel>()); }

			m_items = l
				.Select(x => new ContainerViewModel(this, x))
				.Cast<ViewModel>()
				.ToList()
				;
			SetDirty();
		}

		protected List<ViewModel> items
		{
			get { return m_items; }
		}

		public bool isStorage
		{
			get { return s_tabType == Tabs.BUILDING; }
		}

		public bool isItem
		{
			get { return s_tabType == Tabs.ITEM; }
		}

		public bool isEventItem
		{
			get { return s_tabType == Tabs.EVENT_ITEM; }
		}

		public bool isAttacker
		{
			get { return s_tabType == Tabs.ATTACKER; }
		}

		public bool hasCapacity
		{
			get { return s_tabType != Tabs.EVENT_ITEM; }
		}

		public bool isTakeoutMenu
		{
			get { return m_menuType == Menus.TAKEOUT; }
		}

		public bool isSellMenu
		{
			get { return m_menuType == Menus.SELL; }
		}

		public ViewModel selectedItem
		{
			get
			{
				return m_selected;
			}
			set
			{
				m_selected = value;
				// Any new selection returns to the take-out menu, so a sell menu never stays open
				// for a different cell.
				m_menuType = Menus.TAKEOUT;
				SetDirty();
			}
		}

		public int coinEffect
		{
			get
			{
				// Read-once: the pending amount is returned and reset, e.g. after a sale worth 120
				// the first read gives 120 and the next gives 0.
				var pending = m_coinEffect;
				m_coinEffect = 0;
				return pending;
			}
			set
			{
				m_coinEffect = value;
			}
		}

		/// <summary>
		/// Events start with empty handlers, so raising them without subscribers does not hit a
		/// null delegate.
		/// </summary>
		public event Action<StorageBuildingModel> OnStoragePlot = _ => { };

		public event Action<ItemModel> OnItemUse = _ => { };

		public event Action<StorageBuildingModel, int> OnSellBuilding = (b, i) => { };

		public event Action<StorageBuildingModel> OnConvertBuilding = m => { };

		public event Action<ItemModel, int> OnSellItem = (m, i) => { };

		public event Action OnExpandBuildingStorage = () => { };

		public event Action OnExpandItemStorage = () => { };

		public event Action OnExpandAttackerStorage = () => { };

		public string capacity
		{
			get
			{
				if (s_tabType == Tabs.BUILDING)
				{
					return string.Format("{0}/{1}", m_user.storageBuildings.GetCount(), m_user.storageBuildings.capacity);
				}
				else if (s_tabType == Tabs.ITEM)
				{
					return string.Format("{0}/{1}", m_user.items.GetCount(), m_user.items.capacity);
				}
				else if (s_tabType == Tabs.ATTACKER)
				{
					return string.Format("{0}/{1}", m_user.items.GetAttackerCount(), m_user.items.capacityForAttacker);
				}
				else
				{
					return string.Empty;
				}
			}
		}

 		public bool isMulti
		{
			get { return Session.current.isMulti; }
		}

		protected void OnStorageTab()
		{
			// Returning to the building tab after it has already been shown clears the new marks
			// from that earlier visit.
			if (m_isShowBuildingStorage)
			{
				ResetNewStorageItem();
			}

			// Recorded so Dispose and later visits know the building tab was viewed; nothing here
			// sets it back to false.
			m_isShowBuildingStorage = true;

			s_tabType = Tabs.BUILDING;
			m_menuType = Menus.TAKEOUT;
			m_selected = null;
			ResetItems();
			SetDirty();
		}

		protected void OnItemTab()
		{
			s_tabType = Tabs.ITEM;
			m_menuType = Menus.TAKEOUT;
			m_selected = null;
			ResetItems();
			SetDirty();
		}

		protected void OnEventItemTab()
		{
			s_tabType = Tabs.EVENT_ITEM;
			m_menuType = Menus.TAKEOUT;
			m_selected = null;
			ResetItems();
			SetDirty();
		}

		protected void OnAttackerTab()
		{
			s_tabType = Tabs.ATTACKER;
			m_menuType = Menus.TAKEOUT;
			m_selected = null;
			ResetItems();
			SetDirty();
		}

		protected void OnInfo()
		{
			var b = selectedItem as BuildingViewModel;
			if (b == null) { return; }
			var v = new InfoWindowViewModel(b.model);
			PanelManager.Instance.Show<BasicPanel>("InfoWindowPanel", v);
		}

		protected void OnSell()
		{
			var item = selectedItem as ItemViewModel;
			// Only item cells switch to the sell menu; a building selection leaves the menu
			// unchanged.
			if (item != null)
			{
				m_menuType = Menus.SELL;
				SetDirty();
			}
		}

		protected void OnConvert()
		{
			var b = selectedItem as BuildingViewModel;
			if (b != null)
			{
				OnConvertBuilding(b.model);
			}
		}

		protected void OnSellExecute()
		{
			var c = selectedItem as ContentViewModel;
			if (c == null || c.sellCount <= 0) { return; }

			// The price is captured before the sell handlers run, while sellCount still holds the
			// sold amount.
			coinEffect = c.sellPrice;

			var b = selectedItem as BuildingViewModel;
			if (b != null)
			{
				OnSellBuilding(b.model, b.sellCount);
			}
			var i = selectedItem as ItemViewModel;
			if (i != null)
			{
				OnSellItem(i.model, i.sellCount);
			}

			// num is read again after the handlers run, since they may have changed the stored
			// count. With stock left, the sale count is capped to it; with none, the selection is
			// dropped.
			if (c.num > 0)
			{
				c.sellCount = Mathf.Min(c.sellCount, c.num);
				selectedItem.SetDirty();
			}
			else
			{
				selectedItem = null;
			}

			ResetItems();
			SetDirty();
		}

		protected void OnSellCancel()
		{
			m_menuType = Menus.TAKEOUT;
			SetDirty();
		}

		protected void OnTake()
		{
			// Buildings are placed and items are used; the first matching cell type wins, and
			// other selections do nothing.
			var b = selectedItem as BuildingViewModel;
			if (b != null)
			{
				OnStoragePlot(b.model);
				return;
			}
			var i = selectedItem as ItemViewModel;
			if (i != null)
			{
				OnItemUse(i.model);
				return;
			}
		}

		protected void OnExpand()
		{
			if (s_tabType == Tabs.BUILDING)
			{
				OnExpandBuildingStorage();
			}
			else if (s_tabType == Tabs.ITEM)
			{
				OnExpandItemStorage();
			}
			else if (s_tabType == Tabs.ATTACKER)
			{
				OnExpandAttackerStorage();
			}
		}
	}
}

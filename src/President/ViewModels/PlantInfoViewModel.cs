/*
 * Backs a production building's info panel. It lists the building's current product items, each
 * wired to start and hover commands, and adds at most one locked entry for an item that a later
 * parameter level unlocks. Properties report the first in-progress item's total and elapsed time
 * and list the in-progress items. Hovering selects an item only when production is not full.
 * Starting production checks payability, then starts production, shows a shortage prompt, or opens
 * a buy panel that starts production with gold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;
using UnityEngine;
using Core;

namespace President.ViewModels
{
	class PlantInfoViewModel : ViewModel
	{
		public List<ProductItemViewModel> m_products = new List<ProductItemViewModel>();

		public PlantInfoViewModel(Building b)
		{
			// m_build must be assigned first, because UpdateProcessingProducts reads
			// m_build.buildingModel.
			m_build = b;
			UpdateProcessingProducts();
		}

		void UpdateProcessingProducts()
		{
			var m = m_build.buildingModel;
			m_products = new List<ProductItemViewModel>();

			// This is materialized because the predicate below scans it again for every later
			// level.
			var productItemDefs = m.GetProductItems().ToList();

			// Current items get no message. Only the locked entry added below carries a text.
			foreach (var p in productItemDefs.Select(def => new ProductItemViewModel(def, null)))
			{
				var prod = p;
				p.onStartProcessing = new Command(() => OnStartProcessing(prod));
				p.onHoverInProcessing = new Command(() => OnHoverProcessing(prod, true));
				p.onHoverOutProcessing = new Command(() => OnHoverProcessing(prod, false));
				m_products.Add(p);
			}

			// Walks the chain of next parameter levels until GetNextParameter returns null.
			for (BuildingParameterDef next = m.buildingParam.GetNextParameter(); next != null; next = next.GetNextParameter() )
			{
				IEnumerable<BuildingProductItemDef> productItems = next.GetProductItems();
				// Takes the first item whose id is not among the current items. For example, with
				// current A and B, a level offering A and B is skipped, and a level offering A and
				// C yields C.
				var enable = productItems.FirstOrDefault(d => productItemDefs.All(p => p.item.id != d.item.id));

				if (enable != null)
				{
					// A next level of a different building shows the rank-up text. The same
					// building shows the unlock level with next.level.
					if (m.buildingId != next.building.id)
					{
						m_products.Add(new ProductItemViewModel(enable, GameString.GetString(Message.Common_msg.RANK_UP)));
					}
					else
					{
						m_products.Add(new ProductItemViewModel(enable, string.Format(GameString.GetString(Message.Common_msg.BUILDING_INFO_UNLOCKLEVEL), next.level)));
					}

					// Stops after the first level that adds an item, so at most one locked entry
					// is added.
					break;
				}
			}
		}

		#region Text Labels

		public int maxProd
		{
			get
			{
				ProductItemModel productItemModel = m_build.buildingModel.productItem;
				// With no model or no items, this returns 0.
				if (productItemModel == null || productItemModel.GetItemNum() == 0)
				{
					return 0;
				}

				// Truncates the first item's full production time to whole seconds.
				return (int)productItemModel.GetItem(0).time.TotalSeconds;
			}
		}

		public int curProd
		{
			get
			{
				ProductItemModel productItemModel = m_build.buildingModel.productItem;
				if (productItemModel == null || productItemModel.GetItemNum() == 0)
				{
					return 0;
				}

				// Elapsed time since GetStartedAt, passed through Mul with speedForProduce and
				// truncated to whole seconds.
				return (int)
				(
					(TimeProvider.time - productItemModel.GetStartedAt(m_build.buildingModel)).Mul(
					m_build.buildingModel.speedForProduce)
				).TotalSeconds;
			}
		}

		public string prodDesc
		{
			get
			{
				ProductItemModel productItemModel = m_build.buildingModel.productItem;
				if (productItemModel == null)
				{
					return string.Empty;
				}

				// With maxProd 300 and curProd 120, the text shows 180 seconds formatted. With no
				// items, both are 0.
				return string.Format(
					GameString.GetString(Message.Common_msg.BUILDING_INFO_PRODUCT_FORMAT),
					TimeFormatter.FormatTimeSpanForBuildingCategoryInfo(TimeSpan.FromSeconds(maxProd - curProd))
				);
			}
		}

		#endregion

		#region Buttons

		public List<ProductItemViewModel> products
		{
			get { return m_products; }
		}

		public int productCount
		{
			get
			{
				return products.Count;
			}
		}

		public IEnumerable<ProductItemViewModel> processingProducts
		{
			get
			{
				var bm = m_build.buildingModel;
				var productsNum = bm.GetProductItemNum();
				for (var i = 0; i < productsNum; i++)
				{
					// One entry per GetProductItemNum. If productItem is null, each entry wraps
					// null.
					yield return new ProductItemViewModel(bm.productItem != null ? bm.productItem.GetItem(i) : null, null);
				}
			}
		}

		private bool FullProcessing
		{
			get
			{
				var m = m_build.buildingModel;
				// A null productItem means production is never counted as full.
				return m.productItem != null && m.GetProductItemNum() == m.productItem.GetItemNum();
			}
		}

		#endregion

		#region Reactionability

		protected SpriteRepresentation selectItemIcon { get { return m_selectedItem == null ? null : m_selectedItem.iconSprite; } }
		protected bool itemSelected { get; private set; }

		private Building m_build;
		private ProductItemViewModel m_selectedItem;

		private void OnHoverProcessing( ProductItemViewModel model, bool isHover )
		{
			// Hover-out or full production clears the selection.
			itemSelected = isHover && !FullProcessing;

			if ( itemSelected )
			{
				Singleton<SoundManager>.Instance.PlaySE( "103_e_compose_set" );
				// m_selectedItem is not cleared on hover-out, so selectItemIcon keeps the last
				// hovered item's icon.
				m_selectedItem = model;
			}

			// Marks the view dirty in every case, hover-out included.
			SetDirty();
		}

		void OnStartProcessing(ProductItemViewModel productItemViewModel)
		{
			itemSelected = false;

			if (FullProcessing)
			{
				AlertLog.I.AddMessage(GameString.GetString(Message.Common_msg.PRODUCT_LIMIT));
				return;
			}

			// Re-reads the definition by id instead of using the view model's own data.
			var productItemDef = Def<BuildingProductItemDef>.Get(productItemViewModel.productItemId);

			var user = Session.current.user;
			var p = user.IsPayable(productItemDef);

			// Any other PayableResult only leaves the selection cleared.
			if (p == PayableResult.Succeeded)
			{
				//生産開始
				Singleton<SoundManager>.Instance.PlaySE(string.IsNullOrEmpty(productItemDef.soundName) ? "032_e_compose_start_2" : productItemDef.soundName);
				user.ProduceStart(m_build.buildingModel, productItemDef);

				SetDirty();
			}
			else if (p == PayableResult.InsufficientCoin || p == PayableResult.InsufficientGold)
			{
				// Coin or gold shortfall shows the shortage prompt for that result.
				GameUI.Instance.ShowInsufficient(p);
			}
			else if (p == PayableResult.InsufficientItem)
			{
				var items = productItemDef.price.items.ToList();
				// The price is computed now and captured, so the gold callback uses this value.
				// Its goldPrice argument is not used.
				var price = user.GetFinalPrice(productItemDef);

				var current = SingletonBehaviour<App.Main>.Instance.GetCurrentState() as App.MainStates.Base;
				// Clears the grid selection before the buy panel opens.
				SingletonBehaviour<GridInput>.Instance.Unselect();
				current.ShowBuyItemPanel
				(
					items,
					goldPrice => user.ProduceStartWithGold(price, m_build.buildingModel, productItemDef)
				);
			}
		}
		#endregion
	}

	class ShootingResourceElementViewModel : ViewModel
	{
		public ShootingResourceElementViewModel(int value, SpriteRepresentation sprite, Color baseColor)
		{
			num = value;
			icon = sprite;
			this.baseColor = baseColor;
		}

		public int num { get; private set; }
		public SpriteRepresentation icon { get; private set; }
		public Color baseColor { get; private set; }
		/// <summary>
		/// Zero or positive values use baseColor; only negative ones turn red.
		/// </summary>
		public Color textColor { get { return num < 0 ? Color.red : baseColor; } }
	}
}

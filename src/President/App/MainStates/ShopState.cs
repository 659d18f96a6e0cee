/*
 * Runs the shop screen. On entry it shows the build panel, wires the panel's events to this state,
 * and opens it on a store, building, category or gold view, depending on which Setup call set a
 * value. A purchase goes from OnRequestBuy to ProcessNotBuyable, to a gold confirmation, or to
 * ProcessBuyable. ProcessBuyable either starts grid placement, which OnCompletePlot finishes using
 * the price kept in m_extraPrice, or moves to the land-extension state. Gacha picks go to
 * GachaState, legal pages go to WebViewState, and hiding the panel returns to InGameState.
 */
using Core;
using Assets.Game.Scripts.System.UI;
using Assets.President.ViewModels;
using President.App.MainStates.SetUpStates;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Models.WebPage;
using President.Networking;
using President.ViewModels;
using President.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

namespace President.App.MainStates
{
	public class ShopState : PlayingState
	{
		private PanelBuild m_panel;

		private Def<BuildingDef>.Ref m_building;

		private Def<StoreCategoryGroupDef>.Ref m_category;

		private IStoreDef m_store;

		private bool m_hide;

		private bool m_gold;

		/// <summary>
		/// Price stored by ProcessBuyable and read by OnCompletePlot after the player has placed
		/// the building.
		/// </summary>
		private PriceModel m_extraPrice;

		/// <summary>
		/// True while the roulette BGM and the looping firework SE play over a pushed sound state;
		/// OnChange and LeaveImpl pop only when it is set, so every pop matches a push.
		/// </summary>
		private bool m_soundPushed;

		/// <summary>
		/// View model of the building being placed; OnCompletePlot reads its item once
		/// PrepareStartPlot calls back.
		/// </summary>
		private StoreItemViewModel m_selectedItem;

		public void Setup(BuildingDef building)
		{
			this.m_building = building.Reference;
		}

		public void Setup(IStoreDef store)
		{
			this.m_store = store;
		}

		public void Setup(StoreCategoryGroupDef category)
		{
			this.m_category = category.Reference;
		}

		public void SetupClosePanel(bool hide)
		{
			this.m_hide = hide;
		}

		public void SetupViewGold(bool gold)
		{
			this.m_gold = gold;
		}

		protected override void EnterImpl()
		{
			// m_basePanel and m_panel hold the same build panel, so OnEndResetLoading unlocking
			// m_basePanel releases the lock OnResetLoading took on m_panel.
			this.m_basePanel = (this.m_panel = GameUI.Instance.ShowBuild());
			base.panels.Manage(this.m_panel);
			this.m_panel.OnSelect += new Action(this.OnRequestBuy);
			this.m_panel.OnSelectGacha += new Action(this.OnRequestGacha);
			this.m_panel.OnGachaResetLoading += new Action(this.OnResetLoading);
			this.m_panel.OnEndGachaResetLoading += new Action(this.OnEndResetLoading);
			this.m_panel.OnGoldTos += new Action(this.OnGoldTos);
			this.m_panel.OnTerm += new Action(this.OnTerm);
			this.m_panel.OnComTrans += new Action(this.OnComTrans);
            this.m_panel.OnPayment += new Action(this.OnPayment);
			this.m_panel.OnChangeCategory += new Action<StoreCategoryGroupDef>(this.OnChange);
			this.m_panel.OnShowNews += new Action<string>(this.OnShowNews);
			// Only the first option that is set applies, in the order store, building, category,
			// hide, gold; content is filled in on PanelShowing so it appears as the panel opens.
			if (this.m_store != null)
			{
				this.m_panel.PanelShowing += delegate
				{
					this.m_panel.ShowBuilding(this.m_store);
				};
			}
			else if (this.m_building != null)
			{
				this.m_panel.PanelShowing += delegate
				{
					this.m_panel.ShowBuilding(this.m_building.Value);
				};
			}
			else if (this.m_category != null)
			{
				this.m_panel.PanelShowing += delegate
				{
					// Event categories go through DontWaitShowCategory; every other category type
					// goes through ShowBuilding.
					if (this.m_category.Value.type == CategoryType.EVENT)
					{
						this.m_panel.DontWaitShowCategory(this.m_category.Value);
					}
					else
					{
						this.m_panel.ShowBuilding(this.m_category.Value);
					}
				};
			}
			else if (this.m_hide)
			{
				this.m_panel.ClosePanel();
			}
			else if (this.m_gold)
			{
				this.m_panel.PanelShowing += delegate
				{
					this.m_panel.ShowGold();
				};
			}
			this.m_panel.PanelHided += new Action(this.OnFinish);
		}

		protected override void LeaveImpl()
		{
			this.m_panel.OnSelect -= new Action(this.OnRequestBuy);
			this.m_panel.OnSelectGacha -= new Action(this.OnRequestGacha);
			this.m_panel.OnGachaResetLoading -= new Action(this.OnResetLoading);
			this.m_panel.OnEndGachaResetLoading -= new Action(this.OnEndResetLoading);
			this.m_panel.OnGoldTos -= new Action(this.OnGoldTos);
			this.m_panel.OnTerm -= new Action(this.OnTerm);
			this.m_panel.OnComTrans -= new Action(this.OnComTrans);
            this.m_panel.OnPayment -= new Action(this.OnPayment);
			this.m_panel.OnChangeCategory -= new Action<StoreCategoryGroupDef>(this.OnChange);
			this.m_panel.OnShowNews -= new Action<string>(this.OnShowNews);
			// After removing the handlers EnterImpl added, the gacha sound is undone only if
			// OnChange pushed it.
			if (!this.m_soundPushed)
			{
				return;
			}
			Singleton<SoundManager>.I.Pop();
			Singleton<SoundManager>.I.StopSE("014_e_hanabi", 0f);
			this.m_soundPushed = false;
		}

		private void OnGoldTos()
		{
			this.ShowWebView(default(GoldTOS));
		}

		private void OnComTrans()
		{
			this.ShowWebView(default(CommercialTransactions));
		}

        private void OnPayment()
        {
            this.ShowWebView(default(FundSettlement));
        }

		private void OnTerm()
		{
			this.ShowWebView(default(TermsOfService));
		}

		private void OnShowNews(string url)
		{
			this.ShowWebView(new News(url));
		}

		/// <summary>
		/// The web view's close callback re-enters ShopState, so closing a page returns to the shop
		/// rather than to the main game.
		/// </summary>
		private void ShowWebView(IWebPage page)
		{
			this.Enter<WebViewState>(delegate(WebViewState state)
			{
				state.Initialize(page, delegate
				{
					this.Enter<ShopState>();
				});
			});
		}

		private void OnChange(StoreCategoryGroupDef category)
		{
			// Moving to an unlocked gacha tab pushes the sound state and starts the loop once; the
			// early return stops a second push. Moving anywhere else pops it if it was pushed.
			if (category.id == ConstantsDef.Instance.gachaCategoryGroupId && !this.m_panel.isGachaLocked)
			{
				if (this.m_soundPushed)
				{
					return;
				}
				Singleton<SoundManager>.I.Push();
				Singleton<SoundManager>.Instance.PlayBGM("cty_bgm_Roulette_loop", 1f);
				Singleton<SoundManager>.Instance.PlaySE("014_e_hanabi", 1f, 1f, true);
				this.m_soundPushed = true;
			}
			else if (this.m_soundPushed)
			{
				Singleton<SoundManager>.I.Pop();
				Singleton<SoundManager>.I.StopSE("014_e_hanabi", 0f);
				this.m_soundPushed = false;
			}
		}

		private void OnResetLoading()
		{
            Debug.Log("Reset loading");
			// The connecting lock and the panel lock stay held until OnEndResetLoading releases
			// both.
			base.lockerControllers.Lock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
			this.m_panel.Lock();
		}

		private void OnEndResetLoading()
		{
            Debug.Log("Reset loading finished");
            base.lockerControllers.Unlock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
			this.m_basePanel.Unlock();
		}

		private void OnRequestGacha()
		{
			GachaViewModel item = this.m_panel.selectedGacha;

			// Example: with cost 50 and 30 gold, the insufficient-gold panel opens and nothing
			// else happens; with 80 gold the request continues.
			if (item.cost > base.facade.currentUser.gold)
			{
				this.ShowInsufficient(PayableResult.InsufficientGold);
				return;
			}
			// A positive needGold first asks for confirmation, with the amount formatted into the
			// message and pluralised. The confirm callback then does the same fade and GachaState
			// entry that runs directly below when no gold is needed.
			if (item.model.needGold > 0)
			{
				string text = string.Format(GameString.GetString(Message.Common_msg.CHECK_ROULETTE), item.model.needGold);
				text = text.AddPlural(item.model.needGold, "");
                GameUI.Instance.ShowConfirmPanel(text, delegate
				{
					SingletonBehaviour<Fade>.Instance.Out();
					GachaManager.enableQuickAnim = false;
					this.Enter<GachaState>(delegate(GachaState state)
					{
						state.Model = item.model;
					});
				}, null);
				return;
			}
			SingletonBehaviour<Fade>.Instance.Out();
			GachaManager.enableQuickAnim = false;
			this.Enter<GachaState>(delegate(GachaState state)
			{
				state.Model = item.model;
			});
		}

		private void OnRequestBuy()
		{
			StoreItemViewModel item = this.m_panel.selectedItem;
			if (!item.isBuyable)
			{
				this.ProcessNotBuyable(item);
				return;
			}
			if (!item.isGoldCost)
			{
				this.ProcessBuyable(item.price, item);
				return;
			}
			// In a multiplayer session, every gold purchase shows the PvP confirmation with the
			// cost and the current gold. The shop panel stays locked until that dialog hides,
			// whether or not OK was pressed.
			if (base.facade.session.isMulti)
			{
				this.m_panel.Lock();
                SingletonBehaviour<PanelManager>.Instance.Show<ConfirmGoldPanel>("ConfirmGoldPanel", delegate(ConfirmGoldPanel p)
				{
					string message = string.Format(GameString.GetString(Message.Common_msg.CONFIRM_PVP_BUY_GOLD), item.cost);
					p.message = message;
					p.goldCost = item.cost;
					p.currentGold = base.currentUser.gold;
					p.OnOk += delegate
					{
						this.ProcessBuyable(item.price, item);
					};
					p.PanelHided += delegate
					{
						this.m_panel.Unlock();
					};
				});
				return;
			}
			IBuildingStoreItem buildingStoreItem;

            // Outside multiplayer, only building items get the gold confirmation, and the panel is
            // unlocked on both confirm and cancel.
            buildingStoreItem = (item.item as IBuildingStoreItem);
			if (buildingStoreItem != null)
			{
				this.m_panel.Lock();
				this.gameUI.ShowConfirmPanel(GameString.GetString(Message.Common_msg.CONFIRM_CONSUME_GOLD), delegate
				{
					this.ProcessBuyable(item.price, item);
					this.m_panel.Unlock();
				}, delegate
				{
					this.m_panel.Unlock();
				});
			}
		}

		private void ProcessBuyable(PriceModel price, StoreItemViewModel vm)
		{
			this.m_extraPrice = price;
			if (vm.item is IBuildingStoreItem)
			{
				this.m_selectedItem = vm;
				// Enters placement mode; OnCompletePlot later receives the chosen position, the
				// rotation and whether placement was cancelled.
				base.facade.PrepareStartPlot(vm.item as IBuildingStoreItem, new Action<Vector2, bool, bool>(this.OnCompletePlot));
			}
			else if (vm.item is StoreLandDef)
			{
				this.CheckExtendTutorial(delegate
				{
					this.Enter<SingleChooseExtendDirectionState>(delegate(SingleChooseExtendDirectionState s)
					{
						s.cost = vm.cost;
					});
				});
			}
			// Hiding raises PanelHided, and OnFinish then goes to InGameState only if no other
			// state was entered above.
			base.panels.Hide(this.m_panel);
		}

		private void ShowInsufficient(PayableResult result)
		{
			InsufficientViewModel vm = new InsufficientViewModel(result);
			// Declared before the handlers so they capture it; Show assigns it below, before any
			// button can run them.
			PanelInsufficient panel = null;
			vm.OnForward += delegate
			{
				// A coin or item shortage only closes the dialog; a gold shortage also opens the
				// shop's exchange-cash view.
				if (result == PayableResult.InsufficientCoin || result == PayableResult.InsufficientItem)
				{
					base.panels.Hide(panel);
				}
				else
				{
					base.panels.Hide(panel);
					this.m_panel.ShowExchangeCash();
				}
			};
			vm.OnBack += delegate
			{
				base.panels.Hide(panel);
			};
			panel = SingletonBehaviour<PanelManager>.Instance.Show<PanelInsufficient>("InsufficientPanel", vm);
			// Gold is the default title; coin and item results use their own messages.
			Message.Common_msg id = Message.Common_msg.CONFIRM_GOLD;
			if (result == PayableResult.InsufficientCoin)
			{
				id = Message.Common_msg.CONFIRM_COIN;
			}
			else if (result == PayableResult.InsufficientItem)
			{
				id = Message.Common_msg.CONFIRM_ITEM;
			}
			panel.title.SetText(GameString.GetString(id), string.Empty);
			panel.SetButton(result);
			base.panels.Manage(panel);
		}

		private void ProcessNotBuyable(StoreItemViewModel vm)
		{
			PayableResult payableResult = vm.payableResult;

			// The count-and-level limit is checked first and takes priority over any payable
			// result.
			if (vm.IsLimitedByBuyableCountAndLevel)
			{
				Singleton<AlertLog>.I.AddMessage(GameString.GetString(Message.Common_msg.BUILDING_LIMIT_ALERT));
				return;
			}
			// Unlocked items fail because of the price; locked items fall through to the lock
			// reasons at the end.
			if (!vm.locked)
			{
				if (payableResult == PayableResult.InsufficientGold || payableResult == PayableResult.InsufficientCoin)
				{
					this.ShowInsufficient(payableResult);
					return;
				}
				if (payableResult == PayableResult.InsufficientBattlePoint)
				{
					Singleton<AlertLog>.I.AddMessage(GameString.GetString(Message.Common_msg.BUILD_ERROR_FAILED_BY_BATTLE_POINT));
					return;
				}
				if (payableResult == PayableResult.InsufficientItem)
				{
					// A pseudo session only shows the shortage. Otherwise the buy-item panel
					// offers the missing items, and the purchase then continues with the user's
					// final price.
					if (Session.current.isPseudo)
					{
						this.ShowInsufficient(payableResult);
						return;
					}
					PriceModel price = vm.price;
					List<ItemModel> list = price.items.ToList<ItemModel>();
					PriceModel finalPrice = currentUser.GetFinalPrice(price);
					this.ShowBuyItemPanel(list, delegate(PriceModel x)
					{
						this.ProcessBuyable(finalPrice, vm);
					});
					return;
				}
				// Any other payable result is reported as the buyable limit.
				Singleton<AlertLog>.I.AddMessage(GameString.GetString(Message.Common_msg.BUILD_ERROR_FAILED_BY_BUYABLE_LIMIT));
				return;
			}
			if (vm is LandStoreItemViewModel)
			{
				Singleton<AlertLog>.I.AddMessage(GameString.GetString(Message.Common_msg.BUILD_LIMITED));
				return;
			}
            if (vm is EventStoreItemViewModel)
			{
                Singleton<AlertLog>.I.AddMessage(vm.unlockCondition.StripTagsRegex());
			}
			else
			{
				// Locked items that are not events report a VIP-level shortage when
				// insufficientVipLevel is set, and the population requirement otherwise.
				Singleton<AlertLog>.I.AddMessage((!vm.insufficientVipLevel) ? GameString.GetString(Message.Common_msg.BUILD_ERROR_FAILED_BY_POPULATION) : GameString.GetString(Message.Common_msg.BUILD_ERROR_FAILED_BY_INSUFFICIENT_VIP_LEVEL));
			}
		}

		private void OnCompletePlot(Vector2 pos, bool rotated, bool canceled)
		{
			// A cancelled placement restores normal grid mode and builds nothing.
			if (canceled)
			{
				base.facade.StartNormal();
				return;
			}
			IStoreItem item = this.m_selectedItem.item;

            StoreBuildingDef storeBuildingDef = item as StoreBuildingDef;

			// Only StoreBuildingDef items are built. The position is truncated to ints, so a drop
			// at (3.7, 2.2) builds at (3, 2). The build is charged unless the BUY_FREE feature is
			// on.
			if (storeBuildingDef != null)
			{
				bool isCharged = !SingletonBehaviour<GridFacade>.Instance.features[FeatureType.BUY_FREE];
				Core.BuildingActionExtensions.Build(this.currentUser, this.m_extraPrice, storeBuildingDef, (int)pos.x, (int)pos.y, rotated, isCharged);
			}
		}

		public void OnFinish()
		{
			if (base.isActiveState)
			{
				base.StartCoroutine(this.RequestFinish());
			}
		}

		private IEnumerator RequestFinish()
		{
			// Waits one frame at a time while the state is paused, then checks again that it is
			// still active before leaving.
			while (base.paused)
			{
				yield return 0;
			}
			if (base.isActiveState)
			{
				this.Enter<InGameState>();
			}
		}

		public override void OnBack()
		{
			if (base.paused)
			{
				return;
			}
			// Back does nothing while paused, and leaves the shop only when ViewPanelsHide returns
			// false.
			if (base.isActiveState && !base.ViewPanelsHide())
			{
				this.Enter<InGameState>();
			}
		}

		private void CheckExtendTutorial(Action callback)
		{
			SceneDef scene = SceneDef.Get("TUTORIAL_EXTEND_INSTRUCTION");
			// The callback runs whether or not the tutorial state was entered, and only after the
			// session is marked dirty.
			if (scene != null && !scene.IsFinish(this.currentUser))
			{
				this.Enter<StartTutorialState>(delegate(StartTutorialState x)
				{
					x.Setup(scene);
				});
			}
			Session.current.SetDirty();
			callback();
		}
	}
}

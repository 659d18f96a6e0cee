/*
 * Shows a building's shipping list and handles shipping, cancelling and boosting its shipments.
 * Setup must be called before entering. The panel name comes from the building's shipping passive
 * skill. Server calls that start a shipment are deferred until the panel has finished hiding.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using President.Models;
using President.Models.Defs;
using President.Views;
using President.ViewModels;
using President.Grid;
using President.Models.Skills;

namespace President.App.MainStates
{
  public class ShippingState : PlayingState
  {
    private BuildingModel m_build;
    private ShippingListViewModel m_viewModel;
    private BasicPanel m_panel;
    
    public void Setup(BuildingModel build)
    {
      m_build = build;
    }
    
    protected override void EnterImpl()
    {
      m_viewModel = new ShippingListViewModel(
        facade.currentUser, 
        m_build);
      m_viewModel.OnRequestClose += Close;
      m_viewModel.OnRequestBack += Close;
      m_viewModel.OnShip += Ship;
      m_viewModel.OnCancel += Cancel;
      m_viewModel.OnBoost += Boost;
      
      // Without a shipping skill there is no panel to show, so the state immediately returns to
      // the in-game state.
      var shipping = m_build.availablePassiveSkills.FirstOrDefault(x => x.descDef.identifier == PassiveSkillType.SHIPPING) as ShippingPassiveSkill;
      if (shipping == null) { Close(); return; }
      m_basePanel = m_panel = panels.Show<BasicPanel>(shipping.shippingParam.panelName, m_viewModel);
    }
    
    protected void Close()
    {
      Enter<InGameState>();
    }
    
    public override void OnBack() {
      if (!ViewPanelsHide()) {
        Enter<InGameState>();
      }
    }
    
    private void Ship(ShippingModel s)
    {
      var user = facade.currentUser;
      
      // If the user can pay, the shipment is sent directly. Otherwise the buy-item panel is shown,
      // and its purchase result x is passed to ShipWithGold.
      if (IHasMoneyExtension.IsPayable(user, s))
      {
        m_viewModel.Shiped(s);
        m_viewModel.OnRequestClose();
        // The ship request runs only after the close request has hidden the panel.
        m_panel.PanelHided += () =>
        {
          m_build.shippings.Ship(user, s, null);
        };
      }
      else
      {
        var items = s.price.items;
        
        Core.ItemPurchaseExtensions.ShowBuyItemPanel(this, items, x =>
          {
            m_viewModel.Shiped(s);
            m_viewModel.OnRequestClose();
            m_panel.PanelHided += () =>
            {
              m_build.shippings.ShipWithGold(user, s, x, null);
            };
          });
      }
    }
    
    private void Cancel(ShippingModel s)
    {
      var build = m_build;
      var shippings = build.shippings;
      
      shippings.Cancel(s, null);
    }
    
    private void Boost(ShippingModel s)
    {
      var user = facade.currentUser;
      PanelManager.Instance.Show<PanelConfirmBoostBuilding>("ConfirmBoostBuildingPanel", p => {
        p.SetDateTime(s.startedAt, null);
        p.OnOk += () =>
        {
          // The boost cost is based on the time left until startedAt. If the price is zero or
          // negative gold, as when that time has already passed, nothing is charged or sent.
          var waitTime = s.startedAt - TimeProvider.Instance.GetTime();
          var price = PriceModel.TimeBoostGold(waitTime);
          if(price.gold <= 0) { return; }
          var payable = IHasMoneyExtension.IsPayable(facade.currentUser, price);
          if (payable)
          {
            m_build.shippings.BoostWaitTime(user, s, price, null);
          }
          else
          {
            GameUI.Instance.ShowInsufficient(payable);
          }
        };
        // The ticket button is active only when the user holds at least one ticket and no tutorial
        // is in progress.
        bool active = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();
        p.SetActibeTicketButton(active && !SingletonBehaviour<Tutorial.TutorialController>.Instance.processing);
        p.OnUseTicket += () => {
          Action<List<ItemModel>> onUse = (items) => {
            // Ticket boosts send a price holding only the chosen items, with every currency amount
            // at zero.
            m_build.shippings.BoostWaitTimeTickets(user, s, new PriceModel(0, 0, 0, items), null);
          };
          GameUI.Instance.ShowUseTicket(s.startedAt, onUse, () => {
          });
        };
      });
    }
  }
}

/*
 * Guards a gold purchase of items. It rejects a list holding any item that gold cannot fill, and
 * otherwise shows a confirm panel. When OK is pressed, it rechecks the current user's funds before
 * passing the total price to the callback.
 */
using UnityEngine;
using System.Linq;
using President;
using President.ViewModels;
using System.Collections.Generic;
using President.Models;
using President.Grid;
using Message;
using Core;
using System;
namespace Core{
	static class ItemPurchaseExtensions{
		public static void ShowBuyItemPanel( this IHasPanels self, List<ItemModel> items, Action<PriceModel> callback ) 
		{
			if ( items.Any( x => x.item.canFillByGold == false ) )
			{
				self.ShowInsufficient( PayableResult.CannotFillItemByGold );
				return;
			}
			
			var totalPrice = items.GetGoldPrice();
			var vm = new President.App.MainStates.UseGoldForItemViewModel(items);
			var panel = GameUI.Instance.ShowUsedGoldForItemConfirm( vm );
			self.panels.Manage( panel );
			
			Action onPressed = () =>
			{
				// Funds are checked when OK is pressed rather than when the panel opens, so a
				// balance that changed in between is caught.
				var payable = SingletonBehaviour<GridFacade>.Instance.currentUser.IsPayable( totalPrice );
				if( !payable )
				{
					self.ShowInsufficient( payable );
					return;
				}

				callback( totalPrice );
			};
			panel.OnOk += onPressed;
		}
		
		public static void ShowInsufficient( this IHasPanels self, PayableResult result )
		{
			var panel = GameUI.Instance.ShowInsufficient( result );	
			self.panels.Manage( panel );
		}
	}
}

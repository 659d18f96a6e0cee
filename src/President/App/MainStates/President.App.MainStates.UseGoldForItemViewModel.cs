/*
 * View model for the gold-for-items confirm panel. It exposes the user's formatted gold, the
 * items' gold price, a localized message built around that price, and view models for items with a
 * positive count.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.ViewModels;
using President.Views;
using President.Grid;
using Core;

namespace President.App.MainStates{
	public class UseGoldForItemViewModel : ViewModel {
		List<ItemModel> m_items;
		
		public UseGoldForItemViewModel( List<ItemModel> items ){
			m_items = items;
		}
		
		public string userGold => NumericValueFormatter.FormatNumericSeparatorForGameUI( SingletonBehaviour<GridFacade>.Instance.currentUser.gold );
		
		/// <summary>
		/// Recomputed from m_items on every read. Unlike userGold, it has no separator formatting.
		/// </summary>
		public string reqGold => Core.ItemPriceExtensions.GetGoldPrice(m_items).gold.ToString();
		
		public string reqGoldMessage {
			get{
				var format = GameString.GetString( Message.Common_msg.CONFIRM_BUILD_BOOST_REQ_GOLD );
				return string.Format( format, reqGold );
			}
		}
		
		public IEnumerable<ViewModel> reqItems => m_items
			.Where( x => x.count > 0 )
			.Select( x => new ItemModelViewModel( x ) )
			.Cast<ViewModel>();
	}
}

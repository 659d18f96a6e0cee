using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using ItemModel = President.Models.ItemModel;


namespace President.ViewModels
{
	/// <summary>
	/// The market: the user's items, each sold one at a time for its sale coin (User_sellItem).
	/// </summary>
	public class MarketViewModel : BasicViewModel
	{
		private Models.UserModel m_user;
		private List<ViewModel> m_items;

		public  MarketViewModel( Models.UserModel user, BuildingModel build ) {
			m_user = user;
			ResetItems();
		}

		public IEnumerable<ViewModel> items
		{
			get { return m_items; }
		}

		private void ResetItems() {
			m_items = m_user.items.GetDefaults().Where( x => x.Count > 0 ).Select( x => {
				var row = new StorageItemViewModel( this, x );
				row.OnClickItem = () => Sell( x );
				return (ViewModel)row;
			} ).ToList();
			SetDirty();
		}

		private void Sell( ItemModel item ) {
			m_user.SellItem( item, 1 );
			ResetItems();
		}
	}
}

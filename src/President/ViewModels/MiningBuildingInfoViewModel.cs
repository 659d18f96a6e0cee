/*
 * Drives a mining building's info panel: up to two mining items from the building def, the
 * logged-in user's count of each, and the dig depth. Item data comes from the building being
 * viewed, while counts come from the session's logged-in user, who may differ from the building's
 * owner. Tapping an item starts mining with owned stock. When stock is missing, it offers to pay
 * gold for one unit before starting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.App.MainStates;
using President.Models;
using ItemDef = President.Models.Defs.ItemDef;

namespace President.ViewModels
{
	public class MiningBuildingInfoViewModel : ViewModel
	{
		public MiningBuildingInfoViewModel( Models.UserModel user, Models.BuildingModel build )
        {
			m_buildingUser = user;
			m_building = build;
			
			// Captured once at construction; counts and payment use this user, not the building's
			// owner.
			m_loginUser = Models.Session.current.user;
		}
		
		Models.UserModel m_buildingUser;
		Models.UserModel m_loginUser;
		Models.BuildingModel m_building;
		
		public bool enableMiningFirstItem {
			get {
				return m_building.def.miningItems.Any();
			}
		}
		
		/// <summary>
		/// The second slot needs at least two mining items.
		/// </summary>
		public bool enableMiningSecondItem {
			get {
				return enableMiningFirstItem && m_building.def.miningItems.Count >= 2;
			}
		}
		
		public string firstItemName {
			get {
				return enableMiningFirstItem ? m_building.def.miningItems[0].name : string.Empty;
			}
		}
		
		public string secondItemName {
			get {
				return enableMiningSecondItem ? m_building.def.miningItems[1].name : string.Empty;
			}
		}
		
		public SpriteRepresentation firstItemIcon {
			get{
				return enableMiningFirstItem ? m_building.def.miningItems[0].icon : null;
			}
		}
		
		public SpriteRepresentation secondItemIcon {
			get{
				return enableMiningSecondItem ? m_building.def.miningItems[1].icon : null;
			}
		}
		
		public string currentFirstItemCount {
			get {
				// The count is inserted into a localized format string from the message table.
				return enableMiningFirstItem ? string.Format( GameString.GetString( Message.Common_msg.CONFIRM_BUILD_BOOST_GOLD_REAMINING ), m_loginUser.items.GetCount( m_building.def.miningItems[0] ) ) : string.Empty;
			}
		}
		
		public string currentSecondItemCount {
			get {
				return enableMiningSecondItem ? string.Format( GameString.GetString( Message.Common_msg.CONFIRM_BUILD_BOOST_GOLD_REAMINING ), m_loginUser.items.GetCount( m_building.def.miningItems[1] ) ) : string.Empty;
			}
		}
		
		public bool haveMiningFirst {
			get {
				return enableMiningFirstItem && m_loginUser.items.GetCount( m_building.def.miningItems[0] ) > 0;
			}
		}
		
		public bool haveMiningSecond {
			get {
				return enableMiningSecondItem && m_loginUser.items.GetCount( m_building.def.miningItems[1] ) > 0;
			}
		}
		
		public string depthInfo {
			get {
				// Shown only while mining; a depth of 12 with a next total of 20 gives 12m/20m.
				return m_building.isMining ? string.Format( "{0}m/{1}m", m_building.miningModel.depth, m_building.miningModel.nextLevelTotalDepth ) : string.Empty;
			}
		}
		
		public float currentDepth {
			get {
				return m_building.isMining ? m_building.miningModel.currentLevelDepth : 0;
			}
		}
		
		public float totalDepth {
			get {
				return m_building.isMining ? m_building.miningModel.nextLevelDepth : 0;
			}
		}
		
		public void OnFirstItem()
		{
			// The insufficient flag is the negation of the have check, so owning zero units leads
			// to the gold path.
			Mining( m_building.def.miningItems[0], !haveMiningFirst );
		}
		
		public void OnSecondItem()
		{
			Mining( m_building.def.miningItems[1], !haveMiningSecond );
		}

		private void Mining( ItemDef item, bool insufficient )
		{
			// Ignores taps made within 3 seconds of the last mining time, as measured by
			// TimeProvider.
			if ( m_building.miningModel.lastMiningAt.AddSeconds( 3 ) > TimeProvider.time ) {
				return;
			}
			
			if ( !insufficient ) {
				m_building.StartMining( item, false );
				return;
			}
			
			// Paying gold is offered only in the user's own city; elsewhere an alert is shown and
			// mining does not start.
			if ( !Models.Session.current.isMyCity ) {
				GameUI.Instance.ShowAlertDialog( GameString.GetString( Message.Common_msg.INSUFFICIENT_ITEM_TITLE ), () => {} );
				return;
			}
			
			var itemList = new List<Models.ItemModel>();
			itemList.Add( new Models.ItemModel( item.Reference, 1 ) );
			
			var vm = new UseGoldForItemViewModel( itemList );
			PanelGeneralConfirm window = GameUI.Instance.ShowUsedGoldForItemConfirm( vm );
			// Payability is checked again when OK is pressed, against the gold price of the
			// one-unit list. StartMining gets true as its second argument only on this path.
			window.OnOk += () => {
                President.Models.PayableResult rst = m_loginUser.IsPayable( ItemPriceExtensions.GetGoldPrice( itemList ) );
                if ( rst ) {
					m_building.StartMining( item, true );
				}
				else {
					GameUI.Instance.ShowInsufficient( rst );
				}
			};
        }
	}
}

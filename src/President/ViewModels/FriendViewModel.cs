/*
 * Shared base for friend list screens. It handles follow, gift, visit and block actions on a user
 * view model, and leaves the list-specific effects to subclasses through UpdateFollow and
 * RemoveUser. Following sets isLoading until the server replies. Gifting keeps the target user id
 * until a product is picked, and a flag guards against repeated cancel-block requests.
 */
using President.App;
using President.App.MainStates;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Views;
using UnityEngine;
using System;
using Core;

namespace President.ViewModels
{
	public abstract class FriendViewModel : BasicViewModel
	{
		public bool isLoading { get; protected set; }

		/// <summary>
		/// Set by OnGift and read later by OnProductSelect, so the present goes to the user from
		/// the most recent OnGift call.
		/// </summary>
		private int m_selectUserId;
		/// <summary>
		/// True while a cancel-block request is outstanding; it is cleared on both success and
		/// error.
		/// </summary>
		private bool cancelRequest;

		protected FriendViewModel() { }

		public void OnSetFollow( UserViewModel user, bool follow )
		{
			isLoading = true;
			UserRelationshipModel.SetFollow( user.model.id, follow, OnFollowComplete );
		}

		void OnFollowComplete( FriendUserModel model )
		{
			isLoading = false;
			UpdateFollow( model );
		}

		public void OnGift( UserViewModel user )
		{
			var vm = new ItemListViewModel( GridFacade.Instance.currentUser );
			var select = SingletonBehaviour<PanelManager>.Instance.Show<PanelProductSelect>( "ProductSelectPanel", vm );
			select.OnSelect = OnProductSelect;
			m_selectUserId = user.model.id;
		}

		void OnProductSelect( ItemModel model )
		{
			// In the reply callback, one of the item is removed from the local inventory and one
			// gift is counted toward missions.
			global::Singleton<HttpManager>.I.PresentItem( m_selectUserId, model.Item.id, user => {
				GridFacade.Instance.currentUser.items.Sub( model.Item, 1 );
				Session.current.user.missions.CheckCondition<SendGiftCondition>( model, 1 );
			} );
		}

		public void OnVisit( UserViewModel user )
		{
			// When the user is null or its version is compatible, the visit goes ahead; otherwise
			// only OnIncompatibleVersion fires.
			IHasCompatibleVersion compatibleUser = user;

			if( compatibleUser != null && !VersionContext.IsApplicationCompatibleWith( compatibleUser.compatibleVersion ) ) {
				OnIncompatibleVersion.SafeInvoke();
			} else {
				var main = SingletonBehaviour<Main>.Instance.State();
				main.Enter<VisitFriendConnectionState>( s => { s.SetUserModel( user.model ); } );

				// Mission progress is recorded only when the session has missions loaded.
				if( Session.current.missions != null ) {
					Session.current.SetFlgVisitFriendTown();
					Session.current.missions.CheckCondition<VisitFriendCondition>( null , 1 );
				}
			}
		}

		public void OnRequestBlock( UserViewModel model )
		{
			SingletonBehaviour<PanelManager>.Instance.Show<PanelGeneralConfirm>( "GeneralConfirmPanel", p => {
				p.message = string.Format( GameString.GetString( Message.Common_msg.CONFIRM_BLOCK ), model.name );
				p.OnOk += () => {
					var api = new Block( model.userId );
					// The user is removed from the list only when the reply has no error; an error
					// shows its message and leaves the list unchanged.
					api.Request( ( e, friendModel ) => {
						if( e.hasError ) {
							GameUI.Instance.ShowAlertDialog( e.message, () => { } );
						} else {
							RemoveUser( model );
						}
					} );
				};
			} );
		}

		public void OnRequestCancelBlock( UserViewModel model )
		{
			// Ignores further taps while a previous cancel request is pending.
			if( !cancelRequest ) {
				cancelRequest = true;

				var api = new CancelBlock( model.userId );
				api.Request( ( e, friendModel ) => {
					if( e.hasError ) {
						GameUI.Instance.ShowAlertDialog( e.message, () => { } );
						cancelRequest = false;
					} else {
						string text = string.Format( GameString.GetString( Message.Common_msg.CONFIRM_CANCELBLOCK ), model.name );
						GameUI.Instance.ShowAlertDialog( text, () => { } );
						RemoveUser( model );
						cancelRequest = false;
					}
				} );
			}
		}

		protected abstract void UpdateFollow( FriendUserModel model );

		protected abstract void RemoveUser( UserViewModel model );

		public event Action OnIncompatibleVersion;
	}
}

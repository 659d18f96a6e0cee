/*
 * Presents one friend chat message. Most properties read straight from the message model, while
 * follow, block and busy state come from the owning log view model, keyed by the sender id. The
 * follow and block handlers update the log view model at once and send their request without using
 * its result. ToggleFollowView fetches fresh status only when it opens the follow view.
 */
using System;
using President.Grid;
using President.Models;

namespace President.ViewModels
{
	public class FriendMessageViewModel : ViewModel
	{
		FriendMessageModel m_model;
		FriendMessageLogViewModel m_listModel;

		bool m_isBusy;

		public bool followView { get; private set; }

		/// <summary>
		/// Also true while the log view model's blocked state for this id is set.
		/// </summary>
		public bool isBusy { get { return m_isBusy || isBlocked; } }

		public bool isFollowing { get { return m_listModel.GetIsFollowing( id ); } }

		public bool isBlocking { get { return m_listModel.GetIsBlocking( id ); } }

		bool isBlocked { get { return m_listModel.GetIsBlocked( id ); } }

		public bool isSystem {
			get { return m_model.isSystem; }
		}

		public bool self {
			get { return m_model.self; }
		}

		public string name {
			get { return m_model.name; }
		}

		public string message {
			get { return m_model.massage; }
		}

		public bool isMale {
			get { return m_model.isMale; }
		}

		public Visitor visitor {
			get { return m_model.visitor; }
		}

		public bool isRead {
			get { return m_model.isRead; }
			set { m_model.isRead = value; }
		}

		public bool isPlaceholder {
			get { return m_model.isPlaceholder; }
		}

		public int id {
			get { return m_model.id; }
		}

		public string beforeTime {
			get {
				// Whole minutes since the message date, measured in local time. For example, 45
				// gives the minutes text with 45, and 130 gives the hours text with 2 through
				// integer division.
				int m = (int)( DateTime.Now - m_model.date ).TotalMinutes;
				if( m < 60 ) {
					return string.Format( GameString.GetString( Message.Common_msg.CHAT_BEFORE_TIME_MIN ), m );
				} else {
					return string.Format( GameString.GetString( Message.Common_msg.CHAT_BEFORE_TIME_HOUR ), m / 60 );
				}
			}
		}

		public DateTime time {
			get { return m_model.date; }
		}

		public FriendMessageViewModel( FriendMessageLogViewModel listModel, FriendMessageModel model )
		{
			m_listModel = listModel;
			m_model = model;

			// Redraws this row when the model raises OnCompleteLoad.
			m_model.OnCompleteLoad += SetDirty;
		}

		public void OnFollow()
		{
			m_listModel.Follow( id, true );
			UserRelationshipModel.SetFollow( id, true, mode => { } );
			SetDirty();
		}

		public void OnUnfollow()
		{
			m_listModel.Follow( id, false );
			UserRelationshipModel.SetFollow( id, false, mode => { } );
			SetDirty();
		}

		public void OnBlock()
		{
			m_listModel.Block( id, true );
			President.Models.Apis.Block api = new President.Models.Apis.Block( id );
			api.Request( ( m, e ) => { } );
			SetDirty();
		}

		public void OnUnblock()
		{
			m_listModel.Block( id, false );
			President.Models.Apis.CancelBlock api = new President.Models.Apis.CancelBlock( id );
			api.Request( ( m, e ) => { } );
			SetDirty();
		}

		public void ToggleFollowView()
		{
			followView = !followView;
			if( followView ) {
				// Busy only while the status request is in flight. The callback ignores the
				// returned values, clears the flag and redraws; closing the view sends no request.
				m_isBusy = true;
				m_listModel.GetStatus( id, ( follow, block, blocked ) => {
					m_isBusy = false;
					SetDirty();
				} );
			}

			SetDirty();
		}
	}
}

/*
 * Drives one connection attempt for the multiplay manager: it requests connection settings from an
 * API chosen by the manager's usage, opens a MsgStream to a host from those settings, and waits
 * until the socket reports connected and a ConnectionMsg has arrived. Both phases retry through
 * m_retry after a wait, and once retries run out the onConnected callback gets the error and the
 * manager returns to InitialState. On success the stream is handed to NormalState; otherwise
 * leaving closes it.
 */
namespace President.Networking.MultiPlayManagerStates
{
	using President.Models;
	using President.Models.Apis;
	using System;
	using System.Collections;
	using UnityEngine;

	public class ConnectingState : Base
	{
		private MsgStream m_stream;
		private bool m_connected;
		private bool m_succeeded;
		private bool m_reconnection;
		private Action<Error> m_onConnected;
		private bool m_cancel;
		/// <summary>
		/// Shared by both phases; it is replaced once settings arrive so the socket phase counts
		/// its own retries.
		/// </summary>
		private RetryController m_retry = new RetryController(2, 3);

		public void Setup(Action<Error> onConnected, bool reconnection = false)
		{
			m_onConnected = onConnected;
			m_reconnection = reconnection;
		}

		public override void SetCancel()
		{
			m_cancel = true;
		}

		protected override void EnterImpl()
		{
			AcquireConnectionInfo();
		}

		private void AcquireConnectionInfo()
		{
			CreateApi().Request(delegate(Error e, object _o)
			{
				var setting = _o as MsgSettingModel;
				if(e.hasError)
				{
					// リトライ終了してたら
					if(m_retry.failed)
					{
						InvokeAndClearOnConnected( e );
						// 通信失敗状態に遷移する
						Enter<InitialState>();
					}
					else
					{
						UnityUtils.InvokeAfterCoroutine(this, StartCoroutine(m_retry.RetryAndWait()), () =>
							{
								AcquireConnectionInfo();
							});
					}
					return;
				}
				
				manager.setting = setting;
				m_retry = new RetryController(2, 3);
				Connect();
			});
		}

		private void Connect()
		{
			// A retry wait can end after the manager has moved to another state, so a stale retry
			// does nothing here.
			if( ! isActiveState )
				return;

			// Cleared first so the wait predicate short-circuits and never reads m_stream, which
			// is assigned only below.
			m_connected = false;
			StartCoroutine( WaitForConnection() );
			m_stream = new MsgStream();
			m_stream.OnError += HandleError;
			// The retry count picks the host, so each attempt can ask the setting for a different
			// one.
			m_stream.Connect( manager.setting.GetHost( m_retry.count ), manager.setting.token, () =>
			{
				m_connected = true;
			});
		}
		
		IEnumerator WaitForConnection()
		{
			yield return UnityUtils.WaitUntilOrTimeout( this, () => m_connected && m_stream.HasMsgOfType( typeof( ConnectionMsg ) ), 30 );
			
			// エラーハンドラを削除
			m_stream.OnError -= HandleError;
			
			// 接続完了を判定する
			if( m_connected && m_stream.HasMsgOfType( typeof( ConnectionMsg ) ) )
				Success();
			else if( m_retry.failed )
			{
				// リトライ満了
				InvokeAndClearOnConnected( Error.FailedToCreateWebSocketConnection );
				Enter<InitialState>();
			}
			else
			{
				m_stream.Close();
				m_stream = null;
				UnityUtils.InvokeAfterCoroutine(this, StartCoroutine(m_retry.RetryAndWait()), () =>
					{
						Connect();
					});
			}
		}

		private void Success()
		{
			// Marks the stream as handed over, so LeaveImpl neither closes it nor reports an
			// error.
			m_succeeded = true;
			InvokeAndClearOnConnected(Error.None);
			Enter<NormalState>((s) => s.Setup(m_stream, m_reconnection && manager.joined));
		}

		private void InvokeAndClearOnConnected(Error e)
		{
			// One-shot: the field is cleared before invoking, so a callback that changes state and
			// triggers LeaveImpl cannot run it twice; a cancelled attempt reports nothing.
			if(m_onConnected != null && ! m_cancel)
			{
				var onConnected = m_onConnected;
				m_onConnected = null;
				onConnected.Invoke(e);
			}
		}

		private Api CreateApi()
		{
			if( manager.usage == MultiPlayManager.Usage.MULTI )
			{
				return new PrepareMulti( manager.multiAreaId );
			}
			else if( manager.usage == MultiPlayManager.Usage.MATCHMAKE )
			{
				return new PrepareMatchmake();
			}
			else if( manager.usage == MultiPlayManager.Usage.ATTACK )
			{
				return new PrepareAttack( manager.targetUserId );
			}
			else
			{
				return new PrepareSocial( manager.targetUserId, manager.targetUserAreaId );
			}
		}

		private void HandleError(Error error)
		{
			Enter<InitialState>();
		}

		protected override void LeaveImpl()
		{
			StopAllCoroutines();
			if(!m_succeeded)
			{
				if( m_stream != null )
				{
					m_stream.OnError -= HandleError;
					m_stream.Close();
				}

				// ゲーム中の割り込みで通信が切れた場合はエラーダイアログを流す(キャンセルを除く)
				if( m_reconnection && ! m_cancel )
				{
					manager.DetectError( Error.PingTimeOut );
				}
			}

			// Reaches the callback only if nothing was reported yet, such as after a leave through
			// HandleError; after Success or a reported failure this call does nothing.
			InvokeAndClearOnConnected(Error.FailedToCreateWebSocketConnection);
		}
	}
}

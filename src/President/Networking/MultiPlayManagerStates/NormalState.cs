/*
 * Owns the connected MsgStream handed over by ConnectingState, and Setup must run before entering
 * because EnterImpl subscribes to that stream. An error or close on the stream sends the manager
 * back to ConnectingState as a reconnection with an empty callback, and leaving unhooks both
 * handlers before closing the stream.
 */
namespace President.Networking.MultiPlayManagerStates
{
	using UnityEngine;

	public class NormalState : Base
	{
		private bool m_reconnection;
		private MsgStream m_stream;

		public override MsgStream stream
		{
			get
			{
				return m_stream;
			}
		}

		public override bool isWorking
		{
			get
			{
				return true;
			}
		}

		public void Setup(MsgStream stream, bool reconnection)
		{
			m_stream = stream;
			m_reconnection = reconnection;
		}

		protected override void EnterImpl()
		{
			m_stream.OnError += HandleError;
			m_stream.OnClosed += HandleClosed;
		}

		protected override void LeaveImpl()
		{
			m_stream.OnClosed -= HandleClosed;
			m_stream.OnError -= HandleError;
			m_stream.Close();
		}

		private void HandleClosed()
		{
			Enter<ConnectingState>((x) => x.Setup((y) => {}, true));
		}

		private void HandleError(Error error)
		{
			Enter<ConnectingState>((x) => x.Setup((y) => {}, true));
		}
	}
}

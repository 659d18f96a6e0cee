/*
 * Wraps a BestHTTP WebSocket as a polled message queue. Connect opens the socket with a token
 * cookie and a ping thread. The socket callbacks deserialize incoming frames into a queue, and the
 * caller drains that queue with Read on its own schedule. Outgoing messages are serialized,
 * zlib-compressed and encrypted with the player's key. A close or an error queues a marker tuple
 * whose flag is true and whose message is null, so the reader reaches the end of the stream after
 * the messages that were already queued.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using BestHTTP.WebSocket;
using Core;
using President.App;
using President.Models.Defs;

namespace President.Networking
{
	public class MsgStream
	{
		private static Logger logger = new Logger("president.networking.msg_stream");
		public enum State
		{
			INITIALIZED,
			CONNECTING,
			CONNECTED,
			CLOSED,
		}
		
		public event Action<Error> OnError;
		public event Action OnClosed;

		public MsgStream.State state {
			get {
				return m_state;
			}
		}

		private WebSocket m_sock;
		private Action m_onConnected;
		/// <summary>
		/// Each entry pairs a closed flag with a message. The socket handlers enqueue entries and
		/// Read dequeues them.
		/// </summary>
		private Queue<STuple<bool, Msg>> m_messages = new Queue<STuple<bool, Msg>>();
		private MsgStream.State m_state;

		public void Connect (string host, string token, Action onConnected)
		{
			m_state = MsgStream.State.CONNECTING;
			m_onConnected = onConnected;
			m_sock = new WebSocket (new Uri (host));
			m_sock.StartPingThread = true;
			m_sock.PingFrequency = ConstantsDef.Instance.wsPingFrequency;
			// The session token is carried as a cookie on the opening HTTP request, so it has to
			// be set before Open.
			m_sock.InternalRequest.SetHeader ("Cookie", "token=" + token + ";");
			RegisterHandlers (m_sock);
			m_sock.Open ();
		}

		public void Close ()
		{
			m_state = MsgStream.State.CLOSED;
			m_onConnected = null;
			if (m_sock != null) {
				UnregisterHandlers (m_sock);
				m_sock.Close ();
				m_sock = null;
			}
		}

		public bool HasMsgOfType (Type t)
		{
			// Close markers carry a null message and are skipped. Only an exact runtime type match
			// counts; a subclass does not.
			return m_messages.Any (x => x.second != null && x.second.GetType () == t);
		}

		public void Send (Msg msg)
		{
			string key = Main.Instance.playerPrefsModel.key;
			// The receiving side undoes these steps in reverse order: decrypt, uncompress,
			// deserialize.
			byte[] bytes = Serializer.Serialize (msg);
			byte[] compressed = BestHTTP.Decompression.Zlib.ZlibStreamUtil.CompressBuffer (bytes);
			byte[] encrypted = Cipher.EncryptRJ128Byte (key, Cipher.DEFAULT_IV_128, compressed);
			m_sock.Send (encrypted);
		}

		public STuple<bool, Msg> Read ()
		{
			if (m_messages.Count > 0) {
				return m_messages.Dequeue ();
			}
			// An empty queue returns false with a null message, which is the same null a caller
			// checks to stop draining.
			return STuple.Create (false, default(Msg));
		}

		private void RegisterHandlers (WebSocket socket)
		{
			socket.OnOpen += OnOpen;
			socket.OnBinary += OnBinary;
			// Text frames are read only when encryption is off; otherwise only binary frames are
			// handled.
			if (Credentials.Instance.dontEncrypt) {
				socket.OnMessage += OnMessage;
			}
			socket.OnClosed += HandleClosed;
			socket.OnError += HandleError;
		}

		private void UnregisterHandlers (WebSocket socket)
		{
			socket.OnOpen -= OnOpen;
			socket.OnBinary -= OnBinary;
			// Unsubscribed whether or not it was subscribed: a scene's teardown closes the stream after Credentials is gone.
			socket.OnMessage -= OnMessage;
			socket.OnClosed -= HandleClosed;
			socket.OnError -= HandleError;
		}

		private void OnOpen (WebSocket ws)
		{
			m_state = MsgStream.State.CONNECTED;
			m_onConnected.Invoke ();
		}

		private void OnMessage (WebSocket ws, string json)
		{
			try {
				m_messages.Enqueue (STuple.Create (false, Serializer.jsonSerializer.Deserialize<Msg> (json, null)));
			} catch (Exception ex) {
				ExceptionDebugger.DetectUnsupportedException (ex);
				logger.Error ("{0}", ex);					
			}
		}

		private void OnBinary (WebSocket ws, byte[] encryptedMessage)
		{
			try {
				string key = Main.Instance.playerPrefsModel.key;
				byte[] bytes = null;
				// With encryption off the payload is still uncompressed as zlib.
				if (Credentials.Instance.dontEncrypt) {
					bytes = encryptedMessage;
				} else {
					bytes = Cipher.DecryptRJ128Byte (key, Cipher.DEFAULT_IV_128, encryptedMessage);
				}
				byte[] decompressed = BestHTTP.Decompression.Zlib.ZlibStreamUtil.UncompressBuffer (bytes);
				m_messages.Enqueue (STuple.Create (false, Serializer.Deserialize<Msg> (decompressed)));
			} catch (Exception ex) {
				ExceptionDebugger.DetectUnsupportedException (ex);
				logger.Error ("{0}", ex);					
			}
		}

		private void HandleClosed (WebSocket ws, ushort code, string message)
		{
			m_messages.Enqueue (STuple.Create (true, (Msg)null));
			m_state = MsgStream.State.CLOSED;
			OnClosed.SafeInvoke ();
		}

		private void HandleError (WebSocket ws, Exception ex)
		{
			logger.Error ("on error: {0}", ex);
			// An error is handled like a close: the same end marker is queued and the state
			// becomes CLOSED, and then a critical NetworkError is raised.
			m_messages.Enqueue (STuple.Create (true, (Msg)null));
			m_state = MsgStream.State.CLOSED;
			OnError.SafeInvoke (new NetworkError ("ping timeout", ErrorType.CRITICAL));
		}
	}
}

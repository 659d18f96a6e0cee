// Stands in for BestHTTP's WebSocket: the connection is handed on to System.Net.WebSockets.ClientWebSocket, and its events are raised on the main thread through the player loop.
using System;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);

	public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

	public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

	public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);

	public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

	public class WebSocket
	{
		readonly Uri m_uri;
		readonly ClientWebSocket m_socket = new ClientWebSocket();
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		readonly SemaphoreSlim m_sendLock = new SemaphoreSlim(1, 1);

		public OnWebSocketOpenDelegate OnOpen;
		public OnWebSocketMessageDelegate OnMessage;
		public OnWebSocketBinaryDelegate OnBinary;
		public OnWebSocketClosedDelegate OnClosed;
		public OnWebSocketErrorDelegate OnError;

		public WebSocket(Uri uri)
		{
			m_uri = uri;
			InternalRequest = new HTTPRequest();
		}

		/// <summary>
		/// The opening request; its headers go out with the handshake.
		/// </summary>
		public HTTPRequest InternalRequest { get; private set; }

		/// <summary>
		/// Whether pings keep the connection alive, every PingFrequency milliseconds.
		/// </summary>
		public bool StartPingThread { get; set; }

		public int PingFrequency { get; set; } = 1000;

		public void Open()
		{
			foreach (var header in InternalRequest.Headers)
				m_socket.Options.SetRequestHeader(header.Key, header.Value);
			// Unlike BestHTTP, whose ping thread sends ping frames every PingFrequency
			// milliseconds, this stub only sets ClientWebSocket's keep-alive interval, and .NET's
			// keep-alive sends unsolicited pong frames instead.
			if (StartPingThread)
				m_socket.Options.KeepAliveInterval = TimeSpan.FromMilliseconds(PingFrequency);
			// The server stand-in on this machine uses its own certificate.
			if (IPAddress.TryParse(m_uri.Host, out var address) && IPAddress.IsLoopback(address))
				m_socket.Options.RemoteCertificateValidationCallback = (sender, certificate, chain, errors) => true;
			Task.Run(Run);
		}

		public void Send(byte[] buffer)
		{
			SendAsync(new ArraySegment<byte>(buffer), WebSocketMessageType.Binary);
		}

		public void Close()
		{
			if (m_socket.State == WebSocketState.Open)
				m_socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None)
					.ContinueWith(t => m_cancel.Cancel());
			else
				m_cancel.Cancel();
		}

		async void SendAsync(ArraySegment<byte> data, WebSocketMessageType type)
		{
			await m_sendLock.WaitAsync();
			try
			{
				await m_socket.SendAsync(data, type, true, m_cancel.Token);
			}
			catch (Exception ex)
			{
				Raise(() => OnError?.Invoke(this, ex));
			}
			finally
			{
				m_sendLock.Release();
			}
		}

		async Task Run()
		{
			try
			{
				await m_socket.ConnectAsync(m_uri, m_cancel.Token);
				Raise(() => OnOpen?.Invoke(this));
				var buffer = new byte[16 * 1024];
				while (true)
				{
					using (var message = new MemoryStream())
					{
						WebSocketReceiveResult result;
						do
						{
							result = await m_socket.ReceiveAsync(new ArraySegment<byte>(buffer), m_cancel.Token);
							message.Write(buffer, 0, result.Count);
						} while (!result.EndOfMessage);

						if (result.MessageType == WebSocketMessageType.Close)
						{
							ushort code = (ushort)(result.CloseStatus ?? WebSocketCloseStatus.NormalClosure);
							string reason = result.CloseStatusDescription ?? "";
							if (m_socket.State == WebSocketState.CloseReceived)
								await m_socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
							Raise(() => OnClosed?.Invoke(this, code, reason));
							return;
						}
						byte[] data = message.ToArray();
						if (result.MessageType == WebSocketMessageType.Text)
							Raise(() => OnMessage?.Invoke(this, Encoding.UTF8.GetString(data)));
						else
							Raise(() => OnBinary?.Invoke(this, data));
					}
				}
			}
			catch (OperationCanceledException)
			{
				Raise(() => OnClosed?.Invoke(this, (ushort)WebSocketCloseStatus.NormalClosure, "Bye!"));
			}
			catch (Exception ex)
			{
				Raise(() => OnError?.Invoke(this, ex));
			}
		}

		/// <summary>
		/// Events run on the main thread, in the next frame of the player loop.
		/// </summary>
		static void Raise(Action action)
		{
			PlayerLoop.Post(action);
		}
	}
}

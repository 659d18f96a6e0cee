// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): real HTTP through HttpClient, every host name resolved to one address (PlayerNetwork).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// The player's network setting: the address every host name resolves to (the server stand-in), whose own certificate is accepted.
	public static class PlayerNetwork
	{
		public static IPAddress ResolveAllHostsTo = IPAddress.Loopback;

		static HttpClient s_client;
		public static HttpClient Client { get { return LazyInitializer.EnsureInitialized(ref s_client, () => new HttpClient(CreateHandler())); } }

		public static SocketsHttpHandler CreateHandler()
		{
			var handler = new SocketsHttpHandler { UseCookies = false, AllowAutoRedirect = true, AutomaticDecompression = DecompressionMethods.All };
			handler.ConnectCallback = async (context, ct) =>
			{
				var socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
				try
				{
					await socket.ConnectAsync(new IPEndPoint(ResolveAllHostsTo, context.DnsEndPoint.Port), ct);
					return new NetworkStream(socket, true);
				}
				catch
				{
					socket.Dispose();
					throw;
				}
			};
			handler.SslOptions.RemoteCertificateValidationCallback = (sender, certificate, chain, errors) => true;
			return handler;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly string m_url;
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		long m_total, m_received;
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		AssetBundle m_bundle;

		public WWW(string url) : this(url, (byte[])null, (Dictionary<string, string>)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
			: this(url, postData, headers?.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString())) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url;
			Task.Run(() => Send(postData, headers));
		}

		async Task Send(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
					{
						if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (var response = await PlayerNetwork.Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token))
				{
					var heads = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					heads["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (var h in response.Headers.Concat(response.Content.Headers))
						heads[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_headers = heads;
					m_total = response.Content.Headers.ContentLength ?? -1;
					var buffer = new MemoryStream();
					using (var stream = await response.Content.ReadAsStreamAsync(m_cancel.Token))
					{
						var chunk = new byte[81920];
						int n;
						while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, m_cancel.Token)) > 0)
						{
							buffer.Write(chunk, 0, n);
							Interlocked.Add(ref m_received, n);
						}
					}
					m_bytes = buffer.ToArray();
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (OperationCanceledException) when (m_cancel.IsCancellationRequested)
			{
				m_error = "Aborted";
			}
			catch (Exception e)
			{
				m_error = (e.InnerException ?? e).Message;
			}
			m_done = true;
		}

		public override bool keepWaiting { get { return !m_done; } }
		public bool isDone { get { return m_done; } }
		public string url { get { return m_url; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_headers : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); } }
		public float progress
		{
			get
			{
				if (m_done) return 1f;
				long total = m_total;
				return total > 0 ? Math.Min(0.99f, (float)Interlocked.Read(ref m_received) / total) : 0f;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_done || m_error != null) return null;
				return m_bundle ?? (m_bundle = AssetBundle.CreateFromMemoryImmediate(m_bytes));
			}
		}

		// A new texture from the downloaded image each time, as Unity gives.
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				if (m_done && m_error == null) t.LoadImage(m_bytes);
				return t;
			}
		}

		public void Dispose() { if (!m_done) m_cancel.Cancel(); }

		internal static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}

	// Fields sent form-urlencoded.
	public class WWWForm
	{
		readonly List<(string name, string value)> m_fields = new List<(string, string)>();

		public void AddField(string fieldName, string value) { m_fields.Add((fieldName, value ?? "")); }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get { return Encoding.ASCII.GetBytes(string.Join("&", m_fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(f.value)))); }
		}
	}
}

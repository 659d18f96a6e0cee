using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BestHTTP.Decompression.Zlib;
using UnityEngine;
using President.Models;

namespace President.Networking
{
	public class ApiRequester : SingletonBehaviour<ApiRequester>
	{
		[UnityEngine.Range(0, 1f)]
		[SerializeField]
		float m_errorRate = 0;
		int m_context;
		RequestQueue m_queue;
		string m_cityRegion;

		public Action<Error> OnError;
		public event Action<ApiResponse> OnReceiveResponse = (ApiResponse x) => {};

		public ApiRequester ()
		{
			m_queue = new RequestQueue("API");
		}

		static Logger logger = new Logger ("networking.api");

		public string cityRegion {
			get { return m_cityRegion; }
			set { m_cityRegion = value; }
		}

		public bool isWorking { get { return m_queue.isWorking; } }

		public string GetEncryptionKey(Api api)
		{
			if (api.GetType().GetAttribute<UseDefaultKeyAttribute>() != null)
			{
				return Cipher.DEFAULT_NETWORKHASH;
			}
			string key = string.Empty;

			if (string.IsNullOrEmpty(key))
			{
				key = (SingletonBehaviour<President.App.Main>.Instance.playerPrefsModel).key;
			}
			// NOTE: Apply default key when key is not available.
			if (key == null || key.Length == 0)
			{
				return Cipher.DEFAULT_NETWORKHASH;
			}
			return key;
		}

		public string GetDefaultEncryptionKey(Api api)
		{
			return Cipher.DEFAULT_NETWORKHASH;
		}

		public YieldInstruction Request<T>(Api api, Action<Error, T> callback)
		{
			return Request<T> (api, (e, t, w) => {
				callback (e, t);
			});
		}

		public YieldInstruction Request<T>(Api api, Action<Error, T, WWW> callback)
		{
			return StartCoroutine(_RequestWeak<T>(api, callback, m_context));
		}

		IEnumerator _RequestWeak<T>(Api api, Action<Error, T, WWW> callback, int context)
		{
			if(UnityEngine.Random.Range(0f, 1f) < PresidentDebugCommands.networkErrorRate)
			{
				callback(Error.SimulatedError, default(T), null);
			}
			else
			{
				yield return StartCoroutine(_Request<T>(api, callback, context, PresidentDebugCommands.networkDelay * UnityEngine.Random.Range(0.5f,1.5f)));
			}
		}

		void AdjustTime(DateTime time)
		{
			TimeProvider.defaultProvider.SetAuthorizedTime (time);
		}

		void UpdateAssetIndex(List<AssetVersionInfo> versionInfoList)
		{
			Singleton<AssetVersionManager>.Instance.UpdateAssetVersionInfo(versionInfoList); 
		}

		void CreateRequestParams(Api api, Action<byte[]> callback)
		{
			StartCoroutine(_CreateRequestParams(api, callback));
		}

		IEnumerator _CreateRequestParams(Api api, Action<byte[]> callback)
		{
			bool completed = false;
			var form = new WWWForm ();
			byte[] partial = null;

			ThreadPoolWrapper.QueueUserWorkItem (ignore => {
				try {
					partial = Serializer.Serialize (api);
				} catch (Exception e) {
					ExceptionDebugger.DetectUnsupportedException (e);
				} finally {
					completed = true;
				}
			});
			while (completed == false) yield return 0;

			string encrypted = Encrypt(api, partial);

			if (SingletonBehaviour<Credentials>.Instance.dontEncrypt)
			{
				form.AddField("data", Serializer.jsonSerializer.Serialize(api));
				form.AddField("debug", "dontEncrypt");
			}
			else
			{
				form.AddField("data", encrypted);
			}
			#if UNITY_EDITOR
			logger.Trace("Request:", Environment.NewLine, Serializer.jsonSerializer.Serialize(api, true));
			#endif

			ThreadPoolWrapper.QueueUserWorkItem (ignore =>
			{
				byte[] data = null;
				try {
					data = api.HasPostParams () ? form.data : null;
				} catch (Exception e) {
					ExceptionDebugger.DetectUnsupportedException (e);
				} finally {
					callback.Invoke (data);
				}
			});
		}

		IEnumerator _Request<T>(Api api, Action<Error, T, WWW> callback, int context, float delay)
		{
			PrefixedLogger debugger = null;
			if (typeof(DebugApi).IsAssignableFrom (api.GetType ())) {
				debugger = logger.Prefix ("v");
			}

			string url = api.GetURL();
			var headers = new Hashtable();

			headers["Content-Type"] = "application/x-www-form-urlencoded; charset=utf-8";

			if (cityRegion != null) {
				string preffered_city = cityRegion;
				if (url.Contains (".gameserver.example")) {
					preffered_city = Serializer.jsonSerializer.Serialize (new {
						f = "preferredHost",
						v = cityRegion
					});
				}
				headers ["Cookie"] = preffered_city;
			}

			bool parameterCompleted = false;
			byte[] parameter = null;
			yield return StartCoroutine (_CreateRequestParams (api, bytes => {
				parameter = bytes;
				parameterCompleted = true;
			}));

			if (debugger != null && PresidentDebugCommands.recordNetworkDebugger) {
				var parameterString = (parameter == null) ? "null" : parameter.Length < 3000000 ? System.Text.Encoding.UTF8.GetString(parameter) : "<<a long parameter>>";
				debugger.Trace(url.Substring(url.LastIndexOf('?') + 1), parameterString);
			}
			while (parameterCompleted == false) {
				yield return 0;
			}

			yield return null;

			while (api.waitSignal) yield return null;

			WWW www = null;
			yield return m_queue.Request(url, parameter, (e, w) => www = w, delay, context);

			if (context != m_context) {
				yield break;
			}

			Error error = string.IsNullOrEmpty(www.error) ? Error.None : Error.CreateUnknown(www.error);
			if (error != null && error.hasError) 
			{
				if (debugger != null) debugger.Trace ("{0} {1}", error, www.url);
				else logger.Trace ("{0} {1}", error, www.url);
				Core.SafeInvokeExtensions.SafeInvoke (OnError, error);

				callback (error, default(T), null);
			}
			else 
			{
				var responseText = www.text;
				var responseHeader = www.responseHeaders;
				ApiResponse<T> parsedResult = null;
				Exception parseException = null;
				yield return StartCoroutine (TryParseResponse<T> (api, responseText, responseHeader, context, (result, ex) => {
					parsedResult = result;
					parseException = ex;
				}));

				if (context != m_context) {
					yield break;
				}

				ApiResponse apiResponse = parsedResult;
				if (apiResponse != null) {
					AdjustTime(apiResponse.time);
					if (apiResponse.assetVersion != null) UpdateAssetIndex(apiResponse.assetVersion);
					if (apiResponse.currentGold >= 0) {
						Singleton<GameModel>.Instance.state.gold = apiResponse.currentGold;
					}
					if (apiResponse.currentDp >= 0) {
						Singleton<GameModel>.Instance.state.dp = apiResponse.currentDp;
					}
					if (apiResponse.currentVipPoint >= 0) {
						Singleton<GameModel>.Instance.state.vip.point = apiResponse.currentVipPoint;
					}

					OnReceiveResponse (apiResponse);

					List<PresidentAction> actionModelList = apiResponse.actionListModel;
					if (actionModelList != null) {
						var actionExecutor = ActionExecutor.CreateActionExecutor (api, actionModelList);
						actionExecutor.Execute ();
						if (actionExecutor.ShouldLock ()) {
							var m = Singleton<SceneTransitionManager>.Instance.UIBlockState;
							m.StartBlocking ();
							apiResponse.actionListModel.ForEach(a => a._debugIsActionExecutionRequestedInInterLevel = true);
							yield return new WaitForSeconds(0.5f);
							yield return new WaitUntil (() => {
								var blocking = LocalNotificationManager.Instance.showingAlert || (SingletonBehaviour<PresidentDialogManager>.Instance.currentDialogModel != null);
								return blocking == false;
							});
							apiResponse.actionListModel.ForEach(a => a._debugIsActionExecutionRequestedInInterLevel = false);
							m.StopBlocking ();
						}
					}
				}

				if (parseException != null) {
					if (debugger != null) debugger.Trace("{0}", parseException);
					callback(Error.CreateFailedToDeserialize(parseException), default(T), www);
				} else {
					if (PresidentDebugCommands.recordNetworkDebugger) {
						if (debugger != null) debugger.Trace(Serializer.jsonSerializer.Serialize(apiResponse, true));
					}
					callback(parsedResult.error, parsedResult.response, www);
				}
			}
		}

		void ValidateSignature(byte[] uncompressed, Dictionary<string, string> responseHeader)
		{
			if (!responseHeader.ContainsKey ("X-SIGNATURE")) {
				throw new Exception ("X-signature does not exist in response header.");
			}
			var signature = responseHeader["X-SIGNATURE"];
			if (Cipher.verify (uncompressed, signature) == false) {
				throw new Exception ("failed to verify signature.");
			}
		}

		string Encrypt(Api api,	byte[] bytes)
		{
			var key = GetEncryptionKey(api);
			var result = Cipher.EncryptRJ128ByteToString(key, Cipher.DEFAULT_IV_128, bytes);
			return result;
		}

		byte[] DecryptAndUncompress(Api api, string text, string key)
		{
			return GzUncompressByte(Cipher.DecryptRJ128Byte(key, Cipher.DEFAULT_IV_128, text));
		}

		IEnumerator TryParseResponse<T>(
			Api api,
			string text,
			Dictionary<string, string> responseHeader,
			int context,
			Action<ApiResponse<T>, Exception> callback)
		{
			var completed = false;
			ApiResponse<T> result = null;
			byte[] uncompressed = null;
			var skipParsing = false;
			Exception exception = null;
			string primaryKey = GetEncryptionKey(api);
			string fallbackKey = GetDefaultEncryptionKey(api);

			ThreadPoolWrapper.QueueUserWorkItem (state => {
				try {
					if (skipParsing) {
						result = Serializer.jsonSerializer.Deserialize<ApiResponse<T>> (text);
						uncompressed = null;
						return;
					}
					Exception fallback = null;
					string[] dataKeys = new string[] { primaryKey, fallbackKey, null };

					foreach (var key in dataKeys) {
						if (key == null) {
							throw fallback ?? new InvalidOperationException ("invaild reponse");
						}
						try {
							uncompressed = DecryptAndUncompress (api, text, key);
							ValidateSignature (uncompressed, responseHeader);
							result = Serializer.Deserialize<ApiResponse<T>> (uncompressed);
							break;
						} catch (Exception each) {
							ExceptionDebugger.DetectUnsupportedException (each);
							if (fallback == null) {
								fallback = each;
							}
						}
					}
				} catch (Exception e) {
					ExceptionDebugger.DetectUnsupportedException (e);
					result = null;
					exception = e;
				} finally {
					completed = true;
				}
			});
			while (completed == false)
				yield return 0;

			yield return null;

			if (result != null) {

				if (typeof(BaseAction).IsAssignableFrom (api.GetType ()) == false) {
					if (result.actionListModel != null) {
						var actionNames = result.actionListModel.Select (a => a.GetType().Name);
						UnityEngine.Debug.LogWarningFormat ("{0} no longer inherits BaseAction yet has actions [{1}]", api.GetType(), string.Join (", ", actionNames.ToArray ()));
					}
				}

				callback (result, exception);
			} else {
				callback (null, exception);
			}
		}

		public static byte[] GzUncompressByte(byte[] gzEncrypted)
		{
			return ZlibStreamUtil.UncompressBuffer(gzEncrypted);
		}
	}
}

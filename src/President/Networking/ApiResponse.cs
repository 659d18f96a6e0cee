/*
 * Models the envelope of every server reply: fields shared by all calls sit on the abstract base,
 * each bound to a wire key through SerializableFieldAttribute, and the generic subclass adds the
 * call-specific payload. ApiRequester deserializes an ApiResponse<T>, syncs time, asset index and
 * currencies from the base, runs any actions, then hands error and response to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Models;

namespace President.Networking
{
	public abstract class ApiResponse
	{
		[SerializableFieldAttribute("error")]
		[OptionalAttribute]
		protected Error m_error = Error.None;
		[SerializableFieldAttribute("time")]
		protected System.DateTime m_time;
		[SerializableFieldAttribute("version")]
		protected XorInt m_version;
		[OptionalAttribute]
		[SerializableFieldAttribute("assetVersion")]
		protected List<AssetVersionInfo> m_assetVersion;

		[OptionalAttribute]
		[SerializableFieldAttribute("currentGold")]
		protected XorInt m_currentGold = -1;
		[OptionalAttribute]
		[SerializableFieldAttribute("dp")]
		protected XorInt m_currentDp = -1;
		[SerializableFieldAttribute("vipPoint")]
		[OptionalAttribute]
		protected XorInt m_currentVipPoint = -1;
		
		protected ApiResponse() { }

		public Error error { get { return m_error; } }
		
		[OptionalAttribute]
		[SerializableFieldAttribute("actions")]
		public List<PresidentAction> actions;
		public List<PresidentAction> actionListModel { get { return actions; } }
		public System.DateTime time { get { return m_time; } }
		public int version { get { return m_version; } }
		public List<AssetVersionInfo> assetVersion { get { return m_assetVersion; } }
		public int currentGold { get { return m_currentGold; } }
		public int currentDp { get { return m_currentDp; } }
		public int currentVipPoint { get { return m_currentVipPoint; } }
	}
	public class ApiResponse<T> : ApiResponse
	{
		[SerializableField("response")]
		[OptionalAttribute]
		protected T m_response;
		
		public ApiResponse()
		{
		}

		public ApiResponse(
			T response, 
			Error error,
			System.DateTime time,
			int version,
			List<AssetVersionInfo> assetVersion)
		{
			m_response = response;
			m_error = error;
			m_time = time;
			m_version = version;
			m_assetVersion = assetVersion;
		}

		public T response { get { return m_response; } }
	}
}

using UnityEngine;

namespace President.Models
{
	/// <summary>釣りAPI　開始モデル</summary>
	public class FishingResponseModel
	{
		/// <summary>釣りモデル基底</summary>
		[SerializableField("fishing")]
		protected FishingModel m_fishing = null;

		/// <summary>釣りモデル</summary>
		public FishingModel fishing { get { return m_fishing; } }
	}
}

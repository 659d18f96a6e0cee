/*
 * Serialized ad entry pairing a gacha ID, stored as XorInt, with a translated banner file name;
 * both are read through conversions to int and string.
 */
using UnityEngine;

namespace President.Models
{
	public class GachaAdModel
	{
		[SerializableField( "gachaId", "ガチャID" )]
		protected XorInt m_gachaId = null;

		/// <summary>
		/// このガチャ集合idが所属するガチャのID
		/// </summary>
		public int gachaId { get { return m_gachaId;} }

		[SerializableField( "adFileName", "バナー用画像" )]
		protected TranslateModel m_adFileName = null;

		public string adFileName { get { return m_adFileName; } }
	}
}

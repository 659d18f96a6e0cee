/*
 * Serialized entry for one gacha item: its gacha and building IDs, count per set, rarity, rate and
 * max rate. Integer fields are stored as XorInt and handed out as int by implicit conversion, and
 * building resolves the building ID to its BuildingDef.
 */
using President.Models.Defs;

namespace President.Models
{
	public class GachaItemModel
	{
		[SerializableField( "gachaId", "ガチャID" )]
		protected XorInt m_gachaId = null;

		/// <summary>
		/// このガチャ集合idが所属するガチャのID
		/// </summary>
		public int gachaId { get { return m_gachaId;} }

		[SerializableField( "buildingId", "建物ID" )]
		protected XorInt m_buildingId = null;

		/// <summary>
		/// 建物ID
		/// </summary>
		public int buildingId { get { return m_buildingId;} }

		public BuildingDef building
		{
			// Looks the definition up on every read instead of caching it.
			get { return Def< BuildingDef >.Get( m_buildingId ); }
		}

		[SerializableField( "count", "１セット数" )]
		protected XorInt m_count = null;

		/// <summary>
		/// 1set当たりの数：ガチャのmany： count×[Many]とかの計算になる
		/// </summary>
		public int count { get { return m_count; } }

		[SerializableField( "rarityType", "レアリティ" )]
		protected XorInt m_rarityType = null;

		public int rarityType { get { return m_rarityType; } }

		[SerializableField( "rate", "確率（あるいは、ボールの数" )]
		protected XorInt m_rate = null;

		/// <summary>
		/// The only settable member, so callers can overwrite the rate after deserialization; the
		/// assigned int is stored back into m_rate as an XorInt.
		/// </summary>
		public int rate { get { return m_rate; } set { m_rate = value; } }

		[SerializableField( "maxRate", "max確率（あるいは、ボールの数" )]
		protected XorInt m_maxRate = null;

		public int maxRate { get { return m_maxRate; } }

		[SerializableField( "featuredOrder", "右側表示に使用する順番" )]
		[TemporaryOptional]
		protected XorInt m_featuredOrder = null;

		public int featuredOrder
		{
			get { return m_featuredOrder; }
		}
	}
}

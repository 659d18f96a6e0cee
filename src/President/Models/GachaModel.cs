/*
 * Serialized definition of one gacha: ID, display category group, translated name, description and
 * images, gold cost, draw count, active period, item sets and drum ads. Item contents are reached
 * through gachaSets, and gachaItems flattens the items of every set into one sequence. Equality
 * looks only at the ID, the gold cost and the ordered list of set IDs, so two models that differ
 * in text, images or dates still count as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public class GachaModel : IEquatable< GachaModel >
	{
		[SerializableField( "id", "ガチャのID" )]
		protected XorInt m_id = null;

		/// <summary>
		/// ガチャのID
		/// </summary>
		public int id { get { return m_id; } set { m_id = value; } }


		[SerializableField( "storeCategoryGroupId", "表示カテゴリ" )]
		[TemporaryOptional]
		protected XorInt m_categoryGroupId = 13;

		public int categoryGroupId
		{
			get { return m_categoryGroupId; }
		}

		[SerializableField( "name", "名前" )]
		protected TranslateModel m_gachaName = null;

		public string gachaName
		{
			get { return m_gachaName; }
		}

		[SerializableField( "description", "説明" )]
		protected TranslateModel m_description = null;

		public string description
		{
			get { return m_description; }
		}

		[SerializableField( "needGold", "ガチャに必要なゴールド" )]
		protected XorInt m_needGold = null;

		public int needGold { get { return m_needGold; } }

		[SerializableField( "num", "ガチャで得られる建物数：ｎ連ガチャ" )]
		protected XorInt m_num = null;

		public int num { get { return m_num; } }

		[SerializableField( "execButtonImg", "バナー用画像" )]
		protected TranslateModel m_buttonImg = null;

		public string buttonImg { get { return m_buttonImg; } }

		[SerializableField( "bannerImg", "バナー用画像" )]
		protected TranslateModel m_bannerImg = null;

		public string bannerImg { get { return m_bannerImg; } }

		[SerializableField( "startDateTime", "開始日時" )]
		protected DateTime m_startDateTime;

		public DateTime startDateTime { get { return m_startDateTime; } }

		[SerializableField( "endDateTime", "終了日時" )]
		protected DateTime m_endDateTime;

		public DateTime endDateTime { get { return m_endDateTime; } }

		[TemporaryOptional]
		[Obsolete]
		[SerializableField ( "gachaItems", "中身" )]
		protected List< GachaItemModel > m_gachaItems = null;

		public IEnumerable< GachaItemModel > gachaItems
		{
			get
			{
				// Flattens the items of every set in gachaSets order, with a null items list
				// adding nothing: sets holding 3, null and 2 items give 5. The obsolete
				// m_gachaItems field is not read, and gachaSets must be non-null when this is
				// enumerated.
				return gachaSets.SelectMany( set => set.items ?? Enumerable.Empty< GachaItemModel >() );
			}
		}

		public bool wasReset = false;

		[TemporaryOptional]
		[SerializableField ( "gachaItemSets", "ガチャセット" )]
		protected List< GachaItemSetModel > m_gachaSets = null;

		public List< GachaItemSetModel > gachaSets
		{
			get { return m_gachaSets; }
		}
		
		[SerializableField( "gachaAds", "ドラムに貼り付ける画像" )]
		protected List<GachaAdModel> m_gachaAds = null;

		public List< GachaAdModel > gachaAds
		{
			get { return m_gachaAds; }
		}

		public bool Equals( GachaModel other )
		{
			// Checks the scalar fields and the set counts first, so the index-based lookup below
			// never reads past the end of other's list.
			if (id != other.id ||
				needGold != other.needGold ||
				gachaSets.Count != other.gachaSets.Count)
			{
				return false;
			}

			// Pairs sets by position, so set IDs [1, 2] and [2, 1] are not equal even though they
			// hold the same IDs.
			return !gachaSets.Where( ( t, i ) => t.id != other.gachaSets[i].id ).Any();
		}
	}
}

/*
 * Serialized description of one item set inside a gacha: the set ID, translated name, file name
 * and description, its GachaItemModel entries, and start and end times. The translated fields are
 * stored as TranslateModel and converted to string when read.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
	public class GachaItemSetModel
	{
		[SerializableField( "name" )]
		protected TranslateModel m_name;

		/// <summary>
		/// 名前
		/// </summary>
		public string name
		{
			get { return m_name; }
		}

		[SerializableField( "id" )]
		/// <summary>
		/// ガチャID
		/// </summary>
		protected int m_id;

		/// <summary>
		/// ガチャID
		/// </summary>
		public int id
		{
			get { return m_id; }
		}

		[SerializableField( "fileName" )]
		/// <summary>
		/// ファイル名
		/// </summary>
		protected TranslateModel m_fileName;

		/// <summary>
		/// ファイル名"
		/// </summary>
		public string filename
		{
			get { return m_fileName; }
		}

		[SerializableField( "description" )]
		/// <summary>
		/// 説明文
		/// </summary>
		protected TranslateModel m_description;

		/// <summary>
		/// 説明文
		/// </summary>
		public string description
		{
			get { return m_description; }
		}

		/// <summary>
		/// Can be null; GachaModel.gachaItems treats a null list here as empty when it flattens
		/// every set.
		/// </summary>
		[SerializableField( "items" )]
		/// <summary>
		/// ガチャに含まれているアイテムリストModel
		/// </summary>
		protected List< GachaItemModel > m_items;
		public List< GachaItemModel > items
		{
			get { return m_items; }
		}

		/// <summary>
		/// Read from the serialized keys startAt and endAt, while the properties are named
		/// startDateTime and endDateTime.
		/// </summary>
		[SerializableField( "startAt", "開始日時" )]
		protected DateTime m_startDateTime ;

		public DateTime startDateTime
		{
			get { return m_startDateTime; }
		}

		[SerializableField( "endAt", "終了日時" )]
		protected DateTime m_endDateTime;

		public DateTime endDateTime
		{
			get { return m_endDateTime; }
		}
	}
}

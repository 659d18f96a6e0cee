/*
 * Result of a gacha draw: the GachaItemModel entries received, read from the buildingGachaItem
 * key, whether a present is included, and an optional GachaListModel for the next draw's costs.
 */
using System.Collections.Generic;

namespace President.Models
{
	public class GachaDrawModel
	{
		[SerializableField( "buildingGachaItem" )]
		protected List< GachaItemModel > m_items;

		/// <summary>
		/// ガチャで取得した建物
		/// </summary>
		public List< GachaItemModel > items
		{
			get { return m_items; }
		}

		[SerializableField( "isPresent" )]
		protected bool m_isPresent;

		/// <summary>
		/// プレゼントがあるかどうか
		/// </summary>
		public bool isPresent
		{
			get { return m_isPresent; }
		}
		
		[Optional]
		[SerializableField( "list", "次のガチャを回すのに必要なダイヤ数を見るためのリストModel" )]
		protected GachaListModel m_list;

		public GachaListModel List
		{
			get { return m_list; }
		}
	}
}

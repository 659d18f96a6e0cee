using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
	/// <summary>
	/// The kind of a store menu (category group): which panel it opens and when it is shown.
	/// </summary>
	public enum CategoryType
	{
		NORMAL,
		STORE,
		EVENT,
		GACHA,
		GACHAEVENT,
		MYTEAM,
		THEME,
		SWEET,
		BABY,
		BABY_A,
		BABY_B,
		BABY_C,
		TRAINING,
	}

	/// <summary>
	/// ストアカテゴリグループマスタ: a menu of the store, with its icon and titles; store categories
	/// belong to one group.
	/// </summary>
	public class StoreCategoryGroupDef : Def<StoreCategoryGroupDef>
	{
		[SerializableField("title", "タイトル")]
		private TranslateModel m_title;

		[SerializableField("title2", "サブタイトル"), Optional]
		private TranslateModel m_title2;

		[SerializableField("icon", "アイコン画像")]
		private string m_icon;

		[SerializableField("type", "種類"), Optional]
		private CategoryType m_type = CategoryType.NORMAL;

		public SpriteRepresentation title { get { return SpriteRepresentation.UI(m_title); } }

		/// <summary>
		/// Null when the menu has no subtitle.
		/// </summary>
		public SpriteRepresentation title2 { get { return string.IsNullOrEmpty(m_title2) ? null : SpriteRepresentation.UI(m_title2); } }

		public SpriteRepresentation icon { get { return SpriteRepresentation.UI(m_icon); } }

		public CategoryType type { get { return m_type; } }

		/// <summary>
		/// A category's stores in the order the store lists them: by the level that opens each,
		/// stores opened at the same level kept in master order.
		/// </summary>
		public static IEnumerable<IStoreDef> TerminateOrder(IEnumerable<IStoreDef> stores)
		{
			return stores.OrderBy(store => store.requiredLevel.value);
		}
	}
}

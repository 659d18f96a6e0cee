using System.Collections.Generic;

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

		public string title { get { return m_title; } }

		public string title2 { get { return m_title2; } }

		public SpriteRepresentation icon { get { return SpriteRepresentation.UI(m_icon); } }

		public CategoryType type { get { return m_type; } }
	}
}

namespace President.Models.Defs
{
	/// <summary>
	/// ストアカテゴリマスタ: the category a store item is listed under, within its group (menu).
	/// </summary>
	public class StoreCategoryDef : Def<StoreCategoryDef>
	{
		[SerializableField("groupId", "カテゴリグループ")]
		private Def<StoreCategoryGroupDef>.Ref m_group;

		public StoreCategoryGroupDef group { get { return m_group.Value; } }
	}
}

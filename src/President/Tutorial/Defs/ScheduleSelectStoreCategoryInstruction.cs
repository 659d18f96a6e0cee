/*
 * Queues a store category group to be opened the next time the shop opens, by passing the
 * configured value to GameUI.Instance.ScheduleStoreCategory.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Models.Apis;
using President.Grid;
using President.Tweening;
using President.Views;

namespace President.Tutorial.Defs
{
	#region インストラクションズ
	/// <summary>
	///	UI/Store/Shopを開いたときに指定したカテゴリを開く
	/// </summary>
	[Describe("UI/Store/Shopを開いたときに指定したカテゴリを開く")]
	[SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_CATEGORY)]
	public class ScheduleSelectStoreCategoryInstruction : TutorialInstruction
	{
		/// <summary>
		/// Category group forwarded to the scheduler; serialized under "category".
		/// </summary>
		[SerializableField("category")] Def<StoreCategoryGroupDef>.Ref m_category;

		public override void Execute(TutorialController controller)
		{
			GameUI.Instance.ScheduleStoreCategory(m_category.Value);
		}
	}
	#endregion
}

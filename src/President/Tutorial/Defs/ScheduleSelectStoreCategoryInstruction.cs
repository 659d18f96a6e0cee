using UnityEngine;
using UniRx;
using Farm;
using Farm.Model;
using Farm.Drawing;
using President.Models;
using President.Models.Defs;
using President.Models.Apis;
using Timer = Farm.Timer;
using President.Sound;
using President.Prizes;
using President.Grid;
using President.Views.Parts;
using President.Tweening;
using President.Views;
using ModestTree;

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
		[SerializableField("category")] Def<StoreCategoryGroupDef>.Ref m_category;

		public override void Execute(TutorialController controller)
		{
			// Only records the category for the next shop opening. ChangeStoreCategoryInstruction
			// switches a store that is already open.
			GameUI.Instance.ScheduleStoreCategory(m_category.Value);
		}
	}
	#endregion
}

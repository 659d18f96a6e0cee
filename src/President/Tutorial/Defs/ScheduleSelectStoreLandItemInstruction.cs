/*
 * Queues the shop to open on a land item. Execute takes the current user's StoreLandDef entries
 * and schedules the first one with GameUI.Instance.ScheduleShowItem.
 */
using UnityEngine;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Models.Apis;
using President.Grid;
using President.Tweening;
using President.Views;

namespace President.Tutorial.Defs
{
	#region インストラクションズ

	[Describe("UI/Store/Shopを開いたときに指定したLandを開く")]
	[SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_LAND_ITEM)]
	public class ScheduleSelectStoreLandItemInstruction : TutorialInstruction
		{
			public override void Execute(TutorialController controller)
			{
            var user = facade.currentUser;
            // Enumerable.First throws InvalidOperationException if the user has no StoreLandDef
            // entries.
            GameUI.Instance.ScheduleShowItem(StoreLandDef.GetAll(user).First());
            }
        }
	#endregion
}

using UnityEngine;
using System.Linq;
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

	[Describe("UI/Store/Shopを開いたときに指定したLandを開く")]
	[SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_LAND_ITEM)]
	public class ScheduleSelectStoreLandItemInstruction : TutorialInstruction
		{
			public override void Execute(TutorialController controller)
			{
            var user = facade.currentUser;
            // Schedules the first land entry for the current user. First throws when GetAll
            // returns no entries.
            GameUI.Instance.ScheduleShowItem(StoreLandDef.GetAll(user).First());
            }
        }
	#endregion
}

/*
 * Queues a gacha entry to be shown the next time the shop opens, by passing the configured id to
 * GameUI.Instance.ScheduleShowGacha.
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
	/// Shop ガチャ表示
	/// </summary>
    [Describe("UI/Store/Shopを開いたときに指定したガチャを開く")]

	[SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_GACHA_ITEM)]
	public class ScheduleSelectStoreGachaItemInstruction : TutorialInstruction
		{
			/// <summary>
			/// Gacha id as an int, serialized under "gachaId"; it is passed on unchanged.
			/// </summary>
			[SerializableField("gachaId")] private int m_gachaId;

			public override void Execute(TutorialController controller)
			{
				GameUI.Instance.ScheduleShowGacha(m_gachaId);
            }
        }
	#endregion
}

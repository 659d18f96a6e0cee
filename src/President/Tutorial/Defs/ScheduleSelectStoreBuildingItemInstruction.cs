/*
 * Queues a building to be shown the next time the shop opens. Execute hands the configured
 * BuildingDef to GameUI.Instance.ScheduleShowBuilding and does nothing else.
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
	/// Shop内の建物を選択状態にする
	/// </summary>
    [Describe("UI/Store/Shopを開いたときに指定したBuildingを開く")]

	[SubClass(TutorialInstructionType.SCHEDULE_SELECT_STORE_BUILDING_ITEM)]
	public class ScheduleSelectStoreBuildingItemInstruction : TutorialInstruction
		{
			/// <summary>
			/// Building to select in the shop; serialized under "building".
			/// </summary>
			[SerializableField("building")] Def<BuildingDef>.Ref m_building;

			public override void Execute(TutorialController controller)
			{
				GameUI.Instance.ScheduleShowBuilding(m_building.Value);
            }
        }
	#endregion
}

/*
 * Tutorial step that removes the "default" filter at the tutorial permission level from the GUI
 * event queue. StopLevelUpInstructions sets that same filter, with the same level and key, so the
 * two steps work as a pair.
 */
using System.Security.Cryptography;
using President.Models.Defs;
using Grd = President.Grid;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// レベルアップ処理を実行可能にする
    /// </summary>
    [SubClass(TutorialInstructionType.OPEN_LEVEL_UP)]
    [DescribeAttribute("UI/GUIEventQueueをアンロック")]
    public class OpenLevelUpInstructions : TutorialInstruction
    {
        public OpenLevelUpInstructions() { }

        public override void Execute(TutorialController controller)
        {
            Core.FilterExtensions.RemoveFilter(SingletonBehaviour<GUIEventQueue>.Instance, TutorialInstruction.permissionLevel, "default");
        }
    }
}

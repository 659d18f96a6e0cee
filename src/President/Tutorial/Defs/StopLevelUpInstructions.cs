/*
 * Tutorial step that sets the "default" filter at the tutorial permission level on the GUI event
 * queue. OpenLevelUpInstructions removes that same filter, using the same level and key.
 */
using System.Security.Cryptography;
using President.Models.Defs;
using Grd = President.Grid;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// レベルアップ処理をとめる
    /// </summary>
    [SubClass(TutorialInstructionType.STOP_LEVEL_UP)]
    [DescribeAttribute("UI/GUIEventQueueをロック")]
    public class StopLevelUpInstructions : TutorialInstruction
    {
        public StopLevelUpInstructions() { }
        
        public override void Execute(TutorialController controller)
        {
            Core.FilterExtensions.SetFilter(SingletonBehaviour<GUIEventQueue>.Instance, TutorialInstruction.permissionLevel, "default");
        }
    }
}

/*
 * Ends the current tutorial once the session holds a surprise object. Execute checks
 * Session.current.surpriseObject and, only when it is non-null, calls ClearTutorial on the
 * TutorialController singleton rather than on the controller argument.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.CHECK_GOLDMINE_AND_FINISH_INSTRUCTION)]
    [Describe("サプライズ/金脈が発生していたらインストラクションを終了させる")]
    public class CheckGoldMineInstrucion : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            var value = Session.current.surpriseObject;

            if(value!=null)
                SingletonBehaviour<TutorialController>.Instance.ClearTutorial();
        }
    }
}

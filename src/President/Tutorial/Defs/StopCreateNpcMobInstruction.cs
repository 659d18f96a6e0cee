/*
 * Registers a tutorial instruction under STOP_CREATE_NPC_MOB whose Execute body contains no
 * statements, so running it changes no state.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.STOP_CREATE_NPC_MOB)]
    [Describe("サプライズ/金脈のNPCモブ発生フラグをFALSEにする")]
    public class StopCreateNpcMobInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
        }
    }
}

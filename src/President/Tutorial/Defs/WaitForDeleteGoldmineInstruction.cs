/*
 * Waits, polling once a frame, until Session.current.surpriseObject is null again. If none exists
 * when Wait starts, it finishes at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.WAIT_FOR_DELETE_GOLDMINE)]
    [Describe("サプライズ/金脈がなくなるまで待機")]
    public class WaitForDeleteGoldmineInstruction : WaitableInstruction
    {
        public override IEnumerator Wait()
        {
            while (Session.current.surpriseObject != null)
            {
                yield return 0;
            }

        }
    }
}

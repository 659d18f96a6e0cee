/*
 * Waits, one frame at a time, until Session.current.surpriseObject becomes non-null. If a surprise
 * object already exists when Wait starts, it finishes without yielding.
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
    /// <summary>
    /// 金脈が発生するまで待機する
    /// </summary>
    [SubClass(TutorialInstructionType.WAIT_FOR_CREATE_GOLDMINE)]
    [Describe("サプライズ/金脈が発生するまで待機")]
    public class WaitForCreateGoldmineInstruction : WaitableInstruction
    {
        public override IEnumerator Wait()
        {
            while (Session.current.surpriseObject == null)
            {
                yield return 0;
            }
                
        }
    }
}

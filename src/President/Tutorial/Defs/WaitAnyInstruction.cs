/*
 * Waits until any one of several nested instructions finishes waiting. Wait builds each child's
 * Wait enumerator once. Each frame it advances every child by a single step, in list order, and
 * ends as soon as one reports completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.WAIT_ANY_INSTRUCTIONS)]
    [Describe("待機/複数の中のいずれか")]
    public class WaitAnyInstruction : WaitableInstruction
    {
        [SerializableField("instructions")]
        List<TutorialInstruction> m_instructions;

        public override IEnumerator Wait()
        {
            var waitables = m_instructions.Cast<TutorialInstruction>().Select(x => x.Wait()).ToArray();
            while (true)
            {
                // Whatever a child yields is discarded, so each child gets exactly one MoveNext
                // per frame. With an empty list no child can finish, and this loop yields every
                // frame without ending.
                foreach (var waiter in waitables)
                {
                    if (!waiter.MoveNext())
                    {
                        yield break;//いずれかが終了したら終了
                    }
                }
                yield return 0;
            }
        }
    }
}

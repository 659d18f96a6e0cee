/*
 * Waits until the player buys a matching building from the shop. Each frame, Wait reads the grid
 * facade's current state. It finishes once that state is a BuildingBuyEffect whose store item
 * building the matcher accepts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;
using Core;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.WAIT_FOR_BUY_BUILDING)]
    [Describe("待機/ショップから購入されるのを待つ")]
    public class WaitForBuyBuildingInstruction : WaitableInstruction
    {
        //建物の絞り込み条件
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;

        public override IEnumerator Wait()
        {
            State<GridFacade> state;
            // The assignment inside the condition refreshes state every frame, and the && keeps
            // the cast from running unless the state is a BuildingBuyEffect.
            while (!((state = StateMachineExtensions.GetCurrentState(facade)) is BuildingBuyEffect
                && m_matcher.Match(((state as BuildingBuyEffect).storeItem.building))))
            {
                yield return 0;
            }
        }
    }
}

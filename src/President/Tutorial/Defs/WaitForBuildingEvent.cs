/*
 * Waits until one building's model raises a given event a set number of times. Wait takes the
 * first of the current user's buildings that the matcher accepts. It subscribes a handler that
 * counts events of the configured type, yields each frame until the count reaches m_count, then
 * unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.WAIT_FOR_BUILDING_EVENT)]
    [Describe("待機/建物イベントが起こるのを待つ")]
    public class WaitForBuildingEvent : WaitableInstruction
    {
        [SerializableField("matcher")] 
        BuildingMatcher m_matcher;
        [SerializableField("event")] 
        BuildingModel.EventType m_event;
        [Optional]
        [SerializableField("count")]
        int m_count = 1;
        

        public override IEnumerator Wait()
        {
            var done = false;
            // The handler checks the count only after a matching event, so even with count set to
            // 0 one event is needed. With count 3, the third matching event ends the wait.
            var count = 0; //指定数だけイベントを待つ
            System.Action<BuildingModel.Event> onEvent = delegate(BuildingModel.Event evt) { 
                if (evt.type == m_event) {
                    count++;
                    if (count >= m_count) {
                        done = true;
                    }
                }
            };

            var model = m_matcher.First(facade.currentUser.buildings);
            model.OnEvent += onEvent;
            while (!done)
            {
                yield return 0;
            }
            model.OnEvent -= onEvent;
        }
    }
}

/*
 * Waits for an event from the current user's building collection as a whole. The handler counts
 * events of the configured type whose model passes the matcher. Wait yields each frame until that
 * count reaches m_count, then removes the handler.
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
    [SubClass(TutorialInstructionType.WAIT_FOR_BUILDINGS_EVENT)]
    [Describe("待機/建物リストイベントが起こるのを待つ")]
    public class WaitForBuildingsEvent : WaitableInstruction
    {
        /// <summary>
        /// Optional; when unset, every building's event of the configured type counts.
        /// </summary>
        [Optional]
        [SerializableField("matcher")] 
        BuildingMatcher m_matcher;
        [SerializableField("event")] 
        Buildings.EventType m_event;
        [Optional]
        [SerializableField("count")]
        int m_count = 1;

        public override IEnumerator Wait()
        {
            var done = false;
            var count = 0; //指定数だけイベントを待つ

            System.Action<Buildings.Event> onEvent = evt => {
                if (evt.type == m_event) {
                    // A null matcher accepts every model. Otherwise only matching buildings count:
                    // with count 2, two events from matching buildings are needed and events from
                    // other buildings are ignored.
                    bool matches = m_matcher == null || m_matcher.Match(evt.model);
                    if (matches) {
                        count++;
                        if (count >= m_count) {
                            done = true;
                        }
                    }
                }
            };

            facade.currentUser.buildings.OnEvent += onEvent;
            while (!done)
            {
                yield return 0;
            }
            facade.currentUser.buildings.OnEvent -= onEvent;
        }
    }
}

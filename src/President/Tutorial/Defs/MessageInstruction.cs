/*
 * Tutorial step that shows one line of dialogue through the controller's Say, using presenter,
 * side, slot and lip-sync options from serialized fields. Unless allowInput is set, grid and game
 * UI input are locked in Execute and unlocked when the step ends. With dontWait, Wait unlocks at
 * once and returns an empty iterator. Otherwise Wait waits for touches and unlocks only after the
 * controller stops reporting a skip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Views;
using President.ViewModels;

namespace President.Tutorial.Defs
{
    [DescribeAttribute("UI/メッセージ表示")]
    [SubClass(TutorialInstructionType.MESSAGE)]
    public class MessageInstruction : TutorialInstruction
    {
        [SerializableField("presenter", "発言者")]
        MessagePresenter m_presenter;
        [SerializableField("msg", "メッセージキー")]
        LangEntry.Ref m_message;
        [SerializableField("dontWait", "タップを待たない")]
        [Optional]
        bool m_dontWait;
        [Optional]
        [SerializableField("allowInput", "ゲーム操作可能")]
        bool m_allowInput;
        [Optional]
        [SerializableField("speak", "口パクさせる")]
        bool m_isSpeak = true;
        [SerializableField("weight", "口パクの強さ")]
        [Optional]
        float m_weight = 0.8f;
        [Optional]
        [SerializableField("isRight", "右側に表示")]
        bool m_isRight;
        [Optional]
        [SerializableField("slot")]
        int m_slot;
        /// <summary>
        /// Set in Execute and read by Wait and UnlockAfter, so Wait must not run before Execute.
        /// </summary>
        TutorialController m_controller;

        public MessageInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            LockInput(controller);
            controller.Say(m_presenter, m_message.id, m_dontWait, m_isRight, m_slot, m_isSpeak, m_weight);
            m_controller = controller;
        }

        public override IEnumerator Wait()
        {
            if (!m_dontWait)
                return UnlockAfter();
            else
            {
                UnlockInput(m_controller);
                return DontWait();
            }
        }

        void LockInput(TutorialController controller)
        {
            // When allowInput is set, neither LockInput nor UnlockInput does anything, which keeps
            // the lock and unlock calls paired.
            if (m_allowInput)
                return;
            controller.LockGridInput();
            controller.LockGameUI();
        }

        void UnlockInput(TutorialController controller)
        {
            if (m_allowInput)
                return;
            // Releases in the reverse order of LockInput.
            controller.UnlockGameUI();
            controller.UnlockGridInput();
        }

        IEnumerator UnlockAfter()
        {
            IEnumerator wait = new WaitForTouchInstruction().Wait();
            while (true)
            {
                // Steps the touch wait by hand and passes on each value it yields, so the caller
                // sees it as one nested wait.
                while (wait.MoveNext())
                {
                    yield return wait.Current;
                }
                // After a touch, SaySkip decides what comes next: false ends the loop. True waits
                // for one more touch; the loop top then finds that iterator already spent and asks
                // SaySkip again, so each true costs exactly one extra touch.
                if (!m_controller.SaySkip())
                {
                    break;
                }
                wait = new WaitForTouchInstruction().Wait();
                while (wait.MoveNext())
                {
                    yield return wait.Current;
                }
            }
            UnlockInput(m_controller);
        }

        IEnumerator DontWait()
        {
            yield break;
        }
    }
}

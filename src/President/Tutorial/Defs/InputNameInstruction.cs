/*
 * Tutorial step that asks the player for a name and keeps asking until the server accepts it.
 * Execute starts a coroutine on the controller, and Wait yields that same coroutine, so the
 * tutorial does not move on until the loop ends. Each pass shows a name panel, waits for OK, hides
 * the panel, sends an AssignName request and then waits for its callback. The chosen name is
 * written to the session's own user only after a successful request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Views;
using President.ViewModels;
using President.Models;
using President.Models.Defs;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.INPUT_NAME)]
    [DescribeAttribute("UI/名前入力")]
    public class InputNameInstruction : TutorialInstruction
    {
        public class InputNameViewModel : ViewModel
        {
            public string name { get; private set; }
            public CommandWithArg OnInput;
            public Command OnOk;

            public InputNameViewModel()
            {
                // Keeps the latest value sent by the panel; a non-string argument sets name to
                // null through the as cast.
                this.OnInput += (name) =>
                {
                    this.name = name as string;
                };
            }
        }

        YieldInstruction m_process;

        public InputNameInstruction()
        {
        }
        
        public override void Execute(TutorialController controller)
        {
            // Execute must run before Wait, because Wait yields the handle stored here.
            m_process = controller.StartCoroutine(Process());
        }

        public override IEnumerator Wait()
        {
            yield return m_process;
        }

        private IEnumerator Process()
        {
            string nextName = null;
            while (true)
            {
                bool ok = false;

                // A new view model and a reset flag are made on each pass, so OK from an earlier
                // panel cannot end a later wait.
                var vm = new InputNameViewModel();
                var panel = SingletonBehaviour<PanelManager>.Instance.Show<PanelInputName>("InputNamePanel", vm);

                ok = false;
                vm.OnOk += () => ok = true;

                while (!ok)
                {
                    yield return 0;
                }
                panel.Hide();

                var executed = false;
                var done = false;
                nextName = vm.name;

                new AssignName(vm.name).Request((e, r) => {

                    if (!e.hasError)
                    {
                        // 成功
                        executed = true;
                        done = true;
                    }
                    else
                    {
                        // On error an alert is shown, and done is set only when the alert is
                        // dismissed. Because executed stays false, the loop then shows the panel
                        // again.
                        GameUI.Instance.ShowAlertDialog("error", () =>
                        {
                            done = true;
                        });
                    }
                });

                while (!done)
                {
                    yield return 0;
                }

                // executed.
                if (executed)
                {
                    break;
                }
            }
            facade.session.self.name = nextName;
        }
    }
}

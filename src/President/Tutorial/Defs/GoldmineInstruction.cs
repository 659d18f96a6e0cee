/*
 * Asks the server to create a surprise through the CreateSurprise API. When the request calls
 * back, the returned SurpriseModel is stored in the session with SetSurprize. Execute returns
 * right after sending the request, so the model is stored later.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.CREATE_GOLDMINE)]
    [Describe("サプライズ/金脈を発生させる")]
    public class GoldmineInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            var api = new CreateSurprise(1);

            api.Request(delegate (Error e ,SurpriseModel model) {
                Session.current.SetSurprize(model);
            });
        }
    }
}

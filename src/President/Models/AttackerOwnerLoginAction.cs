/*
 * On an owner-login notification, switches the Main state machine into AtackOwnerLoginState. The
 * action carries no data and always returns true.
 */
using UnityEngine;
using President.App;
using President.App.MainStates;
using Core;

namespace President.Models
{
    // アタック側のログイン通知
    [NotSequencial, PresidentAction(ActionType.Attacker_ownerLogin, "オーナーがログインしたらサーバーからpublishされる")]
    public class AttackerOwnerLoginAction : PresidentAction
    {

        public AttackerOwnerLoginAction() { }

        public override bool ExecuteImpl(UserModel user)
        {
            SingletonBehaviour<Main>.Instance.State().Enter<AtackOwnerLoginState>();
            return true;
        }
    }
}

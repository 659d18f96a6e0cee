/*
 * Joins a numbered multiplayer room. Setup stores the room number. Entering waits for the loading
 * image, plays a sound and fades out onto the transport image. It then asks the server to join
 * that room with the login user model, with OnLogin as the callback. An error reloads the "main"
 * scene, and success moves Main to StartingState set up for a multiplayer login.
 */
using President.Models;
using President.Networking;
using President.Views;
using System.Collections;
using UnityEngine;

namespace President.App.MainStates
{
    public class MultiLoginState : LoginState
    {
        private int m_room;

        public MultiLoginState()
        {
        }

        public void Setup(int room, Panel panel)
        {
            this.m_room = room;
        }

        protected override void EnterImpl()
        {
            // Pending actions are discarded and the city's calculators stopped before joining the
            // room, so none are sent into the new session.
            ActionSender.Instance.DiscardAll();
            // The calculators are cleared before the coroutine starts, so nothing keeps running
            // during the join.
            Session.current.ClearCalculators();
            StartCoroutine (Process ());
        }

        private IEnumerator Process ()
        {
            // loading画面を待つ
            yield return WaitLoadingImage ();
            Singleton<SoundManager>.Instance.PlaySE ("121_e_move_airplain");

            // Login
            yield return SingletonBehaviour<Fade>.Instance.OutOnPlane (true, GenerateLoadingContext (), transportationImage);
            // ログイン
            HttpManager.I.JoinMultiArea (OnLogin, m_room, manager.loginUserModel);
        }
        protected override void OnCompleteError(bool flag, Error error)
        {
            Application.LoadLevel ("main");
        }
        
        protected override void Forward()
        {
            Core.StateMachineExtensions.State<Main>(manager).Enter<StartingState>(s => s.Setup(StartingState.LoginType.Multi, false, true));
        }
    }
}

/*
 * Logs in to watch a replay. Setup stores the area id, and Process plays the plane fade and
 * requests the replay with OnLogin as the callback. Success enters StartingState as a replay
 * login, and an error fades back in to InGameState.
 */
using System.Collections;

using UnityEngine;

using President.Models.Apis;
using Core;


namespace President
{
	namespace App
	{
		namespace MainStates
		{
			public class ReplayLoginState : LoginState
			{
				private int m_multiAreaId;

				public ReplayLoginState() {}

				public void Setup(int multiAreaId)
				{
					// Must be called before entering, since Process sends this id.
					m_multiAreaId = multiAreaId;
				}

				protected override void EnterImpl ()
				{
					StartCoroutine(Process());
				}

				private IEnumerator Process ()
				{
					yield return WaitLoadingImage();

					Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain");

					Fade.Instance.OutOnPlane(true,this.GenerateLoadingContext(), this.transportationImage);

					yield return new ShowReplay(m_multiAreaId).Request(OnLogin);
				}

				protected override void Forward ()
				{
					manager.State<Main>().Enter<StartingState> (s => {
						s.Setup(StartingState.LoginType.Replay, false, true);	
					});
				}

				override protected void OnCompleteError (bool flag, Error error)
				{
					Fade.Instance.In();
					this.Enter<InGameState>();
				}
			}
		}
	}
}

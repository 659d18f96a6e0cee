/*
 * Logs into a bet multi area chosen before entry. Setup stores the area id, and EnterImpl starts a
 * coroutine that waits for the loading image. It then plays the airplane sound, fades out, and
 * sends a ShowBetMulti request with OnLogin as its completion. The Forward override enters
 * StartingState as a BetMulti login, while an error fades back in and returns to InGameState.
 */
using UnityEngine;
using System.Collections;

using Core;
using President.Models;
using President.Models.Apis;

using President.ViewModels;
using President.Views;
using President.Networking;
using President.Grid;
using President.Models.Defs;

namespace President.App.MainStates
{
	public class BetMultiLoginState : LoginState
	{
		private int m_multiAreaId;

		public BetMultiLoginState()
		{
		}
		
		public void Setup(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
		
		protected override void EnterImpl()
		{
			StartCoroutine(Process());
		}

		IEnumerator Process()
		{
			yield return WaitLoadingImage();

			SoundManager.Instance.PlaySE("121_e_move_airplain", -1f, 0f, false);
			Fade.Instance.OutOnPlane(true, GenerateLoadingContext(), transportationImage);
			yield return new ShowBetMulti(m_multiAreaId).Request(OnLogin);
		}

		protected override void Forward()
		{
			StateMachineExtensions.State<Main>(manager).Enter<StartingState>(s =>
				s.Setup(StartingState.LoginType.BetMulti, false, true)
			);
		}

		protected override void OnCompleteError(bool flag, Error error)
		{
			Fade.Instance.In();
			this.Enter<InGameState>();
		}
	}
}

/*
 * Logs in again from inside a session. Pending actions are dropped, the plane fade plays, and the
 * HttpManager login runs with OnLogin as the callback. A failed request is retried with the stored
 * Api, and Forward goes to StartingState as a single-player login.
 */
using System;
using System.Collections;

using UnityEngine;

using President.Models;
using President.Models.Apis;
using President.Networking;


namespace President
{
	namespace App
	{
		namespace MainStates
		{
			public class ReLoginState : LoginState
			{
				private Api previousApi;

				public ReLoginState() {
				}

				protected override SpriteRepresentation transportationImage
				{
					get {
						// Rival-city sessions show the airplane sprite, and others keep the base
						// image.
						return !Session.current.isRivalCity ? base.transportationImage : SpriteRepresentation.Common("AirPlane002");
					}
				}

				public void Setup(Panel panel)
				{
	
				}

				protected override void EnterImpl ()
				{
					// Drops queued actions before the new login starts.
					InjectableSingletonBehaviour<ActionSender, IActionSender>.Instance.DiscardAll();
					
					StartCoroutine(Process());
						
				}

				override protected void OnLogin (Error error, LoginModel model)
				{
					if (!error.hasError) {
						var playerPrefsModel = SingletonBehaviour<Main>.Instance.playerPrefsModel;
						// On success the request region is taken from player prefs before the base
						// class handles the login.
						SingletonBehaviour<ApiRequester>.Instance.cityRegion = playerPrefsModel.region;
					}

					base.OnLogin (error, model);
				}

				private IEnumerator Process ()
				{			
					yield return WaitLoadingImage();

					Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain");

					// フェード(エリアテキストを移動中になしで表示)
					Fade.Instance.OutOnPlane(false,this.GenerateLoadingContext(), this.transportationImage);
						
					// The returned Api is kept so OnCompleteError can start the request again with
					// it.
					previousApi = Singleton<HttpManager>.I.HttpManagerStart(this.OnLogin, this.previousApi, false);
				}

				override protected void OnCompleteError(bool flag, Error error){
					Singleton<HttpManager>.I.HttpManagerStart(this.OnLogin, this.previousApi, false);
				}

				protected override void Forward ()
				{
					this.Enter<StartingState> (s => {
						s.Setup(StartingState.LoginType.Single, false, true);	
					});
				}
			}
		}
	}
}

/*
 * Takes the player to another user's city. When the loading image is ready, it plays the airplane
 * sound, fades out on the plane transition, and requests an official, rival or friend city,
 * depending on the flags passed to Setup. On success, Forward enters StartingState with the
 * visitor list. On error, OnCompleteError discards the visitors and returns to InGameState.
 */
using Core;
using President.Models;
using President.Models.Apis;
using President.Networking;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
namespace President.App.MainStates
{
	public class ShowLoginState : LoginState
	{
		private IUserRelationshipModel m_model;

		private TemporaryVisitorList m_visitors;

		private bool m_isOfficial;

		private bool m_isRival;

		protected override SpriteRepresentation transportationImage
		{
			get
			{
				// Rival visits use a fixed airplane sprite; all other visits keep the base image.
				return (!this.m_isRival) ? base.transportationImage : SpriteRepresentation.Common("AirPlane002");
			}
		}

		public void Setup(IUserRelationshipModel model, TemporaryVisitorList visitors, bool isOfficial, bool isRival)
		{
			this.m_model = model;
			this.m_visitors = visitors;
			this.m_isOfficial = isOfficial;
			this.m_isRival = isRival;
		}

		protected override void EnterImpl()
		{
			base.StartCoroutine(this.Process());
		}

		private IEnumerator Process()
		{
			yield return this.WaitLoadingImage();
			Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain", -1f, 0f, false);
			SingletonBehaviour<Fade>.Instance.OutOnPlane(true, this.GenerateLoadingContext(), this.transportationImage);
			// The official flag wins over the rival flag; when neither is set, the friend request
			// also sends the model's area id.
			if (this.m_isOfficial)
			{
				Singleton<HttpManager>.I.ShowOfficialUser(new Action<Error, OfficialCityLoginModel>(this.OnLogin), this.m_model.id);
			}
			else if (this.m_isRival)
			{
				Singleton<HttpManager>.I.ShowRivalUser(new Action<Error, RivalCityLoginModel>(this.OnLogin), this.m_model.id);
			}
			else
			{
				Singleton<HttpManager>.I.ShowUser(new Action<Error, FriendLoginModel>(this.OnLogin), this.m_model.id, this.m_model.areaId);
			}
		}

		protected override void Forward()
		{
			// As MultiLoginState: the own city's pending actions are discarded and its calculators stopped, so none
			// goes out into the visited or attacked city.
			ActionSender.Instance.DiscardAll();
			Session.current.ClearCalculators();
			// Rival visits log in as RivalCity, and all others as ShowUser.
			StartingState.LoginType loginType = (!this.m_isRival) ? StartingState.LoginType.ShowUser : StartingState.LoginType.RivalCity;
			this.manager.State<Main>().Enter<StartingState>(delegate(StartingState s)
			{
				s.Setup(loginType, this.m_visitors, true);
			});
		}

		protected override void OnCompleteError(bool flag, Error error)
		{
			// Discards the visitors, clears the fade and leaves friend social mode before going
			// back to the player's own game.
			this.m_visitors.Discard();
			SingletonBehaviour<Fade>.Instance.In();
			Session.current.DisconnectFriendSocialMode();
			this.Enter<InGameState>();
		}
	}
}

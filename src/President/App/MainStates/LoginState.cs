using System.Collections;
using UnityEngine;
using President.Models;

namespace President.App.MainStates
{
	/// <summary>
	/// Base of the states that log in to a city (own, friend, rival, multi, bet, replay). A
	/// subclass sends its login request with OnLogin as the callback; a good reply is handed to
	/// Main and Forward moves on, an error shows the alert and then OnCompleteError.
	/// </summary>
	public abstract class LoginState : Base
	{
		private AssetHolder m_loadingImage;

		/// <summary>
		/// The picture flown across the loading screen: the login area's own vehicle.
		/// </summary>
		protected virtual SpriteRepresentation transportationImage
		{
			get
			{
				var area = manager.loginAreaModel;
				return area != null ? area.def.transportationImage : SpriteRepresentation.Common("AirPlane001");
			}
		}

		/// <summary>
		/// Loads transportationImage so the fade can show it; the picture is held until the state
		/// is left.
		/// </summary>
		protected YieldInstruction WaitLoadingImage()
		{
			return StartCoroutine(_WaitLoadingImage());
		}

		IEnumerator _WaitLoadingImage()
		{
			var image = transportationImage;
			if (image == null) yield break;

			AssetHolder holder = null;
			image.Load(x => holder = x);
			while (holder == null) yield return null;

			if (m_loadingImage != null) m_loadingImage.RequestRelease("default");
			m_loadingImage = holder;
		}

		protected virtual void OnLogin(Error error, LoginModel model)
		{
			if (!isActiveState) return;

			if (error != null && error.hasError)
			{
				ProcessError(error, e => OnCompleteError(e.hasCriticalError, e));
				return;
			}

			manager.AcquireLoginModel(model);
			Forward();
		}

		/// <summary>
		/// Called after the player closed the alert of a failed login; critical tells whether the
		/// error was a critical one.
		/// </summary>
		protected abstract void OnCompleteError(bool critical, Error error);

		protected abstract void Forward();

		protected override void LeaveImpl()
		{
			if (m_loadingImage != null)
			{
				m_loadingImage.RequestRelease("default");
				m_loadingImage = null;
			}
			base.LeaveImpl();
		}
	}
}

/*
 * The private OnStart, OnInvite and OnSettings handlers forward to the assigned Request delegates,
 * and ShowUIButtons toggles the title's button group.
 */
using UnityEngine;

namespace President.Title
{
	public class TitleController : SingletonBehaviour<TitleController>
	{
		public System.Action RequestStart;
		public System.Action RequestInvite;
		public System.Action RequestSettings;

		[SerializeField]
		GameObject UIButtons;

		public void ShowUIButtons(bool show)
		{
			UIButtons.SetActive(show);
		}

		void OnStart()
		{
			RequestStart ();
		}

		void OnInvite()
		{
			RequestInvite ();
		}

		void OnSettings()
		{
			RequestSettings ();
		}
	}
}

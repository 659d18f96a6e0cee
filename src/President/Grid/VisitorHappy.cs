/*
 * Greeting state: movement is blocked and the wave animation plays. The animator is polled each
 * frame, and the visitor switches to idle once it reaches waveHandEnd.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// VisitorHappyState.
	/// </summary>
	public class VisitorHappy : VisitorState
	{
		/// <summary>
		/// Enter this instance.
		/// </summary>
		protected override void EnterImpl ()
		{
			manager.isMovable = false;
			manager.animator.Play("waveHand");

			base.EnterImpl ();
		}

		private void Update ()
		{
			var state = manager.animator.GetCurrentAnimatorStateInfo(0);
			if(state.IsName("waveHandEnd"))
			{
				manager.stateManager.Enter<VisitorIdle>();
			}
		}
	}
}

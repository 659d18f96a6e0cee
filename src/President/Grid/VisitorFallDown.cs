/*
 * Knocked-down state: movement is blocked and the tumble animation plays. Each frame, the seconds
 * since entering are fed to the animator's DownTime parameter, and the visitor returns to idle
 * once the animator reaches its idle state.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// VisitorFallDownState.
	/// </summary>
	public class VisitorFallDown : VisitorState
	{
		private float downTimer = 0f;

		/// <summary>
		/// Enter this instance.
		/// </summary>
		protected override void EnterImpl ()
		{
			manager.isMovable = false;
			manager.animator.Play("tumble");

			downTimer = 0f;

			base.EnterImpl ();
		}

		private void Update ()
		{
			var state = manager.animator.GetCurrentAnimatorStateInfo(0);
			downTimer += Time.deltaTime;
			manager.animator.SetFloat("DownTime", downTimer);
			if(state.IsName("idle") == true)
			{
				manager.stateManager.Enter<VisitorIdle>();
			}
		}
	}
}

/*
 * Idle state: allows movement, plays search and counts the time spent here. An NPC visitor is
 * destroyed through the friend social manager after five seconds.
 */
using UnityEngine;
using President.Models;
using President.Networking;

namespace President.Grid
{
	/// <summary>
	/// VisitorIdleState.
	/// </summary>
	public class VisitorIdle : VisitorState
	{
		private float m_livingTimer = 0f;

		protected override void EnterImpl ()
		{
			manager.isMovable = true;
			manager.animator.Play("search");

			base.EnterImpl ();
		}

		private void Update ()
		{
			m_livingTimer += Time.deltaTime;
            if (manager.model != null &&
                manager.model.isNpc &&
                m_livingTimer >= 5)
			{		
				SingletonBehaviour<FriendSocialManager>.Instance.DestroyVisitor(manager.model);
			}
		}
	}
}

/*
 * Hit state after landing on a coin surprise. For a gold mine, the visitor takes a slot, moves
 * there and rotates its model over two seconds by an angle computed from its own position and the
 * mine's centre. It then plays hit with movement blocked. Each frame, an NPC visitor whose
 * surprise has gone switches to the leaving state.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// VisitorHitState.
	/// </summary>
	public class VisitorHit : VisitorState
	{
		/// <summary>
		/// Enter this instance.
		/// </summary>
		protected override void EnterImpl ()
		{
			if(Session.current.surpriseObject != null && Session.current.surpriseObject is SurpriseGoldMine)
			{
				var gold = Session.current.surpriseObject as SurpriseGoldMine;
				Vector3 pos;
				gold.SetSlot(manager, out pos);
				transform.position = pos;
				var centerPos = gold.GetCenterPosition();
				var center = new Vector2(centerPos.x, centerPos.y);
				var worldPosition = transform.position;
				var visitorPos = new Vector2(worldPosition.x, transform.position.y);
				float angle = Vector2.Angle(visitorPos, center);
				var hash = iTween.Hash("y", angle,  "time", 2f);
				iTween.RotateTo(manager.modelObject, hash);
			}
			manager.isMovable = false;
			manager.animator.Play("hit");

			base.EnterImpl ();
		}

		private void Update ()
		{
            if (manager.model.isNpc &&
                Session.current.surpriseObject == null &&
                !(Core.StateMachineExtensions.GetCurrentState<Visitor>(manager) is VisitorNpcLeave))
            {
				manager.stateManager.Enter<VisitorNpcLeave>();
			}
		}
	}
}

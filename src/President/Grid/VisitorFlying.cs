/*
 * Arrival by balloon: the visitor hangs above a landing point and sinks onto it, and taps speed
 * the descent up. Execute chooses the point, either a coin surprise or a random road, then waits
 * the model's delay and places the visitor DEFAULT_Y units above it. It lowers the visitor at
 * m_speed units per second and, on landing, enters VisitorHit for a surprise or VisitorIdle
 * otherwise. OnTap is subscribed only after a balloon exists. LeaveImpl unsubscribes it, stops the
 * coroutine and snaps the visitor onto the target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Grid
{
	public partial class VisitorFlying : VisitorState
	{
		/// <summary>
		/// Descent speed in units per second; at 60 fps, 40 moves about 0.67 units per frame, so
		/// the 300-unit drop takes about 7.5 s with no taps.
		/// </summary>
		private const float INITIAL_SPEED = 40f;

		private float m_speed = INITIAL_SPEED;
		private const float DEFAULT_Y = 300;	//最初の登場位置のY

		private Vector3 m_targetPos;
		private int m_releaseBalloonCount = 0;

		protected override void EnterImpl()
		{
			manager.animator.Play("fly");

			StartCoroutine("Execute");

			base.EnterImpl();

			manager.isMovable = false;
		}

		protected override void LeaveImpl ()
		{
			manager.OnTap -= OnTap;

			StopCoroutine("Execute");

			if(manager.balloon != null)
			{
				manager.balloon.ReleaseAll();
			}

			// Snaps to the landing point even if the state is left mid-descent.
			manager.transform.position = m_targetPos;
			manager.animator.Play("land");

        	base.LeaveImpl();

			manager.isMovable = true;
		}

		private void OnTap()
		{
			// Caps taps at five balloons; after five the speed is 40 × 1.2^5 ≈ 99.5 units per
			// second.
			if(m_releaseBalloonCount < 5)
			{
				m_releaseBalloonCount++;
				manager.balloon.Release();
				m_speed *= 1.2f;
				if(m_releaseBalloonCount == 2)
				{
					manager.animator.Play("struggling");
				}
			}
		}

		private IEnumerator Execute()
		{
			while(manager.balloon == null)	yield return null;

			manager.OnTap += OnTap;

			// The model stays hidden while the target is found and the delay runs.
			manager.modelObject.SetActive(false);

			bool isSurprise = Session.current.surpriseObject != null &&
			                  Session.current.surprise.type == SurpriseModel.Type.COIN;

			if (isSurprise)
			{
				m_targetPos = GetTargetSurprisePosition();
			}
			else
			{
				yield return StartCoroutine(GetTargetRoadPosition(
					pos => { m_targetPos = pos; }));
			}

			yield return new WaitForSeconds(manager.model.delay);

			manager.modelObject.SetActive(true);

			manager.SetActiveNameText(true);
			var tra = manager.transform;	
			tra.position = m_targetPos + Vector3.up * DEFAULT_Y;

			float deltaUp = m_speed * Time.deltaTime;

			// Stops once the remaining gap is no larger than one frame's step; the visitor may end
			// up to one step above the target.
			while (deltaUp < Mathf.Abs (tra.position.y - m_targetPos.y)) {
				tra.position -= Vector3.up * deltaUp;
				yield return null;
				deltaUp = m_speed * Time.deltaTime;
			}

			manager.balloon.ReleaseAll();

			if (isSurprise) {
				manager.stateManager.Enter<VisitorHit>();
			} else {
				// The current building becomes the target building, replacing the road set by
				// GetTargetRoadPosition.
				manager.currentBuildingModel = manager.targetBuildingModel;
				manager.stateManager.Enter<VisitorIdle>();
			}
		}

		/// <summary>
		/// Lands on a random road or bridge of the visited city, waiting a frame at a time until
		/// the city has one; that road becomes the visitor's current building.
		/// </summary>
		private IEnumerator GetTargetRoadPosition(Action<Vector3> onFound)
		{
			while (true)
			{
				var roads = Session.current.self.buildings.Where(x => x.isRoad || x.isBridge).ToArray();
				if (roads.Length > 0)
				{
					var road = roads[UnityEngine.Random.Range(0, roads.Length)];
					manager.currentBuildingModel = road;
					onFound(CreateRandomMovement.GetRoadPath(road).GetPosition());
					yield break;
				}
				yield return null;
			}
		}

		private Vector3 GetTargetSurprisePosition()
		{
			var model = Session.current.surpriseObject;
			// A gold mine gives each visitor its own slot position; any other surprise lands on
			// its transform position.
			if (model is SurpriseGoldMine)
			{
				var gold = model as SurpriseGoldMine;
				var visitor = GetComponent<Visitor>();
				Vector3 pos;
				gold.SetSlot(visitor, out pos);
				return pos;
			}

			return Session.current.surpriseObject.transform.position;
		}
	}
}

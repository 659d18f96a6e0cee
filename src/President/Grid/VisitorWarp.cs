/*
 * Warp state: picks the first road or bridge next to the target building's area and makes it the
 * target. Warping then squashes the model toward (0.1, 2, 0.1) over 0.4 s, moves it to that road's
 * position, and restores the original scale over another 0.4 s. It then allows movement and enters
 * idle. With no adjacent road or bridge, it enters idle at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using IBuildingModel = President.Models.IBuildingModel;

namespace President.Grid
{
	/// <summary>
	/// VisitorWarpState.
	/// </summary>
	public class VisitorWarp : VisitorState
	{
		private Vector3 m_targetPos;

		/// <summary>
		/// Enter this instance.
		/// </summary>
		protected override void EnterImpl ()
		{
			manager.isMovable = false;

			//目的地付近の道までワープ
			//目的地を設定
			var list = Core.BuildingGeometryExtensions.GetArea (manager.targetBuildingModel)
				.GetNeighboringPositions ()
				.Select (x => Session.current.self.buildings.GetAt (x))
				.Where (x => x != null && (x.isRoad || x.isBridge));

			if (list.Count() > 0)
			{
				manager.targetBuildingModel = list.First (); 

				var path = CreateRandomMovement.GetRoadPath (manager.targetBuildingModel);
				m_targetPos = path.GetPosition ();	//ワープ先

				StartCoroutine (Warping());
			} 
			else
			{
				manager.stateManager.Enter<VisitorIdle>();
			}
		}

		private IEnumerator Warping ()
		{
			var scale = manager.modelObject.transform.localScale;
			var target = new Vector3 (0.1f, 2f, 0.1f);
			//前の大きさ - 今の大きさ / 時間　で時間で指定した速さで近づくようにする
			float timer = 0.0f;
			float time = 0.4f;

			while (timer < time)
			{
				timer += Time.deltaTime;
				manager.modelObject.transform.localScale = 
					Vector3.Lerp (scale, target, timer / time);
				yield return null;
			}

			manager.transform.position = m_targetPos;
			// The current building is updated at the moment of the jump, while the model is
			// thinnest.
			manager.currentBuildingModel = manager.targetBuildingModel;

			timer = 0.0f;

			while (timer < time)
			{
				timer += Time.deltaTime;
				manager.modelObject.transform.localScale = 
					Vector3.Lerp (target, scale, timer / time);
				yield return null;
			}

			manager.isMovable = true;
			manager.stateManager.Enter<VisitorIdle>();
		}
	}
}

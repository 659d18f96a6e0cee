/*
 * Walking state. On entry it warps when there is no current building and idles when already at the
 * target. Otherwise it builds a path between the two buildings. With no path, it warps if the
 * target touches a connected road and idles otherwise. Update advances along the path via Move and
 * enters idle when Move returns false.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Visitor walk.
	/// </summary>
	public class VisitorWalk : VisitorState
	{
		private const float RunSpeed = 68f;

		private PathMovement m_movement;

		protected override void EnterImpl ()
		{
			if (manager.currentBuildingModel == null)
			{
				manager.stateManager.Enter<VisitorWarp>();
				return;
			}

			if(manager.currentBuildingModel.buildingId == manager.targetBuildingModel.buildingId)
			{
				manager.stateManager.Enter<VisitorIdle>();
				return;
			}

			m_movement = CreateRandomMovement.WaytoTargetBuilding(
				manager.currentBuildingModel, manager.targetBuildingModel,
				(manager.transform).position, Core.GridLayerExtensions.ToVector (GridLayer.BUILDING));

			if (m_movement == null)
			{
				if (SingletonBehaviour<GridFacade>.Instance.isConnectedRoad(manager.targetBuildingModel))
				{
					manager.stateManager.Enter<VisitorWarp>();
				}
				else
				{
					manager.stateManager.Enter<VisitorIdle>();
				}
				return;
			}

			manager.animator.Play("walk");

			base.EnterImpl ();

		}

		protected virtual void Update ()
		{
			if (!Move())
			{
				manager.stateManager.Enter<VisitorIdle>();
			}
		}

		protected bool Move ()
		{
			if (m_movement == null || m_movement.isFinished)
			{
				return false;
			}

			Vector3 position;
			float angle;
			// At 60 fps this advances about 68 / 60 ≈ 1.13 units per frame.
			m_movement.MovePosition(Time.deltaTime * RunSpeed, true, out position, out angle);

			transform.position = position;
			var modelObj = manager.modelObject;
			var tran = modelObj.transform;
			// The rotation is rebuilt from identity each frame: a fixed -30° tilt, then a yaw of
			// the path angle plus 45°.
			tran.localRotation = Quaternion.identity;
			tran.Rotate(-30f, 0f, 0f);
			//最初に向いている方向が違うので補正
			tran.Rotate(0f, 45f + angle, 0f);

			//今いるいるところをチェック
			var grid = ((RoadWalkPath)m_movement.GetCurrentPath()).GetGrid();
			var now = Session.current.buildings.GetAt(new Vector2(grid.x, grid.y));
			// Walking ends if the current path cell has no building.
			if (now == null)
			{
				return false;
			}

			manager.currentBuildingModel = now;	
			return true;
		}
	}
}

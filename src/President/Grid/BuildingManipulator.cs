using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// Base of the modes that hold a building over the grid before it is put down (moving, buying,
	/// taking out of storage): a temporary model (m_model) with its building and ground, coloured
	/// by whether it can be placed, and the construct buttons calling the "__On..." handlers.
	/// </summary>
	public abstract class BuildingManipulator : GridManipulator
	{
		protected TemporaryBuildingModel m_model;
		protected Building m_temporaryBuilding;
		protected FieldRange m_temporaryGround;

		private bool m_updateRequested;

		protected override void EnterImpl()
		{
			base.EnterImpl();
			LockEvent();
		}

		protected override void LeaveImpl()
		{
			UnlockEvent();
			gridInput.moveTarget = null;
			base.LeaveImpl();
		}

		/// <summary>
		/// Holds the model events back while the building is held.
		/// </summary>
		public virtual void LockEvent()
		{
		}

		public virtual void UnlockEvent()
		{
		}

		/// <summary>
		/// Makes the temporary model of the parameter with its building and ground.
		/// </summary>
		protected void Initialize(BuildingParameterDef param)
		{
			m_model = new TemporaryBuildingModel(param);
			m_model.pos = ClampPosition(GridFacade.WorldToGrid(gridCamera.centerPos));
			m_temporaryBuilding = facade.CreateBuilding(m_model, BuildingConfig.Mover);
			m_temporaryGround = facade.CreateBuildingGround(m_model, null);
			// A touch on the held building drags it (GridInput's move target).
			gridInput.moveTarget = m_temporaryBuilding;
		}

		/// <summary>
		/// The model that the held building stands for, if it stands in the city already.
		/// </summary>
		protected virtual IBuildingModel sourceModel
		{
			get { return null; }
		}

		protected virtual CheckPlacableResult isPlacable
		{
			get
			{
				return facade.IsPlacable(BuildingGeometryExtensions.GetArea(m_model), new[] { sourceModel ?? m_model });
			}
		}

		/// <summary>
		/// Keeps a position inside the buildable area, the whole building included.
		/// </summary>
		protected Vector2 ClampPosition(Vector2 pos)
		{
			var area = currentUser.buildings.buildableArea;
			var shape = m_model == null ? Vector2.one : BuildingGeometryExtensions.GetRotatedShape(m_model);
			return new Vector2(
				Mathf.Clamp(pos.x, area.x, Mathf.Max(area.x, area.maxX - shape.x + 1)),
				Mathf.Clamp(pos.y, area.y, Mathf.Max(area.y, area.maxY - shape.y + 1)));
		}

		/// <summary>
		/// The placable cell nearest to the model's position, going out ring by ring; the position
		/// itself when none is found.
		/// </summary>
		protected Vector2 GetPlacablePosition()
		{
			var origin = m_model.pos;
			var area = currentUser.buildings.buildableArea;
			var radius = Mathf.Max(area.width, area.height);
			for (var r = 0; r <= radius; r++)
			{
				for (var dx = -r; dx <= r; dx++)
				{
					for (var dy = -r; dy <= r; dy++)
					{
						if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) != r) continue;
						var pos = ClampPosition(origin + new Vector2(dx, dy));
						var result = facade.IsPlacable(BuildingGeometryExtensions.GetArea(m_model, pos, m_model.rotation), new[] { sourceModel ?? m_model });
						if (result.succeeded)
						{
							return pos;
						}
					}
				}
			}
			return origin;
		}

		/// <summary>
		/// Asks for UpdateState on the next Update.
		/// </summary>
		protected void RequestUpdateState()
		{
			m_updateRequested = true;
		}

		/// <summary>
		/// Colours the held building and its ground by whether it can be placed.
		/// </summary>
		protected void UpdateState()
		{
			m_updateRequested = false;
			if (m_model == null)
			{
				return;
			}
			var placable = isPlacable.succeeded;
			SetPlacable(placable);
			ForEachGround(x => x.color = placable ? Color.white : Color.red);
		}

		public virtual void Update()
		{
			if (m_updateRequested)
			{
				UpdateState();
			}
		}

		protected virtual IEnumerable<IBuildingMoving> GenerateMovings()
		{
			var source = sourceModel as BuildingModel;
			if (source != null)
			{
				yield return new Moving(source, m_model);
			}
		}

		/// <summary>
		/// The city's building going to where its temporary model stands.
		/// </summary>
		class Moving : IBuildingMoving
		{
			readonly BuildingModel m_source;
			readonly TemporaryBuildingModel m_model;

			public Moving(BuildingModel source, TemporaryBuildingModel model)
			{
				m_source = source;
				m_model = model;
			}

			public BuildingModel source { get { return m_source; } }

			public Vector2 pos { get { return m_model.pos; } }

			public bool rotation { get { return m_model.rotation; } }
		}

		protected virtual IEnumerable<CTuple<Building, IBuildingModel>> GeneratePairs()
		{
			yield return new CTuple<Building, IBuildingModel>(m_temporaryBuilding, m_model);
		}

		protected virtual void ForEachBuilding(System.Action<Building> action)
		{
			action(m_temporaryBuilding);
		}

		protected virtual void ForEachGround(System.Action<FieldRange> action)
		{
			action(m_temporaryGround);
		}

		protected virtual void ForEachModel(System.Action<TemporaryBuildingModel> action)
		{
			action(m_model);
		}

		protected virtual void SetPlacable(bool flag)
		{
			m_model.SetPlacable(flag);
		}

		/// <summary>
		/// Puts the held buildings down: the drop sound and their squash.
		/// </summary>
		protected void PlayDropAction(bool isSe, bool isAction)
		{
			if (isSe)
			{
				Singleton<SoundManager>.Instance.PlaySE("052_e_build_down");
			}
			if (isAction)
			{
				ForEachBuilding(x => {
					if (x != null && x.animationPlayer != null)
					{
						x.animationPlayer.PlaySelectAnimation();
					}
				});
			}
		}

		/// <summary>
		/// Hides the grounds that showed where the buildings would go.
		/// </summary>
		protected void DismissEffects()
		{
			ForEachGround(x => {
				if (x != null)
				{
					x.SetVisible(false);
				}
			});
		}

		private bool m_holding;
		private Vector3 m_holdOffset;

		/// <summary>
		/// Starts following the finger when the held building is grabbed, keeping the grabbed point
		/// under it.
		/// </summary>
		protected void HandleGrab(Building building, Vector2 screenPos)
		{
			m_holding = building != null && building == m_temporaryBuilding;
			if (m_holding)
			{
				var worldPos = (Vector3)gridCamera.ScreenToWorld(screenPos);
				m_holdOffset = GridFacade.GridToWorld((Vector3)building.pos) - worldPos;
				m_holdOffset.z = 0f;
			}
		}

		protected void HandleRelease()
		{
			m_holding = false;
		}

		/// <summary>
		/// Moves the held model to the cell under the finger; true when its cell changed.
		/// </summary>
		protected bool FollowTouch()
		{
			if (!m_holding || gridInput.lastTouches == null || gridInput.lastTouches.Length == 0)
			{
				return false;
			}
			var last = m_model.pos;
			var worldPos = (Vector3)gridCamera.ScreenToWorld(gridInput.lastTouches[0].position) + m_holdOffset;
			m_model.floatPos = ClampPosition(GridFacade.WorldToGrid(worldPos));
			if (last == m_model.pos)
			{
				return false;
			}
			RequestUpdateState();
			Singleton<SoundManager>.Instance.PlaySE("050_e_build_move");
			return true;
		}

		/// <summary>
		/// The button calls the method named handler on this object.
		/// </summary>
		protected void InjectHandler(Button button, string handler)
		{
			button.Receiver = gameObject;
			button.Method = handler;
		}
	}
}

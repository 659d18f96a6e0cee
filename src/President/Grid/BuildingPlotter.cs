/*
 * Placement controllers built on BuildingManipulator. Setup stores the held model and its
 * temporary objects. SetupInputMode subscribes three grid events and hooks the construct buttons,
 * and LeaveImpl undoes both and destroys the temporary objects. Each Update moves the held
 * building after the touch before the base update runs. Field taps, rotation and grabs all end in
 * RequestUpdateState, so the shown state follows m_model.
 */
using System;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using FilterExtensions = Core.FilterExtensions;

namespace President.Grid
{
	/// <summary>
	/// Puts a bought building down: the temporary building that BuildingBuyEffect brought in
	/// follows the finger, turns with the rotation button, and the accept button hands its cell
	/// and rotation to OnComplete (cancel hands canceled = true). Buildings that may be placed one
	/// after another stay held after each accept.
	/// </summary>
	public class BuildingPlotter : BuildingManipulator
	{
		private IBuildingStoreItem m_store;

		/// <summary>
		/// The arguments are the held cell, the rotation flag and canceled. The empty default
		/// handler lets the event be raised when nothing has subscribed.
		/// </summary>
		public event Action<Vector2, bool, bool> OnComplete = (pos, rotation, canceled) => { };

		public IBuildingStoreItem storeItem { get { return m_store; } }

		public void Initialize(IBuildingStoreItem store, TemporaryBuildingModel model, Building tempBuilding, FieldRange tempGround, bool grabbing, Vector3 grabOffset)
		{
			m_store = store;
			m_model = model;
			m_temporaryBuilding = tempBuilding;
			m_temporaryGround = tempGround;
			// This is set before HandleGrab so the grab acts on the new building. The grab is
			// skipped when grabbing is false or when lastTouches is null or empty.
			gridInput.moveTarget = tempBuilding;
			if (grabbing && gridInput.lastTouches != null && gridInput.lastTouches.Length > 0)
			{
				HandleGrab(tempBuilding, gridInput.lastTouches[0].position);
			}
			ShowUI();
			RequestUpdateState();
		}

		protected override void SetupInputMode()
		{
			SingletonBehaviour<LayerManager>.Instance.PlottingMode();
			gridInput.SetMode(true, true, true, true, true);
			FilterExtensions.SetFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
			// Every += here has a matching -= in LeaveImpl. Without that, the handler would keep
			// firing after the plotter leaves.
			gridInput.OnGrabBuilding += HandleGrab;
			gridInput.OnRelease += HandleRelease;
			gridInput.OnSelectField += OnSelectField;
			InjectHandler(GameUI.Instance.ConstructButton.Attept, "__OnAttept");
			InjectHandler(GameUI.Instance.ConstructButton.Cancel, "__OnCancel");
			InjectHandler(GameUI.Instance.ConstructButton.Rotation, "__OnRotate");
		}

		protected override void LeaveImpl()
		{
			gridInput.OnGrabBuilding -= HandleGrab;
			gridInput.OnRelease -= HandleRelease;
			gridInput.OnSelectField -= OnSelectField;
			FilterExtensions.RemoveFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
			GameUI.Instance.ConstructButton.Hide();
			Singleton<MobController>.Instance.ShowAllMob();
			if (m_temporaryBuilding != null) Destroy(m_temporaryBuilding.gameObject);
			if (m_temporaryGround != null) Destroy(m_temporaryGround.gameObject);
			base.LeaveImpl();
		}

		public override void Update()
		{
			FollowTouch();
			base.Update();
		}

		protected void ShowUI()
		{
			// The first flag is false only for roads, and the other three are always false here.
			GameUI.Instance.ConstructButton.Show(!m_model.isRoad, false, false, false);
		}

		void OnSelectField(global::Grid g)
		{
			if (g == null) return;
			m_model.pos = ClampPosition(new Vector2(g.X, g.Y));
			RequestUpdateState();
		}

		protected virtual void __OnAttept()
		{
			var placable = isPlacable;
			var payable = currentUser.IsPayable(m_store.GetPrice(currentUser));
			if (!placable.succeeded || !payable)
			{
				// Placement errors come first: the payment message appears only when placement
				// succeeded.
				Singleton<AlertLog>.Current.AddMessage(placable.succeeded ? CheckBuyableResult.FromPayableResult(payable).GetMsg() : placable.GetMsg());
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
				return;
			}
			PlayDropAction(true, false);
			// This is read before OnComplete. Only a building that cannot be placed continuously
			// sends the facade back to normal mode.
			var continuously = m_model.def.canPlaceContinuously;
			OnComplete(m_model.pos, m_model.rotation, false);
			facade.OnPlotterAttept(continuously);
			if (!continuously)
			{
				facade.StartNormal();
			}
		}

		protected virtual void __OnCancel()
		{
			// This only reports the held cell and rotation with canceled true. It does not leave
			// the mode or call the facade.
			OnComplete(m_model.pos, m_model.rotation, true);
		}

		protected virtual void __OnRotate()
		{
			m_model.Rotate();
			RequestUpdateState();
			Singleton<SoundManager>.Instance.PlaySE("051_e_build_rotate");
		}
	}

	/// <summary>
	/// Puts a building from storage down: as BuildingPlotter, but accepting takes the building out
	/// of storage (BuildStart) instead of buying it.
	/// </summary>
	public class BuildingStorageMover : BuildingPlotter
	{
		private BuildingParameterDef m_param;
		private Action m_callback;

		public void Initialize(BuildingParameterDef param, Action callback)
		{
			m_param = param;
			m_callback = callback;
			Initialize(param);
			Begin();
		}

		public void Initialize(BuildingParameterDef param, Vector2 screenPos, Action callback)
		{
			m_param = param;
			m_callback = callback;
			Initialize(param);
			m_model.pos = ClampPosition(GridFacade.WorldToGrid(gridCamera.ScreenToWorld(screenPos)));
			Begin();
			// The grab starts after Begin and uses the same screen point, so the drag goes on from
			// where the finger already is.
			HandleGrab(m_temporaryBuilding, screenPos);
		}

		void Begin()
		{
			Singleton<MobController>.Instance.HideAllMob();
			ShowUI();
			HideAllBuildings();
			RequestUpdateState();
		}

		protected override void LeaveImpl()
		{
			ShowAllBuildings();
			base.LeaveImpl();
			// The callback runs after all cleanup, so it sees the buildings and mobs shown again.
			m_callback();
		}

		/// <summary>
		/// Holds a new temporary model of the same building, for the next one to put down.
		/// </summary>
		protected void ChooseNext()
		{
			var pos = m_model.pos;
			var rotation = m_model.rotation;
			if (m_temporaryBuilding != null) Destroy(m_temporaryBuilding.gameObject);
			if (m_temporaryGround != null) Destroy(m_temporaryGround.gameObject);
			Initialize(m_param);
			// Rotate is called once when the old model was rotated. The search for a placable
			// position then starts from the old cell.
			if (rotation) m_model.Rotate();
			m_model.pos = GetPlacablePosition(pos);
		}

		Vector2 GetPlacablePosition(Vector2 from)
		{
			m_model.pos = from;
			return GetPlacablePosition();
		}

		protected override CheckPlacableResult isPlacable
		{
			get { return facade.IsPlacable(Core.BuildingGeometryExtensions.GetArea(m_model), new[] { sourceModel ?? m_model }, true); }
		}

		protected override void __OnAttept()
		{
			// There is no price check here. A failed placement shows its message and the error
			// sound, and the building stays held.
			var placable = isPlacable;
			if (!placable.succeeded)
			{
				Singleton<AlertLog>.Current.AddMessage(placable.GetMsg());
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
				return;
			}
			BuildStart();
		}

		/// <summary>
		/// Takes the building out of storage at the held model's cell.
		/// </summary>
		protected virtual void BuildStart()
		{
			Singleton<SoundManager>.Instance.PlaySE("052_e_build_down");
			// The int cast truncates, so a position of (4.0, 9.0) restores at x 4, y 9, and any
			// fraction is dropped.
			StorageBuildingRemoveActionExtensions.Restore(currentUser, m_model.paramDef, (int)m_model.pos.x, (int)m_model.pos.y, m_model.rotation);
			facade.StartNormal();
		}

		protected override void __OnCancel()
		{
			// Cancel goes straight to normal mode: nothing is restored and OnComplete is not
			// raised.
			facade.StartNormal();
		}
	}
}

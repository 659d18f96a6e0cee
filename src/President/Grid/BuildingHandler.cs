using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// One part of a building's view (sprite, effects, bars...). Building finds its handlers among
	/// its components, leaves out those not capable for its model, and hands each model event on
	/// to the others, once a frame unless the handler asks for every event.
	/// </summary>
	public abstract class BuildingHandler : MonoBehaviour
	{
		private Building m_building;
		private bool m_invalidated;

		public Building building
		{
			get { return m_building ?? (m_building = GetComponent<Building>()); }
		}

		public IBuildingModel model
		{
			get { return building.model; }
		}

		public BuildingModel buildingModel
		{
			get { return building.buildingModel; }
		}

		public GridFacade facade
		{
			get { return SingletonBehaviour<GridFacade>.Instance; }
		}

		public BuildingParameters parameters
		{
			get { return facade.buildingParameters; }
		}

		public RendererHook hook
		{
			get { return building.hook; }
		}

		/// <summary>
		/// The building belongs to the logged-in user or to a member of the same team.
		/// </summary>
		public bool isMineOrTeams
		{
			get { return facade.loginUser.IsSameUserOrTeam(buildingModel.user); }
		}

		/// <summary>
		/// The building belongs to the logged-in user, or to the same team when its definition is
		/// shared.
		/// </summary>
		public bool isMineOrTeamsShared
		{
			get
			{
				var user = facade.loginUser;
				return buildingModel.user.IsSameUser(user) || (buildingModel.user.IsSameUserOrTeam(user) && buildingModel.def.shared);
			}
		}

		/// <summary>
		/// The frame of the last event handed to this handler.
		/// </summary>
		public int dispatchedAt { get; set; }

		public virtual bool invalidated
		{
			get { return m_invalidated; }
		}

		/// <summary>
		/// Takes the handler out of the building's work until the building is acquired again.
		/// </summary>
		public void Invalidate()
		{
			m_invalidated = true;
		}

		public virtual bool IsCapableFor(IBuildingModel model)
		{
			return true;
		}

		public virtual void Initialize(IBuildingModel model)
		{
		}

		public virtual void OnUpdateBuilding(BuildingModel.Event evt)
		{
		}

		public virtual void OnTap()
		{
		}

		/// <summary>
		/// True when the handler wants every event, not only the first of a frame.
		/// </summary>
		public virtual bool DispatchMultiple()
		{
			return false;
		}

		public bool ShouldDispatch()
		{
			return !invalidated && (DispatchMultiple() || dispatchedAt != Time.frameCount);
		}

		public void OnAcquire()
		{
			m_invalidated = false;
			dispatchedAt = -1;
		}

		public void OnRelease()
		{
			OnReleaseImpl();
		}

		protected virtual void OnReleaseImpl()
		{
		}
	}
}

/*
 * Defines weak actions that show or clear a user's placement marker on the grid, and only in team
 * multiplayer sessions. PlotMarkerWeakAction serializes the source building, the building
 * definition, an integer grid position and a rotation flag. When executed it registers a
 * half-transparent marker in the user's name color. The marker is sized by the building's rotated
 * shape and tied to the source building's grid object when that resolves. RemoveMarkerWeakAction
 * unregisters the user's marker. Outside team multiplayer both return without doing anything.
 */
using UnityEngine;

using President.Grid;
namespace President.Models
{
    public abstract class MarkerWeakAction : UserRelatedWeakAction
    {
        public MarkerWeakAction()
        {
        }

        public MarkerWeakAction(UserModel user) : base(user)
        {
        }
    }
    //-----------------------------------------
    [SubClass(WeakActionType.PLOT_MARKER)]
    public class PlotMarkerWeakAction : MarkerWeakAction
    {
        [SerializableField("sourceBuilding")]
        protected CollectionManager<BuildingModel>.Ref m_sourceBuilding;

        [SerializableField("buildingId")]
        protected Defs.BuildingDef.Ref m_building;

        [SerializableField("x")]
        protected int m_x;

        [SerializableField("y")]
        protected int m_y;

        [SerializableField("rot")]
        protected bool m_rot;

        public PlotMarkerWeakAction()
        {
        }

        public PlotMarkerWeakAction(UserModel user, BuildingModel source, Defs.BuildingDef building, Vector2 pos, bool rot) : base(user)
        {
            m_sourceBuilding = new CollectionManager<BuildingModel>.Ref(source);
            m_building = building.Reference;
            // The int cast truncates toward zero, so a position of (3.7, -1.2) is stored as (3,
            // -1).
            m_x = (int)pos.x;
            m_y = (int)pos.y;
            m_rot = rot;
        }

        protected override void ExecuteImpl()
        {
            if (!Session.current.isTeamMulti)
                return;

            var color = user.nameColor.color;
            // Halving alpha makes an opaque color with a = 1 end up at 0.5.
            color.a *= 0.5f;
            var pos = new Vector2(m_x, m_y);
            var size = Core.BuildingGeometryExtensions.GetRotatedShape(m_building.Value, m_rot);
            var building = m_sourceBuilding.GetValue(Session.current.buildings);
            // If the source reference resolves to null, the marker is registered with a null
            // object instead of a grid object.
            var obj = building == null ? null : GridFacade.Instance.Retrieve(building);
            GridFacade.Instance.markerController.RegisterMarker(user, pos, size, color, obj);
        }
    }
    //-----------------------------------------
    [SubClass(WeakActionType.REMOVE_MARKER)]
    public class RemoveMarkerWeakAction : MarkerWeakAction
    {
        public RemoveMarkerWeakAction()
        {
        }

        public RemoveMarkerWeakAction(UserModel user) : base(user)
        {
        }

        protected override void ExecuteImpl()
        {
            if (!Session.current.isTeamMulti)
                return;

            GridFacade.Instance.markerController.UnregisterMarker(user);
        }
    }
}

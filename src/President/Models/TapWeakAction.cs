/*
 * Replays a user's tap in team multiplayer. It stores the grid position and, optionally, the
 * tapped building. When executed it starts the building's tap effect, if there is one, then
 * instantiates the Effects/Tap prefab at the tapped point.
 */
using UnityEngine;

namespace President.Models
{
    [SubClass(WeakActionType.TAP)]
    public class TapWeakAction : UserRelatedWeakAction
    {
        [SerializableField("x")]
        protected float m_x;

        [SerializableField("y")]
        protected float m_y;

        [Optional]
        [SerializableField("building")]
        protected CollectionManager<BuildingModel>.Ref m_building;

        public TapWeakAction()
        {
        }

        public TapWeakAction(Vector2 gridPos, BuildingModel building, UserModel user) : base(user)
        {
            m_x = gridPos.x;
            m_y = gridPos.y;
            // With no building the reference stays null. The field is marked optional, so it may
            // be absent in serialized data.
            m_building = building != null ? new CollectionManager<BuildingModel>.Ref(building) : null;
        }

        protected override void ExecuteImpl()
        {
            if (!Session.current.isTeamMulti)
                return;

            if (m_building != null)
            {
                var building = m_building.GetValue(Session.current.buildings);
                var obj = President.Grid.GridFacade.Instance.Retrieve(building);
                obj.StartTapEffect();
            }

            var ef = UnityEngine.Object.Instantiate(Resources.Load("Effects/Tap", typeof(GameObject))) as GameObject;
            // The effect is placed at the grid-to-world position of the tap, pushed 1000 units
            // along world forward.
            ef.transform.position = President.Grid.GridFacade.GridToWorld(new Vector3(m_x, m_y, 0))
               + Vector3.forward * 1000;
        }
    }
}

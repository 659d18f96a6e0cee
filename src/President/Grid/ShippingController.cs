using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
    /// <summary>
    /// Parks one delivery truck beside buildings with the shipping skill, whose tap opens the
    /// shipping orders. Buildings without the skill report themselves as invalidated.
    /// </summary>
    public class ShippingController : BuildingHandler
    {
        override public bool invalidated
        {
            get
            {
                return m_invalidated;
            }
        }

        override public void Initialize(IBuildingModel model)
        {
            var buildingModel = model as BuildingModel;
            if (buildingModel != null)
            {
                m_invalidated = !buildingModel.HasShippingSkill();
            }
        }


        Mob m_truck;
        bool m_invalidated;

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            // The truck is created once on the first update and reused for all later events.
            if (m_truck == null)
            {
                Mob prefab = Singleton<MobController>.I.MobPrefab;
                m_truck = UnityUtils.Instantiate(prefab) as Mob;
                m_truck.transform.parent = this.building.transform;
                m_truck.Initialize( Def<President.Models.Defs.MobDef>.Get(57), null, null, 0, // 固定IDのトラック
                    (init) =>
                    {
                        var route1 = new RoadDrivePath( this.building.pos, RoadDrivePath.RoadwayPoint.BOTTOMRIGHT);
                        var route2 = new RoadDrivePath(this.building.pos, RoadDrivePath.RoadwayPoint.BOTTOMLEFT);
                        // The truck is placed midway between the bottom-right and bottom-left
                        // roadway points of the building, pulled 100 units toward the camera and
                        // rotated 270.
                        Vector3 start = (route1.GetPosition() + route2.GetPosition()) / 2;
                        start.z -= 100;

                        // Parked: with no start building it has no road to drive.
                        m_truck.ChangeState<IdolMobState>();
                        m_truck.Roate(270);
                        m_truck.transform.position = start + GridLayer.BUILDING.ToVector();
                    }
                );
            }
        }

        /// <summary>
        /// A tap on the building opens its shipping orders.
        /// </summary>
        public override void OnTap()
        {
            GameUI.Instance.ShowShipping(buildingModel);
        }

        protected override void OnReleaseImpl()
        {
            if (m_truck)
            {
                UnityEngine.Object.Destroy(m_truck.gameObject);
                m_truck = null;
            }
        }
    }
}

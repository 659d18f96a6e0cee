/*
 * Grid decorations live in components beside a GridFacade and respond to an OnUpdate hook. One
 * outlines the player's own inviolable area in multiplayer sessions and redraws only when that
 * rectangle changes. Another creates and tracks virtual temporary buildings, registering colliding
 * ones with the session's building list and unregistering them on release. A third marks river
 * cells next to waterways with pooled temporary buildings, deferring the rebuild to LateUpdate so
 * several OnUpdate calls in one frame cost a single pass.
 */
namespace President.Grid
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using President.Models;
    using President.Models.Defs;
    using Core;


    public abstract class GridDecorator : MonoBehaviour
    {
        /// <summary>
        /// Looked up on every access, so a GridFacade must be on the same GameObject.
        /// </summary>
        protected GridFacade facade
        {
            get { return GetComponent<GridFacade>(); }
        }

        protected GridDecorator()
        {
        }

        public virtual void OnUpdate()
        {
        }
    }

    public class InviolableAreaDrawer : GridDecorator
    {
        /// <summary>
        /// Rectangle last sent to the drawer, used to skip redrawing while the area is unchanged.
        /// </summary>
        RectArea m_lastRect;

        AreaDrawer<LineEffect> m_drawer;

        public override void OnUpdate()
        {
            var area = Session.current.GetInviolableArea(Session.current.self);
            if (CheckCreateOrDestroy(area))
            {
                if (m_drawer == null)
                {
                    m_drawer = new AreaDrawer<LineEffect>(GridEffects.Type.LINE_EFFECT);
                }

                if (!m_lastRect.Equals(area.rect))
                {
                    m_lastRect = area.rect;
                    m_drawer.SetAreas(new List<IArea> { area.rect });
                }
            }
            else
            {
                // Clearing the cached rectangle makes the next valid area redraw after the drawer
                // is disposed below.
                m_lastRect = new RectArea(0, 0, 0, 0);

                OnDestroy();
            }
        }

        /// <summary>
        /// True only in a multiplayer session that has a non-null area.
        /// </summary>
        private bool CheckCreateOrDestroy(InviolableArea area)
        {
            if (!Session.current.isMulti)
            {
                return false;
            }

            if (area == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unity also calls this when the component is destroyed, so the drawer is disposed then as
        /// well.
        /// </summary>
        private void OnDestroy()
        {
            if (m_drawer != null)
            {
                m_drawer.Dispose();
                m_drawer = null;
            }
        }
    }

    public class VirtualBuildingPlacer : GridDecorator, IHasBuildings
    {
        [SerializeField]
        Building m_temporaryBuildingPrefab;

        List<Building> m_buildings = new List<Building>();

        public IEnumerable<Building> buildings
        {
            get
            {
                return m_buildings;
            }
        }

        /// <summary>
        /// 仮想建造物を作る。それだけ。
        /// </summary>
        public Building Acquire(BuildingDef def, Vector2 pos, bool rot)
        {
            var model = new TemporaryBuildingModel(def.defaultParam);

            var building = Acquire(model, pos, rot, BuildingConfig.Effect);

            return building;
        }

        /// <summary>
        /// Only colliding models go to the session's building manager; Release undoes that for the
        /// same models.
        /// </summary>
        public Building Acquire(BuildingDef def, Vector2 pos, bool rot, bool canInput, bool isCollide, BuildingConfig config)
        {
            var model = new TemporaryBuildingModel(def.defaultParam);
            model.canInput = canInput;
            model.isCollide = isCollide;

            var building = Acquire(model, pos, rot, config);

            if (isCollide)
            {
                Session.current.buildings.ManageTemporaryBuilding(model);
            }
            return building;
        }

        /// <summary>
        /// Marks the model virtual and placeable, positions it, builds it through the facade and
        /// records it so Clear and Release can find it.
        /// </summary>
        public Building Acquire(TemporaryBuildingModel model, Vector2 pos, bool rot, BuildingConfig config)
        {
            model.isVirtual = true;
            model.SetPlacable(true);
            model.pos = pos;
            model.rotation = rot;

            var building = facade.CreateBuilding(model, config);
            m_buildings.Add(building);

            return building;
        }

        public void Clear()
        {
            // Iterates over a copy because Release removes entries from m_buildings.
            foreach (var b in m_buildings.ToArray())
            {
                Release(b);
            }
        }

        public void Release(Building building)
        {
            // Buildings this placer did not create are ignored.
            if (m_buildings.Remove(building))
            {
                UnityEngine.Object.Destroy(building.gameObject);
                var m = building.model as TemporaryBuildingModel;
                if (m.isCollide)
                {
                    Session.current.buildings.UnmanageTemporaryBuilding(m);
                }

            }
        }
    }

    public class WaterwayPresenter : GridDecorator, IHasBuildings
    {
        [SerializeField]
        Building m_temporaryBuildingPrefab;

        /// <summary>
        /// Pool of hidden markers that Acquire reuses before creating new buildings.
        /// </summary>
        Queue<Building> m_temporaryInvisibles = new Queue<Building>();

        List<Building> m_buildings = new List<Building>();

        bool needReposition = false;

        public IEnumerable<Building> buildings
        {
            get
            {
                return m_buildings;
            }
        }

        /// <summary>
        /// Only flags a rebuild; LateUpdate performs it at most once per frame.
        /// </summary>
        public override void OnUpdate()
        {
            needReposition = true;
        }

        private void LateUpdate()
        {
            if (needReposition)
            {
                Reposition();
                needReposition = false;
            }
        }

        /// <summary>
        /// Returns every marker to the pool, then collects each river cell orthogonally next to a
        /// waterway that has no building on it, and places one marker per collected cell.
        /// </summary>
        void Reposition()
        {
            m_buildings.Clear(x => Release(x));

            HashSet<Vector2> posset = new HashSet<Vector2>();
            
            foreach (var node in facade.currentUser.buildings.waterways.GetAll())
            {
                var building = node.building;
                for (int i = 0; i < 4; i++)
                {
                    var dir = ((Direction)i).GetVector();
                    var next = building.pos + dir;
                    // The set keeps shared neighbours single: waterways at (3,4) and (5,4) both
                    // touch (4,4), but it gets one marker.
                    if (posset.Contains(next))
                        continue;

                    if (GroundTypeExtensions.GetAt(facade.groundInfo, next) == GroundType.RIVER && facade.session.buildings.GetAt(next) == null)
                    {
                        posset.Add(next);
                    }
                }
            }

            foreach (var pos in posset)
            {
                var b = Acquire();
                b.color = Color.white;
                (b.model as TemporaryBuildingModel).pos = pos;
                m_buildings.Add(b);
            }
        }

        /// <summary>
        /// Pooled markers are reused first; a new model uses the waterway decorator's default
        /// parameters.
        /// </summary>
        Building Acquire()
        {
            if (m_temporaryInvisibles.Any())
            {
                return m_temporaryInvisibles.Dequeue();
            }
            else
            {
                var model = new TemporaryBuildingModel(ConstantsDef.Instance.waterwayDecorator.defaultParam);
                model.SetPlacable(true);
                return facade.CreateBuilding(model, BuildingConfig.Effect);
            }
        }

        void Release(Building building)
        {
            var model = building.model as TemporaryBuildingModel;

            // Hidden by moving it off the grid rather than destroying it, so Acquire can reuse it.
            model.pos = new Vector2(1000, 1000);

            m_temporaryInvisibles.Enqueue(building);
        }
    }
}

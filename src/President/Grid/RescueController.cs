/*
 * Spawns one emergency vehicle for a building's happening, drives it along a road route and later
 * sends it back. OnUpdateBuilding acts only when the happening is supported and no vehicle is out.
 * It builds the route with GetRoute and picks the prefab with GetRescuePrefab from the happening's
 * def type. FinishRescue then polls until the happening ends, is completable or is no longer
 * supported. CharaInstance is the shared state: while it is set, no further vehicle spawns, and
 * FinishRescue or release clears it.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using President.Models;
using Ref = President.Models.Users.Ref;
using EventType = President.Models.BuildingModel.EventType;
using HappeningDef = President.Models.Defs.HappeningDef;
using FireHappeningDef = President.Models.Defs.FireHappeningDef;
using DiseaseHappeningDef = President.Models.Defs.DiseaseHappeningDef;
using CrimeHappeningDef = President.Models.Defs.CrimeHappeningDef;
using GraffitiHappeningDef = President.Models.Defs.GraffitiHappeningDef;
using DisruptionHappeningDef = President.Models.Defs.DisruptionHappeningDef;

namespace President.Grid
{
    public class RescueController : BuildingHandler
    {
        [System.Serializable]
        public class Params
        {
            [SerializeField]
            public CharaEmergencyDrive fireTruck;

            [SerializeField]
            public CharaEmergencyDrive policeCar;

            [SerializeField]
            public CharaEmergencyDrive ambulance;
        }

        /// <summary>
        /// The one vehicle currently out; while non-null it blocks new spawns, and FinishRescue or
        /// OnDestroy sets it back to null.
        /// </summary>
        private CharaEmergencyDrive CharaInstance;


        private List<Vector2> CalculateRoute()
        {
            return new List<Vector2>();
        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            var buildingModel = evt.source as BuildingModel;
            if (buildingModel == null)
            {
                return;
            }

            // A vehicle is sent only for a supported happening, and only when none is already out
            // for this building.
            if (buildingModel.happening != null
                && buildingModel.happening.supported
                && CharaInstance == null)
            {
                var grid = SingletonBehaviour<GridFacade>.Instance;
                var buildingObject = grid.Retrieve(buildingModel);
                var rect = buildingObject.spriteRect;
                // Target offset is the sprite centre raised 40 units and moved 100 units toward
                // the camera on z; e.g. a 200x100 sprite gives (100, 90, -100).
                var offset = new Vector3(
                    rect.width / 2f,
                    rect.height / 2f + 40f,
                    -100f);

                // An empty route means no road could be found, so nothing spawns and no coroutine
                // starts.
                var route = this.GetRoute(evt.type);
                if (route.Count == 0)
                {
                    return;
                }

                // 対応した消防車を出現させる
                var charaPrefab = GetRescuePrefab(buildingModel.happening);
                // The instance is parented to the grid facade with identity local scale and
                // rotation, so its placement comes from Initialize's route, position and offset.
                this.CharaInstance = UnityUtils.Instantiate<CharaEmergencyDrive>(charaPrefab);
                this.CharaInstance.transform.parent = SingletonBehaviour<GridFacade>.Instance.transform;
                this.CharaInstance.transform.localScale = UnityEngine.Vector3.one;
                this.CharaInstance.transform.localRotation = UnityEngine.Quaternion.identity;
                this.CharaInstance.Initialize(route, buildingObject.transform.position, offset);
                Singleton<SoundManager>.Instance.PlaySE("028_e_emergency");

                // Stopping coroutines first leaves only the newly started FinishRescue watching
                // this vehicle.
                this.StopAllCoroutines();
                this.StartCoroutine(this.FinishRescue());

            }

        }

        List<Vector2> GetRoute(BuildingModel.EventType type)
        {
            // The route is computed for this handler's own building.
            var buildingModel = this.building.buildingModel;

            List<Vector2> route = new List<Vector2>();

            // If the happening has not been updated for more than 10 seconds, the route is a
            // single point: the first road cell next to the building's area. For example, an
            // update 15 s ago gives a one-point route, and no adjoining road gives an empty one.
            if (TimeProvider.time - buildingModel.happening.lastUpdatedAt > System.TimeSpan.FromSeconds(10))
            {
                var neighborings = Core.BuildingGeometryExtensions.GetArea(buildingModel).GetNeighborings();
                var roads = facade.session.buildings.Map(neighborings).Where(x => x.isRoad);
                if (!roads.Any())
                {
                    return route;
                }
                route = new List<Vector2>();
                route.Add(roads.First().pos);
                return route;
            }

            var buildings = facade.session.buildings;
            // Candidate start points are active skill buildings owned by the same user or team
            // that can rescue this happening type; the first one is used.
            var activeSkillBuildings = buildings.activeSkillBuildings.GetAll()
                .Where(x => x.user.IsSameUserOrTeam(buildingModel.user))
                .Where(x => x.IsRescuableHappening(buildingModel.happening.type));

            var startBuilding = activeSkillBuildings.FirstOrDefault();
            List<BuildingModel> path = null;

            // On success, each building on the road path contributes its position; on failure the
            // route stays empty.
            if (buildings.roads.TryGetPath(startBuilding, buildingModel, out path))
            {
                route = path.Select(x => x.pos).ToList();
            }

            return route;
        }

        IEnumerator FinishRescue()
        {
            var buildingModel = this.building.buildingModel;
            // The condition groups as (happening present and not completable and still supported)
            // OR no vehicle set, and it is checked every 0.1 s.
            while (
                 buildingModel.happening != null
                && !buildingModel.happening.isCompletable
                && buildingModel.happening.supported
                || CharaInstance == null)
            {
                yield return new WaitForSeconds(0.1f);
            }
            // Once the vehicle is sent back, the field is cleared so the next supported happening
            // can spawn a new one.
            this.CharaInstance.MoveBack();
            this.CharaInstance = null;
        }

        private void OnDestroy()
        {
            if (CharaInstance)
            {
                UnityEngine.Object.Destroy(CharaInstance.gameObject);
                CharaInstance = null;
            }

        }

        /// <summary>
        /// Fire maps to the fire truck and disease to the ambulance; crime, graffiti and disruption
        /// all use the police car. Any other def type throws.
        /// </summary>
        private CharaEmergencyDrive GetRescuePrefab(HappeningModel model)
        {
            if (model.def is FireHappeningDef)
            {
                return parameters.rescueController.fireTruck;
            }
            else if (model.def is DiseaseHappeningDef)
            {
                return parameters.rescueController.ambulance;
            }
            else if (model.def is CrimeHappeningDef)
            {
                return parameters.rescueController.policeCar;
            }
            else if (model.def is GraffitiHappeningDef)
            {
                return parameters.rescueController.policeCar;
            }
            else if (model.def is DisruptionHappeningDef)
            {
                return parameters.rescueController.policeCar;
            }
            else
            {
                throw new System.InvalidOperationException("unknown happening");
            }
        }

        protected override void OnReleaseImpl()
        {
            // Release reuses the same vehicle teardown as OnDestroy.
            this.OnDestroy();
        }
    }
}

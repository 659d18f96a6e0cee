/*
 * Shows a countdown bar, with a robot effect beside it, for a building that has an auto-collect
 * ability, and updates the bar each frame until the ability's completion time passes. TryStart is
 * the entry point from Initialize, OnEnable and every building update. It restarts the progress
 * coroutine when the ability exists and the building is available, and hides the bar otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using UnityEngine;

namespace President.Grid
{
    
    public class AutoCollectController : BuildingHandler {
        
        private PrefabHolder<BuildingBar> m_buildingBarInstance;

        /// <summary>
        /// Local position of the robot effect under the balloon root.
        /// </summary>
        private Vector3 robotPos = new Vector3(4.0f, 145f, 500f);
        
        public AutoCollectController()
        {
        }
        
        private void Awake()
        {
            // The setup callback places the bar at local (0, 50, -1000) under the balloon root and
            // gives it the auto-collect type with inverted progress. It also instantiates a robot
            // effect from Resources as the bar's sibling.
            m_buildingBarInstance = new PrefabHolder<BuildingBar>(
                this.parameters.buildingBarController.buildingBar,
                instance =>
                {
                    instance.transform.parent = building.balloonRoot;
                    instance.transform.localPosition = new Vector3(0.0f, 50.0f, -1000.0f);
                    instance.type = BuildingBar.ProgresType.AUTO_COLLECT;
                    instance.Progress.inverse = true;
                    instance.Reset();

                    //ロボットの作成
                    GameObject effect = UnityEngine.Object.Instantiate(Resources.Load("FX/SkillFX_FuRobotShopA_001_00_u_n")) as GameObject;

                    effect.transform.parent = instance.transform.parent;
                    effect.transform.localPosition = robotPos; 
                });
        }
        
        public override void Initialize(IBuildingModel model)
        {
            TryStart();
        }

        private void TryStart()
        {

            BuildingModel buildingModel = building.model as BuildingModel;
            if (buildingModel != null) {
                AutoCollectOtherBuildingAbilityModel autoCollectModel = buildingModel.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().FirstOrDefault();

                if (autoCollectModel == null || buildingModel.available == false) {
                    m_buildingBarInstance.SetActive(false);
                    return;
                }
                // Stopping first keeps only one Process loop running when TryStart is called again
                // by an update or a re-enable.
                StopAllCoroutines();
                StartCoroutine(Process(autoCollectModel));
            }
            else
            {
                m_buildingBarInstance.SetActive(false);
            }
        }
        
        private void OnEnable()
        {
            TryStart();
        }

        private IEnumerator Process(AutoCollectOtherBuildingAbilityModel model)
        {
            m_buildingBarInstance.SetActive(true);

            BuildingBar instance = m_buildingBarInstance.instance;
            instance.ProgressBar.gameObject.SetActiveWeak(true);

            // Total and Current are recomputed every frame, so a changed start or completion time
            // shows at once; e.g. 60 s between start and completion with 15 s elapsed gives Total
            // 60 and Current 15. The loop ends on the first frame after completedAt.
            while (model.completedAt >= TimeProvider.time)
            {
                instance.Progress.Total = (model.completedAt - model.startedAt).TotalSeconds;
                instance.Progress.Current = (TimeProvider.time - model.startedAt).TotalSeconds;
                instance.Progress.UpdateProgress();
                yield return null;
            }
            instance.ProgressBar.gameObject.SetActiveWeak(false);
            m_buildingBarInstance.SetActive(false);

        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            TryStart();
        }

        protected override void OnReleaseImpl()
        {
            m_buildingBarInstance.SafeSetActive(false);
        }
    }
}

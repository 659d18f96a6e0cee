/*
 * Shows and hides a floating AreaEffectDisplay over the building, built from the prefab in
 * parameters and placed under the building's balloon root.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;

namespace President.Grid
{
    public class AreaEffectDisplayController : BuildingHandler
    {
        [Serializable]
        public class Params
        {
            [SerializeField]
            public AreaEffectDisplay areaEffectDisplay;
        }
        
        private PrefabHolder<AreaEffectDisplay> m_areaEffectDisplayInstance;
        
        public AreaEffectDisplayController()
        {
        }

        /// <summary>
        /// The setup callback passes the balloon root and the offset (0, 50, -300) to the
        /// instance's transform.
        /// </summary>
        protected void Awake()
        {
            m_areaEffectDisplayInstance = new PrefabHolder<AreaEffectDisplay>(
                parameters.areaEffectDisplayController.areaEffectDisplay,
                instance =>
                {
                    instance.transform.Setup(
                        building.balloonRoot,
                        new Vector3(0.0f, 50.0f, -300.0f));
                });
        }
       
        /// <summary>
        /// Activates the holder first, then passes the type list, value list and item to the
        /// instance.
        /// </summary>
        public void Show(List<AreaEffectDisplay.Type> type, List<int> val, ItemDef item)
        {
            m_areaEffectDisplayInstance.SetActive(true);
            m_areaEffectDisplayInstance.instance.Show(type, val, item);
        }

        public void Dismiss()
        {
            m_areaEffectDisplayInstance.SetActive(false);
        }
         
        /// <summary>
        /// A released building leaves the display inactive.
        /// </summary>
        protected override void OnReleaseImpl()
        {
            m_areaEffectDisplayInstance.SafeSetActive(false);
        }
    }
}

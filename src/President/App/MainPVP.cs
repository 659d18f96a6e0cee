/*
 * Main reports its frame-rate needs to FramerateController: SLEEP while in InGameState, otherwise
 * ACTIVE. It also runs the PvP start effect on grid buildings, whitening their sprites and
 * restoring them once StartPvPEffect finishes. A set of callbacks pushes animated values into
 * shader properties on the swap materials and the move-effect screen material.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using President.ViewModels;
using President.Models;
using President.Networking;
using President.Models.Apis;

namespace President.App
{
    public partial class Main : SingletonBehaviour<Main>, IFramerateRequester
    {
        private Material moveEffectScreenMaterial;

        Dictionary<string, List<Material>> swapMaterials = new Dictionary<string, List<Material>>();

        List<Grid.Building> targetBuildings = new List<Grid.Building>();

        FramerateController.State IFramerateRequester.GetRate()
        {
			
			if (Core.StateMachineExtensions.GetCurrentState<Main>(this) is MainStates.InGameState) {
				return FramerateController.State.SLEEP;
			}
			return FramerateController.State.ACTIVE;
		}
		

        /// <summary>
        /// The coroutine ends at once after starting the effect, so callers must rely on onComplete
        /// rather than the coroutine's end.
        /// </summary>
        private IEnumerator PlayPvPStartEffect(Action onComplete)
        {
            {
                // The list is cleared first so that buildings from an earlier run are not restored
                // twice.
                targetBuildings.Clear();
                // Buildings are snapshotted into a list so the same set is restored after the
                // effect.
                foreach (var pair in SingletonBehaviour<Grid.GridFacade>.Instance.buildingDictionary)
                {
                    targetBuildings.Add(pair.Value);
                }

				foreach(var target in targetBuildings){
					// Destroyed buildings are skipped here and again when restoring.
					if(!target.destroyed){
						target.Show(new Grid.HPEffect());
						
						foreach(var s in target.spriteSegments){
						
							// Fades building sprites to white, and the completion handler fades
							// them back once the effect has finished.
							s.SetColor(Color.white, new Grid.ColorEffect(0.0f, 1.0f));
							
						}
					}
				}

				// The callback given to StartPvPEffect does nothing. Restoring the sprites and
				// calling onComplete happen once that coroutine has finished.
				UnityUtils.InvokeAfterCoroutine(this, StartCoroutine(StartPvPEffect(() => {

				})), () => {
					
					foreach(var target in targetBuildings){
						if(!target.destroyed){
							
							foreach(var s in target.spriteSegments){

								s.SetColor(Color.white, new Grid.ColorEffect(0.0f, 0.0f));
								
							}
							
						}
					}

					if (onComplete != null)
						onComplete();
				});

            }
            yield break;
        }

        private void OnUpdatePickupColorPvP(float value)
        {
            // The background mono value and "_Rate" on every swap material move together. Null
            // materials are skipped.
            SingletonBehaviour<Grid.GridFacade>.Instance.OnUpdateBGMono(value);
            foreach (var buildingMaterials in swapMaterials)
            {
                foreach (var buildingMaterial in buildingMaterials.Value)
                {
                    if (buildingMaterial == null) continue;
                    buildingMaterial.SetFloat("_Rate", value);
                }
            }
        }

        private void OnUpdatePickupScanPvP(float value)
        {
            // No null check here, so moveEffectScreenMaterial must be assigned before this
            // callback runs.
            moveEffectScreenMaterial.SetFloat("_Rate", value);
        }

        private void OnUpdatePickupMovePvP(float value)
        {
            // This callback drives "_MoveRate" only and leaves the background untouched.
            foreach (var buildingMaterials in swapMaterials)
            {
                foreach (var buildingMaterial in buildingMaterials.Value)
                {
                    if (buildingMaterial == null) continue;
                    buildingMaterial.SetFloat("_MoveRate", value);
                }
            }
        }
    }
}

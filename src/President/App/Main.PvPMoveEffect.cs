/*
 * Runs the PvP start sequence on the map. It finds the first head building and highlights it, and
 * it locks grid and UI input. It swaps every batched material and the screen plane to their
 * "MovePvP" shader variants, then zooms and pans to the building. Value tweens drive the scan,
 * colour and move effects over about four seconds. At the end it unlocks input, restores the
 * original shaders and highlight colours, and calls onComplete.
 */
namespace President.App
{
	using President.Batchings;
	using President.Grid;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using System;
	using Hashtable = System.Collections.Hashtable;
	
	public partial class Main : SingletonBehaviour<Main>, IFramerateRequester
	{
		public IEnumerator StartPvPEffect(Action onComplete)
		{
			President.Grid.GridFacade.Instance.StartPvPStartEffect();
			
			Building targetBuilding = null;
			foreach(Building building in President.Grid.GridFacade.Instance.buildings)
			{
				if (building.model.def.type.isHead)
				{
					targetBuilding = building;
					break;
				}
			}
			
			// Without a head building there is nothing to focus on, so onComplete is called right
			// away and neither the input nor a shader is touched.
			if (targetBuilding == null)
			{
				if (onComplete != null)
					onComplete();
				yield break;
			}
			
			GridInput.Instance.Lock();
			
			targetBuilding.sprite.EachSegment((ss) => ss.SetColor(Color.white, new ColorEffect(0f, 1f)));
			
			// The building is recorded in a field so that its highlight can be cleared after the
			// sequence.
			targetBuildings.Add(targetBuilding);
			
			foreach(Material mat in LayeredBatchingManager.Instance.Materials)
			{
				if (!mat){ continue; }
				
				// A material already on a MovePvP shader means its original name is gone, so it is
				// not recorded for restoring.
				if (mat.shader.name.Contains("MovePvP"))
				{
					Debug.LogError("Error! Please check that PlayPvPStartEffect() are called twice! ");
					continue;
				}
				
				// Materials are grouped by their original shader name, and that key is what
				// Shader.Find uses later to swap them back.
				if (!swapMaterials.ContainsKey(mat.shader.name))
					swapMaterials.Add(mat.shader.name, new List<Material>());
				
				swapMaterials[mat.shader.name].Add(mat);
				
				Shader shader = Shader.Find(mat.shader.name + "MovePvP");
				// A material whose shader has no MovePvP variant is still recorded, so the restore
				// step reassigns it to the shader it already had.
				if (shader == null)
					continue;
				
				mat.SetVector("_PvPColorRate", Vector4.zero);
				mat.shader = shader;
			}
			
			
			// 地図をスキャンする
			GridCamera gridCamera = GridCamera.Instance;
			
			GameUI.Instance.Lock();
			
			
			moveEffectScreenMaterial = GridCamera.Instance.ScreenEffect.RenderingPlane.renderer.material;
			Shader screenEffectCacheShader = moveEffectScreenMaterial.shader;
			// The cached shader is put back once the scan phase ends, before the move tween
			// starts.
			moveEffectScreenMaterial.shader = Shader.Find("Custom/ScreenEffect/MovePvP");
			
			yield return new WaitForSeconds(0.5f);
			
			{
				gridCamera.ZoomTo(gridCamera.PinchMin, 0.5f);
				gridCamera.MoveTo(GridFacade.GridToWorld(targetBuilding.pos), 0.5f, President.Tweening.Methods.easeOutQuad);
				yield return new WaitForSeconds(0.5f);
			}
			
			Singleton<SoundManager>.Instance.PlaySE("017_e_teleport_start", -1f, 0f, false);
			
			Shader.SetGlobalFloat("_GridAlpha", 0f);
			// iTween calls the named OnUpdate methods on this GameObject each frame, passing the
			// current tweened value.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 2f, "time", 1f, "onupdate", "OnUpdatePickupScanPvP"));
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "onupdate", "OnUpdatePickupColorPvP"));
			
			yield return new WaitForSeconds(1f);
			
			moveEffectScreenMaterial.shader = screenEffectCacheShader;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "onupdate", "OnUpdatePickupMovePvP"));
			
			yield return new WaitForSeconds(1f);
			
			
			// The highlight colour is tweened back from 1 to 0 before input is unlocked.
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "OnUpdatePickupColorPvP"));
			yield return new WaitForSeconds(1f);
			
			
			
			
			GridInput.Instance.Unlock();
			
			
			GameUI.Instance.Unlock();
			
			GridFacade.Instance.StartNormal();
			
			// shaderの差し替えを戻す
			foreach(var materials in swapMaterials)
			{
				foreach(Material mat in materials.Value)
				{
					if (!mat){ continue; }
					// Every recorded material is matched again by its original shader name, and
					// destroyed materials are skipped.
					mat.shader = Shader.Find(materials.Key);
				}
			}
			
			foreach(Building building in targetBuildings)
			{
				if (!building){ continue; }
				building.sprite.EachSegment((ss) => ss.SetColor(Color.white, new ColorEffect(0f, 0f)));
			}
			
			if (onComplete != null)
				onComplete();
		}
	}
}

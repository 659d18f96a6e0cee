/*
 * Replaces a mob's visual with a model instantiated from its asset bundle. It first removes the
 * mob's transform and renderer from layered batching, then loads the bundle named by the
 * definition's file name. The normal path runs InitMob, then fades the mob in and resets its
 * scale. The gacha path uses a given definition and InitMobForGacha instead.
 */
namespace President.Grid {
	using System;
	using System.Collections;
	using UnityEngine;
	using Action = System.Action;
	using Hashtable = System.Collections.Hashtable;
	using Vector2 = UnityEngine.Vector2;
	
	public partial class Mob: MobStateHolder, ITapHandler {
		
		public void LoadMobModel(System.Action<bool> onComplete)
		{
			Batchings.LayeredBatchingManager.Instance.EraseTransform(this.transform);
			Batchings.LayeredBatchingManager.Instance.EraseRenderer(this.renderer);
			
			var bundleName = def.fileName;
			
			AssetManager.Instance.LoadAssetBundle(Def.MOB_FILE_PATH, bundleName, null, (holder) => {
				if (holder.asset == null)
				{
					Logger.Error("AssetBundle is not found : " + def.fileName);
					if (onComplete != null) onComplete(false);
					return;
				}
				
				// If the mob was destroyed while the bundle loaded, the callback returns without
				// calling onComplete.
				if (this == null || this.gameObject == null)
				{
					return;
				}
				
				var mobObj = (GameObject)Instantiate(holder.asset);
				
				// A failed InitMob reports false, and the mob is not faded in.
				if (!InitMob(mobObj, start, index))
				{
					if (onComplete != null) onComplete(false);
					return;
				}

				FadeIn();
				// Scale is reset to one after init, so the new model appears at unit size.
				transform.localScale = UnityEngine.Vector3.one;
				
				if (onComplete != null) onComplete(true);
			});
		}
		
		
		public void LoadMobModelForGacha(Models.Defs.MobDef mobdef, System.Action<bool> onComplete)
		{
			// When the batching manager does not exist, nothing is loaded and onComplete is never
			// called.
			if (!Batchings.LayeredBatchingManager.Exists) return;
			Batchings.LayeredBatchingManager.Instance.EraseTransform(this.transform);
			Batchings.LayeredBatchingManager.Instance.EraseRenderer(this.renderer);
			
			var bundleName = mobdef.fileName;
			
			AssetManager.Instance.LoadAssetBundle(Def.MOB_FILE_PATH, bundleName, null, (holder) => {
				if (holder.asset == null)
				{
					Logger.Error("AssetBundle is not found : " + mobdef.fileName);
					if (onComplete != null) onComplete(false);
					return;
				}
				
				if (this == null || this.gameObject == null)
				{
					return;
				}
				
				var mobObj = (GameObject)Instantiate(holder.asset);
				// Gacha mobs report success without any check of the init result, and they do not
				// fade in.
				InitMobForGacha(mobObj, mobdef);
				if (onComplete != null) onComplete(true);
			});
		}
		
	}
	
}

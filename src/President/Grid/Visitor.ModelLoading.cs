/*
 * Loads the visitor character bundle and instantiates the model under this object, turned to face
 * backward. It assigns the animator controller and puts the cloth and skin textures and the
 * default shader on the skinned mesh. It tints the skin and hooks animation events. The callback
 * receives this visitor, the holder and a failure flag, and CompleteLoad follows.
 */
namespace President.Grid
{
	using System;
	using UnityEngine;
	
	
	public partial class Visitor : MonoBehaviour, ITapHandler
	{
		public void LoadModel(Action<Visitor, MultiAssetBundleHolder, bool> onComplete)
		{
			// The returned holder is stored at once, before the load callback runs.
			currentHolder = AssetManager.Instance.LoadAssetBundle(Def.CHARACTER_FILE_PATH, "Visitor", null, (obj) =>
			{
				var multiHolder = obj as MultiAssetBundleHolder;
				if (multiHolder != null)
				{
					// A visitor destroyed during the load reports failure with null arguments, and
					// CompleteLoad is not called.
					if (this == null || gameObject == null)
					{
						onComplete.SafeInvoke((Visitor)null, (MultiAssetBundleHolder)null, true);
						return;
					}
					
					m_multiHolder = multiHolder;
					var mobj = (GameObject)Instantiate(multiHolder.asset);
					var t = mobj.transform;
					t.parent = this.transform;
					t.localPosition = Vector3.zero;
					// The model is rotated 180 degrees about the up axis under its parent.
					t.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
					
					m_modelObject = mobj;
					
					var anim = this.animator;
					if (anim != null)
					{
						anim.runtimeAnimatorController = Resources.Load("MapCharacter/VisitorAnim") as RuntimeAnimatorController;
						anim.applyRootMotion = true;
					}
					
					var smr = mobj.GetComponentInChildren<SkinnedMeshRenderer>();
					
					if (smr != null)
					{
						int clothIndex = GetClothMaterialIndex();
						int skinIndex = GetSkinMaterialIndex();
						
						// A missing texture is only logged, and setup goes on with a null main
						// texture.
						smr.materials[clothIndex].mainTexture = multiHolder.LoadAsset<Texture2D>(clothTexturePath);
						if (smr.materials[clothIndex].mainTexture == null)
						{
							logger.Error("Visitor texture is not found : " + clothTexturePath);
						}
						
						smr.materials[clothIndex].shader = Singleton<MobController>.Instance.DefaultShader;
						
						smr.materials[skinIndex].mainTexture = multiHolder.LoadAsset<Texture2D>(skinTexturePath);
						if (smr.materials[skinIndex].mainTexture == null)
						{
							logger.Error("Visitor texture is not found : " + skinTexturePath);
						}
						
						smr.materials[skinIndex].shader = Singleton<MobController>.Instance.DefaultShader;
						
						// スキン用のカラー
						smr.materials[skinIndex].SetColor("_Color", skinColor);
						
						
						SaveModelDefaultBones(smr);
					}
					
					if (anim != null)
					{
						var evrecv = anim.gameObject.AddComponent<VisitorAnimationEventReceiver>();
						evrecv.onEvent += OnAnimEvent;
						
						// Root Motionがあるアニメーションに変更
						anim.applyRootMotion = true;
					}
					
					// The caller is notified before CompleteLoad runs.
					onComplete.SafeInvoke(this, multiHolder, false);
					
					CompleteLoad();
				}
				else
				{
					// A holder that is not a MultiAssetBundleHolder counts as a failure, yet
					// CompleteLoad still runs.
					onComplete.SafeInvoke((Visitor)null, (MultiAssetBundleHolder)null, true);
					CompleteLoad();
				}
			});
		}
	}
}

/*
 * Builds and keeps up the 3D visual of one grid building. Present or PresentSlab instantiates the
 * base prefab once, builds one SpriteSegment per divided mesh, and sets up the collider and
 * balloon root. They then reapply offset, rotation, scale, color, visibility and selection, in
 * that order. Color is the product of all the building's color providers, and bursts of changes
 * are folded into one deferred ApplyColor per frame. Visibility joins the GameObject's active
 * state, the model's flag and the current lightweight state. It is cached in m_visibility and
 * drives segments, model renderers and combined skinned renderers. Asset changes restart the state
 * machine at InitialState, and release or destroy tears everything down and unsubscribes.
 */
#define ERROR_LOG_ENABLED

using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using President.Assets;
using President.Grid.SpriteControllerStates;
using President.Grid;
using President.SpritePacker;
using Core;

namespace President.Grid
{
	public class SpriteController : BuildingHandler, IHasStateHolder, IColorProvider
	{
		static readonly Logger logger = new Logger("ingame.grid.sprite_controller");

		public static readonly bool UsePacker = true;
		public static readonly bool UseBatcher = true;
		public static readonly bool DisableUnloading = true;

		private StateHolder m_stateHolder = new StateHolder();
		/// <summary>
		/// Drawn in Awake and again on promotion or rank-up, then XORed into the seed in
		/// ToggleActiveObjects. The same draw therefore keeps giving the same active child
		/// variants.
		/// </summary>
		private int m_randomKey;
		private GameObject m_sprite;
		private MeshCollider m_collider;

		/// <summary>
		/// The collider's scale and position are stored even before the collider exists, so
		/// SetupBase can apply them when it creates it.
		/// </summary>
		private Vector3 m_collderScale = Vector3.one;

		private Vector3 m_collderPosition = Vector3.zero;

		private SkinnedMeshCombiner m_combiner;

		private List<SpriteSegment> m_spriteSegments = new List<SpriteSegment>();

		private Vector2 m_offset;
		/// <summary>
		/// Each setter below writes through to the sprite transform and marks every segment dirty
		/// so the segments rebuild.
		/// </summary>
		public Vector2 offset {
			get {
				return m_offset;
			}
			set {
				m_offset = value;
				UpdateOffset();
				SetDirty();
			}
		}

		private ColorContainer m_colorContainer = new ColorContainer();
		public Color color {
			get {
				return m_colorContainer.mulColor;
			}
			set {
				m_colorContainer.mulColor = value;
			}
		}

		/// <summary>
		/// True only when the multiplied provider alpha is fully opaque. For example, one provider
		/// with alpha 0.5 makes this false.
		/// </summary>
		public bool permitAnimation {
			get {
				var color = GetProvidedColor();
				return color.first.a >= 1f;
			}
		}

		private Vector3 m_scale = Vector3.one;
		public Vector3 scale {
			get {
				return m_scale;
			}
			set {
				m_scale = value;
				UpdateScale();
				SetDirty();
			}
		}

		public void SetScale(Vector3 scale)
		{
			this.scale = scale;
		}

		/// <summary>
		/// Computed in UpdateScale and added to m_offset in UpdateOffset, so scaling stays centred
		/// on the building footprint.
		/// </summary>
		private Vector2 m_scaleCenterOffset;

		private Quaternion m_rotation;
		public Quaternion rotation {
			get {
				return m_rotation;
			}
			set {
				m_rotation = value;
				UpdateRotation();
				SetDirty();
			}
		}

		public RendererHook hook {
			get {
				return building.hook;
			}
		}

		private Material _characterMaterial;
		private Material _objectMaterial;
		/// <summary>
		/// Loaded from Resources on first use and cached. A null load result is retried on the next
		/// access.
		/// </summary>
		private Material characterMaterial { get { if(_characterMaterial == null) { _characterMaterial = Resources.Load("Materials/CB_anim_Character_001") as Material; } return _characterMaterial; } }
		private Material objectMaterial { get { if(_objectMaterial == null) _objectMaterial = Resources.Load("Materials/CB_anim_Object_001") as Material; return _objectMaterial; } }


		private AssetLocation m_baseAsset;
		private AssetLocation m_materialAsset;

		public bool skinmeshesVisible {
			get {
				return m_skinmeshesVisible;
			}
			// Forcing the update makes the combined skinned renderers follow the new flag at once.
			set {
				m_skinmeshesVisible = value;
				UpdateVisibility(forced: true);
			}
		}

		public Rect spriteRect { get; private set; }
		public MeshCollider Collider { get { return m_collider; } }

		public AssetLocation baseAsset {
			get {
				return this.m_baseAsset;
			}
		}
		public AssetLocation materialAsset {
			get {
				return this.m_materialAsset;
			}
		}

		public bool hasSprite { get { return this.m_sprite != null; } }

		private bool m_skinmeshesVisible = true;

		/// <summary>
		/// Null means "not yet applied", as after Discard. The next UpdateVisibility then always
		/// runs, and ApplyColor treats null as visible.
		/// </summary>
		private bool? m_visibility;

		private float baseAssetMinY;

		private TroubleEffectController troubleEffectController;

		IStateHolder IHasStateHolder.GetStateHolder()
		{
			return m_stateHolder;
		}

		ColorContainer IColorProvider.color {
			get {
				return m_colorContainer;
			}
		}

		/// <summary>
		/// Buildings not configured to unload always show; the others follow the renderer hook's
		/// visibility.
		/// </summary>
		public bool shouldShow { get { return !building.config.unload || hook.visible; } }

		/// <summary>
		/// These subscriptions must stay paired with the removals in OnReleaseImpl, or handlers
		/// pile up across reuse.
		/// </summary>
		public override void Initialize(IBuildingModel model)
		{
			foreach (var colorProvider in building.colorProviders)
				colorProvider.color.OnChange += HandleChangeColor;
			if (hook != null)
				hook.OnChangeState += ToggleSpriteState;
		}

		private int m_lastColorChanged = -1;

		/// <summary>
		/// Several provider changes in the same frame schedule only one deferred ApplyColor. For
		/// example, three changes in one frame give one call. The Unity bool check skips the call
		/// if this component was destroyed before it runs.
		/// </summary>
		private void HandleChangeColor(ColorContainer container)
		{
			var frame = Time.frameCount;
			if (m_lastColorChanged != frame) {
				DelayedCall.Schedule(() => {
					if (this)
						ApplyColor();
				});

				m_lastColorChanged = frame;
			}
		}

		public void ReplaceSegments()
		{
			EachSegment(x => x.Replace());
		}

		public void SetDirty()
		{
			EachSegment(x => x.SetDirty());
		}

		public void SetColliderScale(Vector3 scale)
		{
			m_collderScale = scale;
			if (m_collider != null) {
				m_collider.transform.localScale = scale;
			}
		}

		public void SetColliderPosition(Vector3 pos)
		{
			m_collderPosition = pos;
			if (m_collider != null) {
				m_collider.transform.localPosition = pos;
			}
		}

		public void DiscardSegments()
		{
			foreach (var segment in m_spriteSegments) {
				segment.Discard();
			}
			m_spriteSegments.Clear();
		}

		/// <summary>
		/// Destroying m_sprite makes the next SetupBase instantiate a fresh prefab. The collider is
		/// kept.
		/// </summary>
		public void Discard()
		{
			m_visibility = null;
			DiscardSegments();

			if (m_sprite)
			{
				Object.Destroy(m_sprite);
				m_sprite = null;
			}
		}

		protected void Awake()
		{
			TakeRandomKey();
			LightWeightStateExtensions.LState(this).Enter<EmptyState>();
		}

		private void TakeRandomKey()
		{
			// The integer overload excludes the upper bound, so keys range from 0 to 9998.
			m_randomKey = Random.Range(0, 9999);
		}

		private SpriteSegment CreateSegment(Transform parent, DevidedMesh mesh, BuildingMaterialAsset material, Slab slab)
		{
			return SpriteSegment.Create(parent, mesh, material, slab, building.config.batched);
		}

		/// <summary>
		/// Works the same way as Present, but takes no material and gives each segment the slab at
		/// its mesh index. SetupBase must run first because SetupRenderers reads m_sprite.
		/// </summary>
		public void PresentSlab(AssetHolder baseHolder, SlabbedSpriteHolder holder)
		{
			if (baseHolder.asset == null)
				return;

			var baseAsset = baseHolder.asset as BuildingBaseAsset;

			SetupBase(baseAsset);
			SetupRenderers(m_sprite.transform, baseAsset, null, holder);
			UpdateOffset();
			UpdateRotation();
			UpdateScale();
			ApplyColor();
			UpdateVisibility(forced: true);
			UpdateSelection();
		}

		private void SetupRenderers(Transform parent, BuildingBaseAsset baseAsset, BuildingMaterialAsset material, SlabbedSpriteHolder slabbedSpriteHolder)
		{
			DiscardSegments();
			// The segments are parented under m_sprite. When a slab holder is given, its slabs
			// array needs at least as many entries as devidedMeshes.
			for (var i = 0; i < baseAsset.devidedMeshes.Length; i++) {
				var mesh = baseAsset.devidedMeshes[i];
				var segment = CreateSegment(m_sprite.transform, mesh, material, slabbedSpriteHolder?.slabs[i]);
				m_spriteSegments.Add(segment);
			}
		}

		private void SetupBase(BuildingBaseAsset baseAsset)
		{
			// Once a sprite exists, later Present calls only rebuild segments and reapply
			// transforms. The prefab, collider, balloon, materials and combiner stay as they are.
			if (m_sprite != null)
				return;

			var prefab = UnityUtils.Instantiate(baseAsset.prefab);
			baseAssetMinY = baseAsset.MinY;

			m_sprite = prefab.gameObject;
			Object.Destroy(prefab);
			// In lower mode every prefab child is removed. The children are collected into a queue
			// first and destroyed afterwards, so the transform is not changed while it is being
			// enumerated. The combiner is also skipped in this mode.
			if (BuildingModel.isLower) {
				Queue<GameObject> queue = new Queue<GameObject>();
				foreach (Transform child in m_sprite.transform)
				{
					queue.Enqueue(child.gameObject);
				}
				while (queue.Count > 0)
				{
					Object.Destroy(queue.Dequeue());
				}
			}
			m_sprite.gameObject.SetLayerRecursively(gameObject.layer);
			m_sprite.transform.parent = transform;
			m_sprite.transform.localPosition = Vector3.zero;
			m_sprite.transform.localScale = Vector3.one;
			m_sprite.transform.localRotation = Quaternion.identity;
			// The collider is created once, lives on across Discard, and takes the stored position
			// and scale.
			if (m_collider == null)
			{
				GameObject gameObject = new GameObject("Collider");
				this.m_collider = gameObject.AddComponent<MeshCollider>();
				this.m_collider.transform.parent = this.transform;
				this.m_collider.transform.localPosition = m_collderPosition;
				this.m_collider.transform.localScale = this.m_collderScale;
				this.m_collider.transform.localRotation = Quaternion.identity;
			}

			m_collider.UpdateSharedMesh(baseAsset.baseMesh);
			building.balloonRoot.localPosition = baseAsset.balloonPosition;
			building.balloonRoot.localScale = Vector3.one;
			building.balloonRoot.localRotation = Quaternion.identity;
			// This must follow the local placement above, because RepositionBalloonZ reads the
			// balloon's world position.
			RepositionBalloonZ();

			SetDefaultMaterial();

			// The combiner's CombinedRenderers are handled separately from the model renderers in
			// ApplyColor and UpdateVisibility.
			if (!BuildingModel.isLower) {
				m_combiner = SkinnedMeshCombiner.Acquire(m_sprite.gameObject);
				if (m_combiner) {
					m_combiner.Combine();
				}
			}

			ToggleActiveObjects();
		}

		/// <summary>
		/// Only direct children named as two integers joined by an underscore count. For each
		/// group, paramDef picks one part with a seeded random. The name is rebuilt with a
		/// two-digit group and a three-digit part, so group 1, part 3 becomes "01_003". Only exact
		/// name matches are activated. Children with two non-numeric pieces are gathered but always
		/// deactivated. If the model is not a BuildingModel, every gathered child is deactivated.
		/// </summary>
		private void ToggleActiveObjects()
		{
			if (m_sprite == null) {
				return;
			}
			BuildingParameterDef paramDef = building.model.buildingParam;
			if (paramDef.HasActiveObject()){
				// 子要素名に適応する文字列が含まれているか	
				HashSet<Transform> allChildren = new HashSet<Transform>();
				Dictionary<int, List<int>> chooseList = new Dictionary<int, List<int>>();
				foreach (Transform child in m_sprite.transform) {
					string[] arr = child.name.Split ('_');
					if (arr.Length != 2)
						continue;

					int group = 0;
					int part = 0;
					allChildren.Add (child);
					if (int.TryParse (arr [0], out group) && int.TryParse (arr [1], out part)) {
						if (!chooseList.ContainsKey (group))
							chooseList [group] = new List<int> ();
						chooseList [group].Add (part);
					}
				}

				HashSet<string> active = new HashSet<string>();
				if (building.model is BuildingModel) {
					foreach (var kv in chooseList)
					{
						int parts = paramDef.ChooseActiveObject (kv.Value, new System.Random (Session.current.key ^ building.buildingModel.hash.GetHashCode() ^ this.m_randomKey)); 
						active.Add (string.Format ("{0:00}_{1:000}", kv.Key, parts));
                    }
				}

				foreach (Transform child in allChildren) {
					if (active.Contains (child.name)) {
						child.gameObject.SetActiveWeak (true);
					} else {
						child.gameObject.SetActiveWeak (false);
					}
				}
			}
		}

		public void RepositionBalloonZ()
		{
			var pos = building.balloonRoot.transform.position;
			// Worked example: with world y of 10 and baseAssetMinY of -2, z becomes -3992. Objects
			// placed higher on screen therefore get a larger z.
			pos.z = -4000f + pos.y + baseAssetMinY;
			building.balloonRoot.transform.position = pos;
			// The TroubleEffectController lookup is cached after it is first found.
			if (troubleEffectController == null)
				troubleEffectController = GetComponent<TroubleEffectController>();
			if (troubleEffectController != null)
				troubleEffectController.RepositionZ();
		}

		public void Present(AssetHolder baseHolder, AssetHolder materialHolder)
		{
			if (baseHolder.asset == null)
				return;

			var baseAsset = baseHolder.asset as BuildingBaseAsset;
			var material = materialHolder.asset as BuildingMaterialAsset;

			SetupBase(baseAsset);
			SetupRenderers(m_sprite.transform, baseAsset, material, null);
			UpdateOffset();
			UpdateRotation();
			UpdateScale();
			ApplyColor();
			UpdateVisibility(forced: true);
			UpdateSelection();
		}

		public void EachSegment(System.Action<SpriteSegment> callback)
		{
			foreach (var segment in m_spriteSegments) {
				callback(segment);
			}
		}

		public void EachModelRenderer(System.Action<MeshRenderer> callback)
		{
			if (m_sprite == null) {
				return;
			}
			// The renderers are fetched fresh on every call. Objects named "_sprite" are the
			// overlays from UpdateSelection and Highlight, and they are excluded so color and
			// visibility changes leave them alone.
			var modelRenderers = m_sprite.GetComponentsInChildren<MeshRenderer>();
			foreach (var renderer in modelRenderers) {
				if (renderer.gameObject.name.StartsWith ("_sprite"))
					continue;
				
				callback(renderer);
			}
		}

		List<MeshRenderer> m_selectionRenderers = new List<MeshRenderer>();

		/// <summary>
		/// Starts from white with zero effects and multiplies mulColor while summing whiteAdd and
		/// gray. For example, two providers with alpha 0.5 give alpha 0.25, and gray values of 0.3
		/// and 0.4 give 0.7.
		/// </summary>
		protected STuple<Color, ColorEffect> GetProvidedColor()
		{
			var color = Color.white;
			var white = 0f;
			var gray = 0f;
			foreach (var provider in building.colorProviders) {
				color *= provider.color.mulColor;
				white += provider.color.whiteAdd;
				gray += provider.color.gray;
			}
			return STuple.Create(color, new ColorEffect(white, gray));
		}

		/// <summary>
		/// A renderer whose shared material name contains CB_anim_Character_001 gets the character
		/// material. Every other renderer, including one with a null material, gets the object
		/// material.
		/// </summary>
		private void SetDefaultMaterial() {
			var renderers = m_sprite.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (var renderer in renderers) {
				if (renderer != null) {
					if (renderer.sharedMaterial != null && renderer.sharedMaterial.name.Contains ("CB_anim_Character_001")) {
						renderer.sharedMaterial = characterMaterial;
					} else {
						renderer.sharedMaterial = objectMaterial;
					}
				}
			}
		}

		/// <summary>
		/// Each skinned renderer's shader, _Mono value and color are compared with its default.
		/// isSame is overwritten for each renderer, and the loop stops at the first mismatch. When
		/// everything matches, or there are no renderers, the shared defaults are reassigned and
		/// the method returns true. Renderers with a null material keep the previous result.
		/// </summary>
		private bool TryResetMaterial() {
			var isSame = true;
			var renderers = m_sprite.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (var renderer in renderers) {
				if (renderer != null && renderer.sharedMaterial != null) {
					if (renderer.sharedMaterial.name.Contains ("CB_anim_Character_001")) {
						isSame = (renderer.sharedMaterial.shader == characterMaterial.shader) && (renderer.sharedMaterial.GetFloat ("_Mono") == characterMaterial.GetFloat ("_Mono")) && (renderer.sharedMaterial.color == characterMaterial.color);
					} else {
						isSame = (renderer.sharedMaterial.shader == objectMaterial.shader) && (renderer.sharedMaterial.GetFloat ("_Mono") == objectMaterial.GetFloat ("_Mono")) && (renderer.sharedMaterial.color == objectMaterial.color);
					}
				}
				if ( ! isSame)
					break;
			}
			if (isSame) {
				SetDefaultMaterial ();
				return true;
			}
			return false;
		}


		/// <summary>
		/// The early return comes after computing the color, so a missing sprite touches nothing.
		/// The shaders are looked up by name on every call.
		/// </summary>
		private void ApplyColor()
		{
			var color = GetProvidedColor();
			var c = color.first;
			var ac = color.second;
			if (!m_sprite)
				return;

			var objectShader = Shader.Find ("President/Grid3DObject");
			var characterShader = Shader.Find ("Custom/Mob/BuildingInside");

			EachSegment(x => x.SetColor(c, ac));
			EachModelRenderer(delegate(MeshRenderer renderer) {
				if (renderer != null && renderer.sharedMaterial != null) {
					if (renderer.sharedMaterial.name.Contains ("CB_anim_Character_001")) {
						// Reading renderer.material makes a per-renderer material instance. Writes
						// happen only when the shared value differs, so unchanged renderers keep
						// sharing.
						if (renderer.sharedMaterial.shader != characterShader) {
							renderer.material.shader = characterShader;
						}
					} else {
						if (renderer.sharedMaterial.shader != objectShader) {
							renderer.material.shader = objectShader;
						}
					}

					if (renderer.sharedMaterial.GetFloat ("_Mono") != ac.gray) {
						renderer.material.SetFloat ("_Mono", ac.gray);
					}

					if (renderer.sharedMaterial.color != c) {
						renderer.material.color = c;
					}

					// A renderer is enabled when alpha is above 0.05 and visibility is not false.
					// For example, alpha 0.03 hides it even when visible.
					var enable = c.a > 0.05 && (!m_visibility.HasValue || m_visibility.Value);
					if (renderer.enabled != enable) {
						renderer.enabled = enable;
					}
					renderer.gameObject.tag = "ProtectFromBackbuildingView";
				}
			});

			if (m_combiner != null) {
				foreach (var renderer in m_combiner.CombinedRenderers) {
					if (renderer.sharedMaterial.name.Contains ("CB_anim_Character_001")) {
						if (renderer.sharedMaterial.shader != characterShader) {
							renderer.material.shader = characterShader;
						}
					} else {
						if (renderer.sharedMaterial.shader != objectShader) {
							renderer.material.shader = objectShader;
						}
					}

					if (renderer.sharedMaterial.GetFloat ("_Mono") != ac.gray) {
						renderer.material.SetFloat ("_Mono", ac.gray);
					}

					if (renderer.sharedMaterial.color != c) {
						renderer.material.color = c;
					}

					// The condition binds before the ternary. A visible, opaque combined renderer
					// still follows skinmeshesVisible, and otherwise it is disabled.
					var enable = c.a > 0.05 && (!m_visibility.HasValue || m_visibility.Value) ? skinmeshesVisible : false;
					if (renderer.enabled != enable) {
						renderer.enabled = enable;
					}
					renderer.gameObject.tag = "ProtectFromBackbuildingView";
				}
			}

			// Runs after the instance writes, so a color that is back at its defaults swaps the
			// skinned renderers back to the shared materials.
			TryResetMaterial();

			var animations = m_sprite.GetComponentsInChildren<Animation>();
			foreach (var animation in animations) {
				// Animations run only at near-full opacity, which freezes them while the building
				// fades.
				if (c.a >= 0.95f) {
					animation.enabled = true;
				} else {
					animation.enabled = false;
				}
			}
		}
		
		private void UpdateOffset()
		{
			if (m_sprite) {
				m_sprite.transform.localPosition = (Vector3)(m_offset + m_scaleCenterOffset);
			}
		}

		private void UpdateRotation()
		{
			if (m_sprite) {
				m_sprite.transform.localRotation = m_rotation;
			}
		}

		/// <summary>
		/// The shift keeps a scaled building centred on its footprint. For example, with shape.x of
		/// 4 and scale.x of 1.2, offsetX is -(2 - 0.5) × 0.2 × gridOffsetX, or -0.3 × gridOffsetX.
		/// A scale of 1 gives zero shift.
		/// </summary>
		private void UpdateScale()
		{
			if (m_sprite) {
				m_sprite.transform.localScale = m_scale;
				if (building != null && building.buildingModel != null) {
					var gridOffsetX = GridFacade.offsetX.x + GridFacade.offsetY.x;
					var gridOffsetY = GridFacade.offsetX.y - GridFacade.offsetY.y;
					var offsetX = -(building.buildingModel.shape.x / 2 - 0.5f) * (m_scale.x - 1f) * gridOffsetX;
					var offsetY = -(building.buildingModel.shape.y / 2 - 0.5f) * (m_scale.y - 1f) * gridOffsetY;
					m_scaleCenterOffset = new Vector2(offsetX, offsetY);
				} else {
					m_scaleCenterOffset = Vector2.zero;
				}
				UpdateOffset();
			}			
		}

		public void UpdateVisibility()
		{
			UpdateVisibility(false);
		}

		/// <summary>
		/// The work is skipped when the computed value equals the cached one and forced is false.
		/// (bool)gameObject is false for a destroyed object. Every applied change emits
		/// SPRITE_CHANGED, and combined renderers also require skinmeshesVisible.
		/// </summary>
		public void UpdateVisibility(bool forced)
		{
			var value = (bool)gameObject && gameObject.activeInHierarchy && building.model.visible && IsVisibleState();
			if (m_visibility != null && m_visibility == value && !forced)
				return;

			EachSegment(x => x.SetActive(value));
			EachModelRenderer(x => x.enabled = value);
			if (m_combiner != null) {
				foreach (var renderer in m_combiner.CombinedRenderers) {
					renderer.enabled = skinmeshesVisible && value;						
				}
			}
			m_visibility = value;

			if (building.buildingModel != null)
				building.buildingModel.Emit(BuildingModel.EventType.SPRITE_CHANGED, value);
		}

		/// <summary>
		/// Earlier overlays are destroyed first. A selected building then gets a non-batched copy
		/// of each segment with the selected shader, placed 10 above the highest segment Z. maxZ
		/// starts at 0, so negative segment offsets give a Z of 10.
		/// </summary>
		public void UpdateSelection()
		{
			foreach (var render in m_selectionRenderers) {
				if (render)
					Object.Destroy(render.gameObject);
			}
			m_selectionRenderers.Clear();

			if (m_sprite != null && building.selected) {
				var maxZ = 0f;
				EachSegment(x => maxZ = (maxZ < x.GetZOffset())? x.GetZOffset() : maxZ);

				EachSegment(delegate(SpriteSegment x) {
					var sprite = x.CreateNonBatched().gameObject;

					sprite.name = "_sprite";
					sprite.transform.LocalZ(maxZ + 10f);

					sprite.renderer.material.shader = Shader.Find("President/GridSpriteSelected");

					m_selectionRenderers.Add(sprite.renderer as MeshRenderer);
				});
			}
		}

		/// <summary>
		/// Builds the same overlays as selection, but each one destroys itself after time seconds.
		/// They are also listed in m_selectionRenderers, so UpdateSelection can remove them early,
		/// and ones already destroyed are skipped there.
		/// </summary>
		public void Highlight(float time)
		{
			var maxZ = 0f;
			EachSegment(x => maxZ = (maxZ < x.GetZOffset())? x.GetZOffset() : maxZ);

			EachSegment(delegate(SpriteSegment x) {
				var sprite = x.CreateNonBatched().gameObject;

				sprite.name = "_sprite";
				sprite.transform.LocalZ(maxZ + 10f);

				sprite.renderer.material.shader = Shader.Find("President/GridSpriteSelected");

				m_selectionRenderers.Add(sprite.renderer as MeshRenderer);

				Object.Destroy(sprite, time);
			});
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			var model = evt.source;
			// A new base asset stores both locations and restarts at InitialState. On promotion or
			// rank-up, a new key is drawn, and only buildings with active objects restart to pick
			// a new variant. Visibility is rechecked in every case.
			if (!model.baseAsset.Equals (m_baseAsset)) {
				m_baseAsset = model.baseAsset;
				m_materialAsset = model.materialAsset;
				var sm = LightWeightStateExtensions.LState<SpriteController>(this);
				sm.Enter<InitialState>();
			} else if (evt.type == BuildingModel.EventType.PROMOTION_COMPLETE || evt.type == BuildingModel.EventType.RANKUP) {
				TakeRandomKey();
				if (this.building.model.buildingParam.HasActiveObject()) {
					this.m_baseAsset = model.baseAsset;
					this.m_materialAsset = model.materialAsset;
					LightWeightStateExtensions.LState<SpriteController>(this).Enter<InitialState>();
				}
			}
			UpdateVisibility();
		}

		/// <summary>
		/// Unlike OnUpdateBuilding, this always restarts, even when the locations are unchanged.
		/// </summary>
		public void ChangeSprite(AssetLocation baseA, AssetLocation materialA)
		{
			this.m_baseAsset = baseA;
			this.m_materialAsset = materialA;
			var sm = LightWeightStateExtensions.LState<SpriteController>(this);
			sm.Enter<InitialState>();
		}

		/// <summary>
		/// This is ignored for buildings that don't unload, and otherwise passes the work to the
		/// current state. Exceptions are logged here instead of going back into the hook's event.
		/// </summary>
		void ToggleSpriteState()
		{
			try {
				if (!(building.config.unload))
				{
					return;
				}

				var state = LightWeightStateExtensions.GetCurrentLState<SpriteController>(this) as SpriteControllerStates.Base;
				if (state != null)
				{
					state.ToggleSpriteState();
				}
			} catch (System.Exception ex){
				ExceptionDebugger.DetectUnsupportedException(ex);
				logger.Error("error: {0}", ex );
			}
		}

		bool IsVisibleState()
		{
			var state = LightWeightStateExtensions.GetCurrentLState<SpriteController>(this) as SpriteControllerStates.Base;
			// With no lightweight state, the error is logged and the sprite is treated as hidden.
			if (state == null)
			{
				logger.Error("{0}, {1}", this.name, StateMachineExtensions.GetCurrentState<SpriteController>(this));
				return false;
			}

			return state.isVisible;
		}

		/// <summary>
		/// Active status is part of the visibility value, so it is recomputed on enable and
		/// disable. The model check covers calls made before Initialize.
		/// </summary>
		protected void OnEnable()
		{
			if (building.model != null)
				UpdateVisibility();
		}
		protected void OnDisable()
		{
			if (building.model != null)
				UpdateVisibility();
		}
		protected void OnDestroy()
		{
			this.Discard();
			LightWeightStateExtensions.LState<SpriteController>(this).Leave();
			if (this.hook != null)
				this.hook.OnChangeState -= ToggleSpriteState;
		}
		public override bool DispatchMultiple()
		{
			return false;
		}
		protected override void OnReleaseImpl()
		{
			// Clearing the locations makes the next OnUpdateBuilding with an asset see a change
			// and restart the state machine.
			m_baseAsset = null;
			m_materialAsset = null;

			Discard();

			foreach (var colorProvider in building.colorProviders)
				colorProvider.color.OnChange -= HandleChangeColor;
			if (hook != null)
				hook.OnChangeState -= ToggleSpriteState;

			LightWeightStateExtensions.LState<SpriteController>(this).Enter<EmptyState>();
		}

		/// <summary>
		/// Hands the current NormalState holder to the caller and detaches it from the state. Null
		/// is returned in any other state. RestoreHolderTemporary reattaches it only if the
		/// controller is still in NormalState.
		/// </summary>
		public BuildingSpriteHolder ReleaseHolderTemporary()
		{
			var state = LightWeightStateExtensions.GetCurrentLState<SpriteController>(this) as NormalState;
			if (state != null) {
				var holder = state.holder;
				state.holder = null;
				return holder;
			}
			return null;
		}

		public void RestoreHolderTemporary(BuildingSpriteHolder holder)
		{
			var state = LightWeightStateExtensions.GetCurrentLState<SpriteController>(this) as NormalState;
			if (state != null) {
				state.holder = holder;
			}
		}
	}
}

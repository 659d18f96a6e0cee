/*
 * Drives one visiting character on the grid. Create instantiates a shell prefab and requests the
 * character's model bundle; when the holder arrives it builds the model, textures and tints its
 * materials, saves its rest pose and reports through the onComplete callback and OnCompleteLoad.
 * After loading, behaviour runs through the StateManager: MoveTo, RescuePanic and SetCapsule store
 * their data on the visitor before entering a state. Taps go through OnTap, which Awake wires to a
 * fall-down request and a thank-you dialog. Every AssetRequester added here, including attachment
 * loads, is disposed when the object is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using President.Binders;
using President.Models;
using President.Models.Defs;
using President.ViewModels;

namespace President.Grid
{

public partial class Visitor : MonoBehaviour, ITapHandler
{
	/// <summary>
	/// Spine2 までの Transform の path。
	/// </summary>
	private const string SPINE2_PATH = "chr_null/Master_control/Reference/Hips/Spine/Spine1/Spine2";
	
	/// <summary>
	/// 左手の Transform の Path。
	/// root は SPINE2_PATH になる。
	/// </summary>
	public static readonly string LeftHandPath = SPINE2_PATH + "/LeftArm/LeftForeArm/LeftHand/LHandEnd";

	/// <summary>
	/// 右手の Transform の Path。
	/// root は SPINE2_PATH になる。
	/// </summary>
	public static readonly string RightHandPath = SPINE2_PATH + "/RightArm/RightForeArm/RightHand/RHandEnd";
	
	/// <summary>
	/// プレゼントを持つ際に使用する Transform のパス。
	/// </summary>
	public static readonly string GiftAttachPath = "gift_loc";

	static readonly Logger logger = new Logger("Visitor");

	[SerializeField]
	private AnimationCurve ScaleUpAnimation;

	/// <summary>
	/// Raised through CompleteLoad when a holder update in Create either builds the model or
	/// delivers a holder that is not a MultiAssetBundleHolder.
	/// </summary>
	public event Action OnCompleteLoad;

	/// <summary>
	/// Public multicast delegate. Awake adds RequestFallDown and then ThankYou, so both run in that
	/// order whenever it is invoked.
	/// </summary>
	public Action OnTap;

	[SerializeField]
	private Transform m_NameTextTrans;

	/// <summary>
	/// Always accepts taps.
	/// </summary>
	bool ITapHandler.RespondTo() { return true; }

	private VisitorModel m_model;

	/// <summary>
	/// Bundle holder the model came from. SetClothTexture loads replacement textures from it and
	/// does nothing while it is null.
	/// </summary>
	private MultiAssetBundleHolder m_multiHolder;
	private StateManager<Visitor> m_stateManager;
	/// <summary>
	/// Instantiated character model, set once by the load handler in Create. It is null until then,
	/// and several methods return early while it is null.
	/// </summary>
	private GameObject m_modelObject;
	public void AddAssetRequester(AssetRequester requester)
	{
		this.m_assetRequester.Add(requester);
	}

	/// <summary>
	/// Holds every pending asset load for this visitor. OnDestroy disposes each one and empties the
	/// list.
	/// </summary>
	private List<AssetRequester> m_assetRequester = new List<AssetRequester>();

	/// <summary>
	/// Deferred projection, so enumerating it reflects the requesters present at that moment, not
	/// at call time.
	/// </summary>
	public IEnumerable<AssetHolder> GetHolders()
	{
		return System.Linq.Enumerable.Select(this.m_assetRequester, delegate(AssetRequester req)
		{
			return req.holder;
		});
	}
	public void SetActiveNameText(bool flag)
	{
		m_NameTextTrans.gameObject.SetActive(flag);
	}
	/// <value>
	/// Visitor の文脈に紐づくモデルです。
	/// </value>
	public VisitorModel model
	{
		get { return m_model; }
		// Assigning a model rebuilds the view model from the new value and marks the context dirty
		// so bindings refresh. Without a BindingContext, only the field changes.
		set
		{
			m_model = value;

			BindingContext context = GetComponent<BindingContext>();

			if (context != null)
			{
				context.SetViewModel(new VisitorViewModel(m_model));
				context.SetDirty();
			}
		}
	}

	private Animator m_animator;

	/// <value>
	/// visitorの挙動を管理しているステートマネージャです。
	/// </value>
	public StateManager<Visitor> stateManager
	{
		get
		{
			return m_stateManager;
		}
	}
	public GameObject modelObject { get { return this.m_modelObject; } }
	/// <summary>
	/// Searches the children for the first Animator on first use and caches it. While that search
	/// returns null, each access searches again.
	/// </summary>
	public Animator animator { get { return this.m_animator ?? (this.m_animator = this.GetComponentInChildren<Animator>()); } }

	/// <summary>
	/// MoveTo, RescuePanic and RequestFallDown check this flag and do nothing while it is false.
	/// </summary>
	public Boolean isMovable { get; set; }

	private VisitorBalloon m_balloon;
	public VisitorBalloon balloon { get { return this.m_balloon; } }

	/// <summary>
	/// Adds a VisitorBalloon to the given object. A second call adds another component and replaces
	/// the reference.
	/// </summary>
	public void SetBalloonObject(GameObject obj)
	{
		this.m_balloon = obj.gameObject.AddComponent<VisitorBalloon>();
	}

	public BuildingModel currentBuildingModel { get; set; }

	private BuildingModel m_targetBuilding;
	public BuildingModel targetBuildingModel
	{
		get { return this.m_targetBuilding; }
		set { this.m_targetBuilding = value; }
	}

	public VisitorCapsule capsuleObject;

	/// <summary>
	/// The current state is whatever VisitorState component is attached; GetComponent returns the
	/// first one it finds.
	/// </summary>
	public VisitorState currentState
	{
		get { return this.GetComponent<VisitorState>(); }
	}

	// hasCapsule が false の場合にのみカプセルを付ける。
	// つけれた場合 true を返す。
	public Boolean SetCapsule(Int32 capsulId)
	{

		if (this.m_model.hasCapsule) return false;
		this.m_model.hasCapsule = true;
		this.m_model.capsuleId = capsulId;
	
		// Marks the binding dirty so the new capsule flag and id are pushed out, then enters the
		// hold state.
		this.GetComponent<BindingContext>().SetDirty();
		this.stateManager.Enter<VisitorHoldCapsule>();

		return true;
	}

	public void ClearCapsule()
	{
		// Resets only the model. The state machine and the capsuleObject reference are left
		// unchanged.
		this.m_model.hasCapsule = false;
		this.m_model.capsuleId = 0;
		this.GetComponent<BindingContext>().SetDirty();
	}

	protected void Awake()
	{
		// The state manager must exist before any move, rescue or capsule call, since those enter
		// states through it.
		this.m_stateManager = new StateManager<Visitor>(this);

		OnTap += RequestFallDown;
		OnTap += ThankYou;
	}

	protected void OnDestroy()
	{
		foreach (var requester in this.m_assetRequester)
		{
			// Disposes the model load and every attachment load alike.
			requester.Dispose();
		}

		this.m_assetRequester.Clear();
	}

	/// <summary>
	/// ターゲットとなるビルへ移動します。
	/// </summary>
	public void MoveTo(BuildingModel target)
	{
		// Road tiles are never a destination; the call is dropped without changing the target.
		if (target.isRoad) return;

		// Guard
		if (!this.isMovable) return;

		// The target is stored before Enter so it is already in place when the walk state starts.
		this.m_targetBuilding = target;

		this.stateManager.Enter<VisitorWalk>();
	}

	public void RescuePanic(BuildingModel panicBuilding)
	{
		VisitorHelpPanic helpPanic = this.GetComponent<VisitorHelpPanic>();
		// An attached VisitorHelpPanic means a rescue is already under way, so repeated calls are
		// ignored.
		if (helpPanic != null) return;

		if (!this.isMovable) return;

		this.m_targetBuilding = panicBuilding;
		this.stateManager.Enter<VisitorHelpPanic>();
	}

	public void SetMessage(string message)
	{
		// Reuses a message already under this visitor; otherwise it instantiates the prefab held
		// by the friend social manager.
		var visitorMessage = GetComponentInChildren<VisitorMessage>()
			?? UnityUtils.Instantiate(President.Networking.FriendSocialManager.Instance.visitorMessagePrefab);
		visitorMessage.ShowMessage(transform, model.name, message);
	}

	public IEnumerator ScaleAnimationByTap()
	{
		// Runs for 0.3 seconds and samples the curve at normalised time; for example, at 0.15 s
		// the curve is read at 0.5. The final line forces scale one, so the model ends at normal
		// size whatever the curve's last value is.
		float time = 0f;

		while (0.3f > time)
		{
			this.m_modelObject.transform.localScale = Vector3.one * this.ScaleUpAnimation.Evaluate(time / 0.3f);

			time += Time.deltaTime;

			yield return null;
		}

		this.m_modelObject.transform.localScale = Vector3.one;
	}

	public void RequestFallDown()
	{
		// Ignored while layer 0 plays a state tagged FallDown, when the visitor is the current
		// user, or while movement is locked.
		if (this.animator.GetCurrentAnimatorStateInfo(0).IsTag("FallDown") || this.model.id == Session.current.user.id || !this.isMovable)
		{
			return;
		}

		// The tap pop and sound start before the fall-down request is sent.
		this.TapReaction();

		Core.SocialFallDownExtensions.FallDownVisitor(Session.current.user, this);
	}

	public void VisitorTapGarbage(MobDef def)
	{
		Mob mobPrefab = Singleton<MobController>.Current.MobPrefab;
		var mob = UnityUtils.Instantiate(mobPrefab);
		mob.transform.parent = transform;
		// The init callback places the mob midway between the bottom-right and bottom-left roadway
		// points for the visitor's position, 100 units lower on z, plus the building layer offset.
		mob.Initialize(def, null, null, 0, delegate(bool init)
			{
				RoadDrivePath rightCorner = new RoadDrivePath(this.transform.position, RoadDrivePath.RoadwayPoint.BOTTOMRIGHT);
				RoadDrivePath leftCorner = new RoadDrivePath(this.transform.position, RoadDrivePath.RoadwayPoint.BOTTOMLEFT);
				Vector3 dropPosition = (rightCorner.GetPosition() + leftCorner.GetPosition()) / 2f;
				dropPosition.z -= 100f;
				mob.Roate(270f);
				mob.transform.position = dropPosition + Core.GridLayerExtensions.ToVector(GridLayer.BUILDING);
			});
		MeshRenderer[] renderers = mob.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in renderers)
		{
			// Picks the first non-null renderer whose GameObject is named Sprite and sends its
			// texture to the flying garbage icon.
			if (!(meshRenderer.gameObject.name != "Sprite") && !(meshRenderer == null))
			{
				// Projects the visitor's world position to the screen with the grid camera, then
				// back into the GUI camera's world space, zeroing z at each step.
				Vector3 shotPosition = GridCamera.Instance.camera.WorldToScreenPoint(transform.position);
				shotPosition.z = 0f;
				shotPosition = GameUI.Instance.GUICamera.ScreenToWorldPoint(shotPosition);
				shotPosition.z = 0f;
				GameUI.Instance.ShotGarbage((Texture2D)meshRenderer.sharedMaterial.mainTexture, shotPosition);
				break;
			}
		}
		// The mob only supplies the texture, so it is destroyed right away.
		UnityEngine.Object.Destroy(mob.gameObject);
	}

	public void VisitorTapAnimal(ItemDef def)
	{
		Singleton<ExpStarController>.Current.AddVisitorGetAnimal(transform, def.id);
	}

	protected void LateUpdate()
	{
		// Runs in LateUpdate, after this frame's Update calls. The label anchors 35 units above
		// the visitor's position, goes through screen space and lands in UI camera space at a
		// fixed depth of 500.
		Vector2 screenPosition = GridCamera.Instance.WorldToScreen(transform.position + Vector3.up * 35f);
		Vector3 labelPosition = President.Views.UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screenPosition);
		labelPosition.z = 500f;

		m_NameTextTrans.position = labelPosition;
	}

	public void TapReaction()
	{
		// Stopping first restarts the pop from the beginning on rapid taps. The string form
		// matters because stopping by name only affects coroutines started by name.
		base.StopCoroutine("ScaleAnimationByTap");
		base.StartCoroutine("ScaleAnimationByTap");

		global::Singleton<SoundManager>.Current.PlaySE("120_mob_tap_friend");
	}

	public void OnAnimEvent(VisitorAnimationEventReceiver.AnimEvent ev)
	{
		// Dig is the only event the receiver raises. It spawns the dig effect at the model's
		// position and plays the dig sound.
		switch (ev)
		{
		case VisitorAnimationEventReceiver.AnimEvent.Dig:
			CreateDigEffect(m_modelObject.transform.position);
			global::Singleton<SoundManager>.Current.PlaySE("015_e_goldmine_dig");
			break;
		}
	}

	private void CreateDigEffect(Vector3 position)
	{
		var o = (GameObject)Instantiate(Resources.Load("Effects/ef_goldmine_tap"));
		// The effect is parented to the grid facade rather than the visitor, so it does not follow
		// the visitor afterwards.
		o.transform.parent = GridFacade.Instance.transform;
		o.transform.position = position;
		o.transform.rotation = Quaternion.identity;
	}

	public static Visitor Create(PassportModel passport, Action<Visitor, MultiAssetBundleHolder, bool> onComplete)
	{
		// Resolves the passport into a model path, a cloth texture path from the variation number,
		// and a skin color picked by index from the definition's list.
		var passportDef = Def<VisitorPassportDef>.Get(passport.passportId);
		return Visitor.Create(passportDef.modelPath, VisitorPassportDef.clothTexPath(passport.variationNum), passportDef.skinColors[passport.skinVariationNum].color, onComplete);
	}

	public int GetClothMaterialIndex()
	{		
		var smr = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		// The cloth slot is 0 when the first material's name contains 00_chara, and 1 otherwise.
		if (smr.materials[0].name.Contains("00_chara"))
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	public int GetSkinMaterialIndex()
	{
		var clothMatIdx = GetClothMaterialIndex();
		// XOR with 1 picks the other slot: cloth 0 gives skin 1, and cloth 1 gives skin 0.
		return clothMatIdx ^ 1;
	}

	public void SetSkinColor(Color skinColor)
	{
		if (m_modelObject == null)
		{
			return;
		}

		var smr = m_modelObject.GetComponentInChildren<SkinnedMeshRenderer>();
		int matIndex = GetSkinMaterialIndex();
		// Tints only the skin material's _Color, the same property Create sets during loading.
		smr.materials[matIndex].SetColor("_Color", skinColor);
	}

	public void SetClothTexture(string clothTexturePath)
	{
		if (m_modelObject == null || m_multiHolder == null)
		{
			return;
		}

		// The old texture is read before replacement so it can be unloaded afterwards. Unloading
		// is skipped when it is null or when the same asset was loaded again, since that texture
		// is now in use.
		Texture2D oldClothTexture = GetClothTexture();
		var smr = m_modelObject.GetComponentInChildren<SkinnedMeshRenderer>();
		int matIndex = GetClothMaterialIndex();
		Texture2D newClothTexture = m_multiHolder.LoadAsset<Texture2D>(clothTexturePath);
		smr.materials[matIndex].mainTexture = newClothTexture;

		if (oldClothTexture != null && oldClothTexture != newClothTexture)
		{
			Resources.UnloadAsset(oldClothTexture);
		}
	
	}

	public Texture2D GetClothTexture()
	{
		if (modelObject == null)
		{
			return null;
		}

		var smr = m_modelObject.GetComponentInChildren<SkinnedMeshRenderer>();
		var materialIndex = GetClothMaterialIndex();
		return (Texture2D) smr.materials[materialIndex].mainTexture;
	}

	public static Visitor Create(String modelPath, String clothTexturePath, Color skinColor, Action<Visitor, MultiAssetBundleHolder, bool> onComplete = null, Int32 timeout = 0)
	{
		// The shell is instantiated right away and returned before the model exists. Its name
		// label starts hidden.
		var visitor = UnityUtils.Instantiate<Visitor>(Resources.Load("MapCharacter/Visitor"));
		visitor.SetActiveNameText(false);

		// The skin texture name is fixed and is loaded from the same bundle as the model.
		String skinTexturePath = "00_chara_skin";

		var location = AssetLocation.MultiPrefabBundle("Visitor", modelPath, LoadingPriority.MIDDLE);
		var requester = new AssetRequester(timeout);
		// This handler can fire more than once. The first update carrying a MultiAssetBundleHolder
		// builds the model, and a holder of any other type reports failure.
		requester.OnUpdateHolder += delegate (AssetHolder holder)
			{
				// once the model is built, a later holder update changes nothing
				if (visitor.m_modelObject != null)
				{
					return;
				}
				// The callback's third argument is true on the paths that build no model, with the
				// visitor and holder passed as null.
				var multiHolder = holder as MultiAssetBundleHolder;
				if (multiHolder != null)
				{
					if (visitor == null || visitor.gameObject == null)
					{
						onComplete.SafeInvoke((Visitor)null, (MultiAssetBundleHolder)null, true);
						return;
					}
					
					visitor.m_multiHolder = multiHolder;
					// The model becomes a child of the shell, centred and turned 180 degrees about
					// the vertical axis.
					var mobj = (GameObject)Instantiate(multiHolder.asset);
					var t = mobj.transform;
					t.parent = visitor.transform;
					t.localPosition = Vector3.zero;
					t.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
					
					visitor.m_modelObject = mobj;
					
					// Read after parenting so the caching getter can find the model's Animator
					// among the shell's children.
					var anim = visitor.animator;
					if (anim != null)
					{
						anim.runtimeAnimatorController = Resources.Load("MapCharacter/VisitorAnim") as RuntimeAnimatorController;
						anim.applyRootMotion = true;
					}
					
					var smr = mobj.GetComponentInChildren<SkinnedMeshRenderer>();
					
					if (smr != null)
					{
						// Both indices come from the model's first material name, so they must be
						// read after the model is instantiated.
						int clothIndex = visitor.GetClothMaterialIndex();
						int skinIndex = visitor.GetSkinMaterialIndex();
						
						smr.materials[clothIndex].mainTexture = multiHolder.LoadAsset<Texture2D>(clothTexturePath);
						if (smr.materials[clothIndex].mainTexture == null)
						{
							logger.Error("Visitor texture is not found : " + clothTexturePath);
						}
						
						// Each material gets the mob controller's default shader after its texture
						// is assigned. A texture that fails to load is logged, and loading
						// continues.
						smr.materials[clothIndex].shader = Singleton<MobController>.Instance.DefaultShader;
						
						smr.materials[skinIndex].mainTexture = multiHolder.LoadAsset<Texture2D>(skinTexturePath);
						if (smr.materials[skinIndex].mainTexture == null)
						{
							logger.Error("Visitor texture is not found : " + skinTexturePath);
						}
						
						smr.materials[skinIndex].shader = Singleton<MobController>.Instance.DefaultShader;
						
						// スキン用のカラー
						smr.materials[skinIndex].SetColor("_Color", skinColor);
						
						
						// Records the rest pose of every transform under the renderer's parent, so
						// LoadModelDefaultBones can restore it later.
						visitor.SaveModelDefaultBones(smr);
					}
					
					if (anim != null)
					{
						// Routes animation events from the animator's object to OnAnimEvent.
						var evrecv = anim.gameObject.AddComponent<VisitorAnimationEventReceiver>();
						evrecv.onEvent += visitor.OnAnimEvent;
						
						// Root Motionがあるアニメーションに変更
						anim.applyRootMotion = true;
					}
					
					// onComplete runs before OnCompleteLoad fires.
					onComplete.SafeInvoke(visitor, multiHolder, false);
					
					visitor.CompleteLoad();
				}
				else
				{
					onComplete.SafeInvoke((Visitor)null, (MultiAssetBundleHolder)null, true);
					visitor.CompleteLoad();
				}
			};
		// The location is assigned after the handler is attached. The requester is kept so
		// OnDestroy disposes it.
		requester.asset = location;
		visitor.AddAssetRequester(requester);

		return visitor;
	}

	private void CompleteLoad()
	{
		Core.SafeInvokeExtensions.SafeInvoke(this.OnCompleteLoad);
	}

	/// <summary>
	/// Recursive walk. The top call (ret null) creates the list and skips the root, and each
	/// descendant is added with its path relative to the root. For root &gt; Hips &gt; Spine the
	/// list holds Hips, then Hips/Spine, the form Transform.Find accepts.
	/// </summary>
	private List<CTuple<String, Transform>> GetTransforms(Transform root, string prefix = "", List<CTuple<String, Transform>> ret = null)
	{
		if (ret == null)
		{
			ret = new List<CTuple<String, Transform>>();
			prefix = string.Empty;
		}
		else
		{
			prefix = (prefix != string.Empty) ? (prefix + "/" + root.name) : root.name;
			ret.Add(CTuple.Create(prefix, root));
		}

		foreach (Transform child in root)
		{
			GetTransforms(child, prefix, ret);
		}

		return ret;
	}

	/// <summary>
	/// Rest pose of the model, one entry per descendant of the skinned mesh renderer's parent,
	/// filled by SaveModelDefaultBones.
	/// </summary>
	[SerializeField]
	private BoneEntry[] m_bones;
	public class BoneEntry
	{
		public String name;
		public Vector3 position;
		public Quaternion rotation;
	}

	private void SaveModelDefaultBones(SkinnedMeshRenderer smr)
	{
		// Transform の探索目的で使用する。
		var armatures = GetTransforms(smr.transform.parent, string.Empty).ConvertAll(t =>
			{
				// Stores local position and rotation, so the pose is relative to each bone's
				// parent.
				return new BoneEntry { name = t.first, position = t.second.localPosition, rotation = t.second.localRotation };
			});

		m_bones = armatures.ToArray();
	}

	public void LoadModelDefaultBones(SkinnedMeshRenderer smr)
	{
		// Restores each saved bone by its relative path under the renderer's parent and skips
		// paths that no longer resolve. Relies on SaveModelDefaultBones having filled m_bones.
		foreach (var bone in m_bones)
		{
			Transform tr = smr.transform.parent.Find(bone.name);
			if (!tr)
			{
				continue;
			}
			tr.localPosition = bone.position;
			tr.localRotation = bone.rotation;
		}
	}

	/// <summary>
	/// アセットのロードを行い、指定した親Transformへアタッチした状態でGameObjectを返します
	/// </summary>
	/// <param name="directoryPath">アセットのバンドルを含むディレクトリパス.</param>
	/// <param name="assetPath">ロードしたいアセットのパス, PresidentAssetsフォルダからのパス</param>
	/// <param name="parentTransformPath">The parent transform path.</param>
	/// <param name="onComplete">Completeしたら実行するコールバック.</param>
	public void AddAttachment(String directoryPath, String assetPath, String parentTransformPath, Action<GameObject> onComplete)
	{
		// Loads one prefab bundle per call, tracked alongside the visitor's other requesters.
		var asset = AssetLocation.PrefabBundle(directoryPath, assetPath);
		var assetRequester = new AssetRequester();
		assetRequester.OnUpdateHolder += delegate (AssetHolder obj) 
		{
			// If the model does not exist yet, or the parent path is not found under it, the
			// update is dropped and onComplete is not called.
			if (this.m_modelObject == null)
			{
				return;
			}

			Transform attachTransform = m_modelObject.transform.FindChild(parentTransformPath);
			if (attachTransform == null)
			{
				return;
			}

			// The instance snaps to the attach point with zero local offset and identity local
			// rotation.
			GameObject instanceObject = (GameObject) Instantiate(obj.asset);
			Transform instanceTransform = instanceObject.transform;
			instanceTransform.parent = attachTransform;
			instanceTransform.localPosition = Vector3.zero;
			instanceTransform.localRotation = Quaternion.identity;

			onComplete(instanceObject);
		};
		assetRequester.asset = asset;
		this.AddAssetRequester(assetRequester);
	}

	public override String ToString()
	{
		return String.Format("Visitor: {0}", this.GetInstanceID());
	}

	public void ThankYou()
	{
		// Nothing happens when the visitor is the current user. The follow status is requested
		// only while isFollowCheck is false.
		if(Session.current.user.id != model.id)
		{
			GameUI.Instance.ShowThankYou(this);
			if(!model.isFollowCheck) Singleton<HttpManager>.Current.GetFollowStatus(model.id, UpdateFollowStatus);
		}
	}
	
	public void UpdateFollowStatus(CheckFollowModel status)
	{
		// Stores both follow directions on the model before refreshing the dialog.
		model.SetFollowerStatus(status.isFollow, status.isFollower);
		GameUI.Instance.UpdateThankYouFollowStatus();	
	}

	public void ThankYouEffect()
	{
		var o = (GameObject)Instantiate(Resources.Load("Logo/logo_thankyou"));
		o.transform.parent = GridFacade.Instance.transform;
		o.transform.position = transform.position;
		o.transform.rotation = Quaternion.identity;
		// Translate moves along the object's own axes, which equal the world axes after the
		// identity rotation: 60 up and 1000 toward negative z.
		o.transform.Translate(new Vector3(0, 60, -1000));
	}
}

}

/*
 * Drives one map character: it loads the model, picks a state and a movement by its type, attaches
 * a tap effect and a speech balloon, and advances it each frame. Initialize loads the model in one
 * of two ways. Names in TutorialModelPath load at once from Resources; all others load later from
 * an asset bundle. InitMob then parents the model, chooses the state by MobType, builds the
 * movement from the start building and creates the message object. Update measures wall-clock time
 * and passes a clamped delta through Move to the state holder. Destroy either removes the object
 * at once, or fades it out, sends a road walker off the road and destroys it after 1.5 seconds.
 */
using UnityEngine;
using System;
using System.Linq;

using President.Models;
using President.Models.Defs;
using President.ViewModels;
using President.Tweening;

namespace President.Grid
{
	public partial class Mob : MobStateHolder, ITapHandler {
        private static readonly Logger Logger = new Logger("mob");

        /// <summary>
        /// Models whose fileName matches one of these entries are loaded with Resources.Load from
        /// MapCharacter/ instead of from an asset bundle.
        /// </summary>
        private static readonly string[] TutorialModelPath = new string[] { "Chara_Mob_Male_A_001", "Chara_Mob_Male_A_002", "Chara_Mob_Male_A_003", "Obj_Mob_Garbage_056_A_002" };

        /// <summary>
        /// Taps are accepted only when the COLLECT_INPUT feature is available and the COLLECT_MOB
        /// feature value, cast to bool, is true; both are read on every call.
        /// </summary>
        bool ITapHandler.RespondTo()
        {
            return GridFacade.Instance.features[FeatureType.COLLECT_INPUT].isAvailable
                && (bool)GridFacade.Instance.features[FeatureType.COLLECT_MOB];
        }

        /// <summary>
        /// Returns the instance itself, so the state holder side reaches this Mob through the
        /// override.
        /// </summary>
        public override Mob mob
        {
            get
            {
                return this;
            }
        }

        public MobDef def { get; private set; }

        public BuildingModel building { get; private set; }

        public float scaleUpTime = 0.5f;
        public float curScaleUpTime = 0.5f;
        public float speed = 100f;
        public GameObject charactor { get; private set; }

        /// <summary>
        /// Looks the Animator up on every access instead of caching it; null until a model has been
        /// attached.
        /// </summary>
        public Animator anime
        {
            get
            {
                if (charactor != null)
                {
                    return charactor.GetComponent<Animator>();
                }
                return null;
            }
        }

        /// <summary>
        /// インスペクタで指定する、モブのメッセージのプレハブ
        /// </summary>
		[SerializeField]
		protected MobMessage MessagePrefab;

        /// <summary>
        /// インスペクタで指定する、モブのエフェクトのプレハブ
        /// </summary>
		[SerializeField]
		public GameObject EventPrefab;

        /// <summary>
        /// モブのエフェクト時に、拡大させるアニメーションカーブ
        /// </summary>
		[SerializeField]
		public AnimationCurve ScaleUpAnimation;

        public float duration { get; set; }

        /// <summary>
        /// Null when no movement has been built, as after InitMob ran with a null start building.
        /// </summary>
        public IMobPath CurrentPath {
            get { return m_movement != null ? m_movement.GetCurrentPath() : null; }
        }

        public IMobMovement m_movement;
        public IMobMovement movement { get { return m_movement; } }

        MobMessageViewModel m_messageView;
        /// <summary>
        /// モブのメッセージを管理するViewModel
        /// モブが仕事を持っていない場合はnullとなる
        /// </summary>
        public MobMessageViewModel message { get { return m_messageView; } }

        MobMessage m_mobMessage;
        /// <summary>
        /// モブのメッセージを管理するオブジェクト
        /// 上記のViewModelを持つ
        /// モブが仕事を持っていない場合はnullとなる
        /// </summary>
        public MobMessage mobMessage { get { return m_mobMessage; } }

        MobEventViewModel m_effect;
        /// <summary>
        /// モブのエフェクトを管理するViewModel
        /// </summary>
		public MobEventViewModel effect { get { return m_effect; } }

        GameObject m_mobEffect;
        /// <summary>
        /// モブのエフェクトを管理するオブジェクト
        /// 上記のViewModelを持つ
        /// </summary>
		public GameObject mobEffect { get { return m_mobEffect; } }

        public MobMissionMessageViewModel mission { get; private set; }

        AssetRequester m_assetRequester;
        /// <summary>
        /// Assigning a new requester disposes the previous one first, so a second Initialize call
        /// releases the earlier request before starting another.
        /// </summary>
        private AssetRequester assetRequester {
            get { return m_assetRequester; }
            set {
                if(m_assetRequester != null) {
                    m_assetRequester.Dispose();
                }
                m_assetRequester = value;
            }
        }

        // 報酬モブ(BuildingModelではないもの)の場合はこちらを使う
        public void Initialize(MobDef mobdef, BuildingModel start, MissionModel missionModel, int index, Action<bool> onComplete)
        {
            def = mobdef;
            building = start;
            speed = def.speed;

            // Shrinks the root to 1/10000 so nothing shows while the model loads; it is set back
            // to Vector3.one once the model is in place.
            this.transform.localScale = Vector3.one / 10000f;

            // The mission view model is built before InitMob because InitMob reads mission to
            // choose the mission states, the staying movement and the message.
            if (missionModel != null)
            {
                MobMissionMessageModel msg = new MobMissionMessageModel() { mission = missionModel };
                mission = new MobMissionMessageViewModel(msg, this);
            }

            // Listed models load synchronously, so onComplete runs before Initialize returns; a
            // missing resource or a failed InitMob reports false and leaves the root at its tiny
            // scale.
            if (Array.Exists(TutorialModelPath, s => s == def.fileName))
            {
                var resourcePath = "MapCharacter/" + def.fileName;
                var resource = UnityEngine.Object.Instantiate(Resources.Load(resourcePath)) as GameObject;
                if (resource == null)
                {
                    Logger.Error("Resource is not found : " + def.fileName);
                    if(onComplete != null)
                    {
                        onComplete(false);
                    }
                    return;
                }
                var result = InitMob(resource, start, index);
                if(!result)
                {
                    if (onComplete != null)
                    {
                        onComplete(false);
                    }
                    return;
                }
                this.transform.localScale = Vector3.one;
                if (onComplete != null)
                {
                    onComplete(true);
                }
                return;
            }

            var assetLocation = AssetLocation.MapCharacterBundle("MapCharacter", def.fileName);
            this.assetRequester = new AssetRequester(0);
            // Runs when the requester reports a holder; a holder that is not a
            // SingleAssetBundleHolder counts as a load failure and is reported with false.
            this.assetRequester.OnUpdateHolder += holder => {
                var bundle = this.assetRequester.holder as SingleAssetBundleHolder;
                if (bundle == null) {
                    Logger.Error("Bundle is null : " + def.fileName );
                    if(onComplete != null) {
                        onComplete(false);
                    }
                    return;
                }

                var charactorObject = (GameObject)UnityEngine.Object.Instantiate(bundle.asset);
                var result = InitMob(charactorObject, start, index);
                // The scale is restored whatever InitMob returned, and that result is then handed
                // to onComplete.
                this.transform.localScale = Vector3.one;
                if (onComplete != null) {
                    onComplete(result);
                }
            };
            this.assetRequester.asset = assetLocation;
        }

        /// <summary>
        /// Loads through PrefabBundle rather than MapCharacterBundle and sets the model up with no
        /// building, movement or message; onComplete receives true whenever the bundle arrived.
        /// </summary>
        public void InitializeForGacha(MobDef mobdef, Action<bool> onComplete)
        {
            var assetLocation = AssetLocation.PrefabBundle("MapCharacter", mobdef.fileName);
            this.assetRequester = new AssetRequester(0);
            this.assetRequester.OnUpdateHolder += holder => {
                var bundle = this.assetRequester.holder as SingleAssetBundleHolder;
                if (bundle == null) {
                    Logger.Error("Bundle is null : " + mobdef.fileName );
                    if(onComplete != null) {
                        onComplete(false);
                    }
                    return;
                }

                var charactorObject = (GameObject)UnityEngine.Object.Instantiate(bundle.asset);
                InitMobForGacha(charactorObject, mobdef);
                if (onComplete != null) {
                    onComplete(true);
                }
            };
            this.assetRequester.asset = assetLocation;
        }
        
        /// <summary>
        /// Returns false only when a start building is given and no movement could be built for the
        /// type; the model then stays parked at x = -10000 and no message object is created.
        /// </summary>
        private bool InitMob(GameObject chara, BuildingModel start, int index)
		{
            bool isFriendView = false;
			var user = GridFacade.Instance.currentUser;

            charactor = chara;
            charactor.transform.parent = this.transform;
            // Parks the model far to the side during setup; it moves back to the origin only after
            // movement and message are prepared.
            charactor.transform.localPosition = new Vector3(-10000, 0, 0);
            // def.scale is a percentage: a scale of 80 gives a local scale of 0.8.
            charactor.transform.localScale = Vector3.one * (def.scale / 100.0f);
            gameObject.SetActive(true);
            
            // Car and ship get a tap effect that starts hidden; garbage, animal and fish get one
            // that stays active. Types with no case here get no state change.
            switch(def.type)
            {
            case MobType.CAR:
                case MobType.SHIP:
                m_effect = new MobEventViewModel();
                m_effect.OnTap += new Command (OnTap);
                GameObject effect = (GameObject)GameObject.Instantiate(EventPrefab);
                effect.transform.parent = this.transform;
                effect.transform.localPosition = new Vector3(0, 0, -3000.0f);
                effect.transform.localScale = Vector3.one;
                effect.GetComponent<President.Binders.BindingContext>().SetViewModel(m_effect);
                m_mobEffect = effect;
                m_mobEffect.SetActive (false);
                
                ChangeState<DriveMobState>();
                    break;
            case MobType.HUMAN:
                {
                    charactor.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("MapCharacter/CB_CharaAnim") as RuntimeAnimatorController;

					// A human whose id matches the hunt help mob is flagged isFriendView; the
					// mission check below still runs and sets the final state, while the flag
					// keeps the human at the building when the movement is chosen.
					if(VersionContext.IsCompatibleWith(108) && ConstantsDef.Instance.huntHelpMob != null && ConstantsDef.Instance.huntHelpMob.id == def.id)
					{
						// 助けてくれた人
						isFriendView = true;
						ChangeState<StayMobState>();
					}
					if(mission != null)
					{
						if(mission.isClear)
						{
							ChangeState<ClearMissionMobState>();	
						}
						else
						{
							ChangeState<RequestMissionMobState>();	
						}
					}
					else
					{
						ChangeState<WalkMobState>();
					}
                    
                        break;
                }
            case MobType.CIRCLE:
                    charactor.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("MapCharacter/CB_CharaAnim") as RuntimeAnimatorController;
                
                ChangeState<CircleMobState>();
                    break;
            case MobType.GARBAGE:
            case MobType.ANIMAL:
            case MobType.FISH:
                m_effect = new MobEventViewModel();
                m_effect.OnTap += new Command (OnTap);
                GameObject effectObject = (GameObject)GameObject.Instantiate(EventPrefab);
                effectObject.transform.parent = this.transform;
                effectObject.transform.localPosition = new Vector3(0, 0, -3000.0f);
                effectObject.transform.localScale = Vector3.one;
                effectObject.GetComponent<President.Binders.BindingContext>().SetViewModel(m_effect);
                m_mobEffect = effectObject;

                    if (def.type == MobType.GARBAGE)
                {
                    ChangeState<GarbageIdleMobState>();
                    }
                if (def.type == MobType.ANIMAL || def.type == MobType.FISH)
                    {
                        ChangeState<AnimalMobWalkState>();
                    }

                    break;
            }
            
            // With a null start no movement is built and setup continues. With a start, a type
            // that has no branch here also ends with a null movement and a false result.
            if(start != null)
            {
                if(def.type == MobType.CAR)
                {
                    m_movement = CreateRandomMovement.StartNearRoad<RoadDrivePath>(start);
                }
                else if(def.type == MobType.SHIP)
                {
                    m_movement = CreateRandomMovement.StartNearWater<WaterShipPath>(start);
                }
                else if(def.type == MobType.HUMAN && (mission != null || isFriendView))
                {
                    // Humans with a mission or the friend flag stay at the start building instead
                    // of walking along a road.
                    m_movement = CreateRandomMovement.StayBuildingForHuman(start);
                }
                else if(def.type == MobType.HUMAN)
                {
                    m_movement = CreateRandomMovement.StartNearRoadForHuman(start);
                }
                else if(def.type == MobType.CIRCLE)
                {
                    // The index passed to Initialize is used only here.
                    m_movement = CreateRandomMovement.ComeUpFromFarRoad<RoadWalkPath>(start, index);
                }
                else if(def.type == MobType.GARBAGE)
                {
                    m_movement = CreateRandomMovement.StayRoadForGarbage();
                }
                else if(def.type == MobType.ANIMAL)
                {
                    m_movement = CreateRandomMovement.StartFromRandomPointForAnimal();
                }
                else if(def.type == MobType.FISH)
                {
                    m_movement = CreateRandomMovement.StartFromRandomPointForFish();
                }
                
                if(m_movement == null)
                {
                    return false;
                }
            }
        
            // A mission always takes the message slot, so a mission mob never shows one of
            // def.mobMessages.
            if(mission != null)
            {
                m_messageView = mission;
            }
            else if(def.mobMessages != null)
            {
                MobMessageModel model = null;
                
                if(def.type == MobType.GARBAGE)
                {
                    // Garbage picks through Choose among the messages valid for the current user.
                    model = def.mobMessages
                    .Where(model2 => model2.IsValid(user))
                    .Choose(null);
                }
                else if(def.type == MobType.ANIMAL || def.type == MobType.FISH)
                {
                    // Animals and fish take the first message without checking IsValid.
                    model = def.mobMessages.FirstOrDefault();
                }
                else
                {
                    // Other types get a message only outside friend view and while MobController
                    // reports fewer than two, which limits how many walkers carry one.
                    if (!Session.current.isFriendView && MobController.Instance.GetMobMessageCount() < 2)
                    {
                        model = def.mobMessages
                        .Where(model2 => model2.IsValid(user))
                        .Choose(null);
                    }
                }
                    
                
                if(model != null)
                {
                    m_messageView = new MobMessageViewModel(model, this);
                }
            }
            
            if(m_messageView != null)
            {
                // The message sits at z -8000, further along negative z than the tap effect at
                // -3000, and is bound to the view model through its BindingContext.
                MobMessage msg = MobMessage.Instantiate(MessagePrefab) as MobMessage;
                msg.transform.parent = this.transform;
                msg.transform.localPosition = new Vector3(0, 0 , -8000.0f);
                msg.transform.localScale = Vector3.one;
                msg.GetComponent<President.Binders.BindingContext>().SetViewModel(m_messageView);
                m_mobMessage = msg;
            }
            
            charactor.transform.localPosition = Vector3.zero;
            
            return true;
        }

        // ガチャ演出用カラクリモブ
        public void InitMobForGacha(GameObject chara, MobDef mobdef)
        {
            this.transform.localScale = Vector3.one;
            charactor = chara;
            charactor.transform.parent = this.transform;
            charactor.transform.localPosition = Vector3.zero;
            charactor.transform.localScale = Vector3.one * (mobdef.scale / 100.0f);
            gameObject.SetActive(true);
            
            switch(mobdef.type)
            {
                case MobType.CAR:
                    m_effect = new MobEventViewModel();
                    m_effect.OnTap += new Command (OnTap);
                    GameObject effect = (GameObject)GameObject.Instantiate(EventPrefab);
                    effect.transform.parent = this.transform;
                    effect.transform.localPosition = new Vector3(0, 0, -3000.0f);
                    effect.GetComponent<President.Binders.BindingContext>().SetViewModel(m_effect);
                    
                    ChangeState<DriveMobState>();
                    break;
                case MobType.HUMAN:
                    {
                        charactor.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("MapCharacter/CB_CharaAnim") as RuntimeAnimatorController;
                        ChangeState<IdolMobState>();
                        break;
                    }
                case MobType.CIRCLE:
                    charactor.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("MapCharacter/CB_CharaAnim") as RuntimeAnimatorController;
                    ChangeState<CircleMobState>();
                    break;
            }
        }

        /// <summary>
        /// Gives the mob a straight movement from fromPos to toPos and the hunt walking state; def
        /// is not set here.
        /// </summary>
        public void InitMobForHunt(GameObject chara, MobDef mobdef, Vector2 fromPos, Vector2 toPos)
        {
            this.transform.localScale = Vector3.one;
            charactor = chara;
            charactor.transform.parent = this.transform;
            charactor.transform.localPosition = Vector3.zero;
            charactor.transform.localScale = Vector3.one * (mobdef.scale / 100.0f);
            gameObject.SetActive(true);

            m_movement = CreateRandomMovement.FromToMovement(fromPos, toPos);

            ChangeState<HuntMobWalkState>();
        }

		/// <summary>
		/// Moveスクリプトに代わるもの。
		/// </summary>
		/// <param name="delta">前回の処理からの秒数</param>
        public void Move(float delta)
        {
            // Update calls this with a delta already clamped to between 0 and 3 seconds.
            base.Move(delta);
        }

        /// <summary>
        /// When a balloon is showing on an active message, the tap goes only to the balloon;
        /// otherwise the controller gets a TAP event first and then the state holder's Tap runs.
        /// </summary>
        public void OnTap()
        {
            if (m_messageView != null && m_messageView.hasBalloon && m_messageView.showBalloon && mobMessage.gameObject.activeInHierarchy)
            {
                m_messageView.OnBalloon();
                return;
            }
            
            MobController.Instance.Emit(this, MobController.MobEvent.Type.TAP);
            
            Tap();
        }
        
        /// <summary>
        /// Resets the rotation, tilts -30 degrees around X, then turns 45 + angle around Y, so an
        /// angle of 90 gives a yaw of 135. MobTrain.Move uses the same tilt.
        /// </summary>
        public void Roate(float angle)
        {
            charactor.transform.localRotation = Quaternion.identity;
            charactor.transform.Rotate(-30, 0, 0);
                        charactor.transform.Rotate(0, 45 + angle, 0);
            charactor.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Show and Hide switch every Renderer under the model together with the mob's collider, so
        /// a hidden mob cannot be tapped.
        /// </summary>
        public void Show()
        {
            Renderer[] r = charactor.GetComponentsInChildren<Renderer>();
            if (r != null) {
                foreach (Renderer renderer in r) {
                    renderer.enabled = true;
                }
            }
            collider.enabled = true;
        }

        public void Hide()
        {
            Renderer[] r = charactor.GetComponentsInChildren<Renderer>();
            if (r != null) {
                foreach (Renderer renderer in r) {
                    renderer.enabled = false;
                }
            }

            collider.enabled = false;
        }

        /// <summary>
        /// True only while the mob is in a mission request or clear state and was started from the
        /// given building.
        /// </summary>
        public bool IsStaying(BuildingModel model)
        {
            return (currentState is ClearMissionMobState || currentState is RequestMissionMobState)
            	&& model == building;
        }
    
        /// <summary>
        /// Holds its default until the first Update, which is detected by Ticks being zero.
        /// </summary>
        DateTime m_lastTime;
        
        /// <summary>
        /// Uses DateTime.Now rather than frame time. The first frame gives a delta of 0, a clock
        /// set backwards skips the frame, and a gap over 3 seconds is cut to 3, so a 10 second
        /// stall moves the mob as if 3 seconds had passed.
        /// </summary>
        public void Update()
        {
       		var time = DateTime.Now;
            
            // HACK: 初回のフレームは異常な値が送られてくる可能性がある
            if (m_lastTime.Ticks == 0)
            {
                m_lastTime = time;
            }
            var delta = (float)(time - m_lastTime).TotalSeconds;
            m_lastTime = time;
            
            // HACK: 時刻調整・都市量時のマイナスおかしくなるので
            if (delta < 0)
            {
                return;
            }
            // 何かしらの理由でUpdateが飛んだ時に、スピードが早くなってしまうことを防ぐ
            delta = delta < 3 ? delta : 3;
            
            Move(delta);
        }
        
        public void Destroy(bool immediate) {
            // Disposal of the asset request waits 3 seconds and is scheduled on
            // MobController.Instance rather than on this object, which may already be destroyed by
            // then.
            UnityUtils.InvokeAfterSeconds(MobController.Instance, 3, () => {
                if (m_assetRequester != null)
                {
                    m_assetRequester.Dispose();
                }
            });
            
            
            if (immediate)
            {
                Destroy(gameObject);
                return;
            }
            
            // Shrinks over 0.5 seconds after a 1.0 second pause; it ends at 1.5 seconds, the time
            // at which the object is destroyed below.
            FadeOut(0.5f, 1.0f);
            
            if (mobMessage != null)
            {
                mobMessage.gameObject.SetActive(false);
            }
            
            // A mob on a road walk path reads its current position with a zero-distance
            // MovePosition and switches to a path leaving the road from there; if no leaving path
            // is built it keeps its current movement.
            RoadWalkPath walkPath = m_movement.GetCurrentPath() as RoadWalkPath;
            if (walkPath != null)
            {
                Vector3 pos;
                float rot;
                m_movement.MovePosition(0f, true, out pos, out rot);

                var newMovement = CreateRandomMovement.LeaveRoadMovement(walkPath, pos, rot);
                
                if (newMovement != null)
                {
                    m_movement = newMovement;
                }
            }
            
            Destroy(gameObject, 1.5f);
        }

        /// <summary>
        /// Grows the model with the tween value over 0.5 seconds. For def.scale 80 and value 0.5
        /// the scale is 0.4, and it never goes below 0.01 or above 0.8.
        /// </summary>
        public void FadeIn()
        {
            this.Tween01(0.5f, value => {
                var scale = def.scale / 100.0f * value;
                charactor.transform.localScale = Vector3.one * Mathf.Clamp(scale, 0.01f, def.scale / 100.0f);
            } );
        }

        public void FadeOut(float time, float delay)
        {
            this.Tween01(time + delay, value => {
                // Changes the tween value to the part of time passed after the delay: for time 0.5
                // and delay 1.0, nothing happens for the first 1.5 * 2/3 = 1.0 seconds.
                value = Mathf.Max(0f, (value * (time + delay) - delay) / time);
                var scale = def.scale / 100.0f * value;
                // Shrinks from full size toward a floor of 0.0001 instead of zero.
                charactor.transform.localScale = Vector3.one * Mathf.Clamp(def.scale / 100.0f - scale, 0.0001f, def.scale / 100.0f);
            } );
        }

        /// <summary>
        /// Finds the first MeshRenderer under the mob whose object is named Sprite; the flash
        /// methods do nothing when there is none.
        /// </summary>
        MeshRenderer SearchGarbageRenderer()
        {
            var meshRenderers = this.GetComponentsInChildren<MeshRenderer>();

            return meshRenderers.FirstOrDefault(r => r.gameObject.name == "Sprite");
        }

        /// <summary>
        /// Flash and OnCompleteFlash call each other through iTween's oncomplete on this
        /// gameObject. Each round waits 2.5 seconds, tints to grey over 0.25 and returns to black
        /// over 0.25, so one cycle takes 3 seconds and repeats until StopFlash.
        /// </summary>
        public void Flash()
        {
            var meshRenderer = SearchGarbageRenderer();

            if (meshRenderer == null)
                return;

            // Stopping both named tweens first keeps a repeated call from running two loops on the
            // same renderer.
            iTween.StopByName(meshRenderer.gameObject, "Flash");
            iTween.StopByName(meshRenderer.gameObject, "FlashEnd");
            iTween.ColorTo(meshRenderer.gameObject, iTween.Hash(
                "name", "Flash",
                "color", new Color(0.75f, 0.75f, 0.75f, 0),
                "time", 0.25f,
                "delay", 2.5f,
                "easetype", iTween.EaseType.easeInQuad,
                "oncomplete", "OnCompleteFlash",
                "oncompletetarget", this.gameObject
            ));
        }

        public void OnCompleteFlash()
        {
            var meshRenderer = SearchGarbageRenderer();

            if (meshRenderer == null)
                return;

            iTween.StopByName(meshRenderer.gameObject, "Flash");
            iTween.StopByName(meshRenderer.gameObject, "FlashEnd");
            iTween.ColorTo(meshRenderer.gameObject, iTween.Hash(
                "name", "FlashEnd",
                "color", new Color(0, 0, 0, 0),
                "time", 0.25f,
                "easetype", iTween.EaseType.easeOutQuad,
                "oncomplete", "Flash",
                "oncompletetarget", this.gameObject
            ));
        }

        /// <summary>
        /// Ends the loop by stopping whichever of the two tweens is running, leaving the color
        /// where it stopped.
        /// </summary>
        public void StopFlash()
        {
            var meshRenderer = SearchGarbageRenderer();

            if (meshRenderer == null)
                return;

            iTween.StopByName(meshRenderer.gameObject, "Flash");
            iTween.StopByName(meshRenderer.gameObject, "FlashEnd");
        }
	}
}

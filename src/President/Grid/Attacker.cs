/*
 * Drives the visible side of one attacker on the grid. It loads the character prefab
 * asynchronously, attaches it under this object, and reacts to events from the bound AttackerModel
 * by entering AttackerState components or playing sounds and effects. Grid position and hit points
 * live in the model, so properties here read and write through it, and targeting queries go to
 * Session.current. An animation requested before the prefab arrives is remembered and played once
 * it is attached.
 */
using Core;
using President.Attackers;
using President.Models;
using President.Models.Defs;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AttackerModel = President.Models.AttackerModel;

namespace President.Grid
{
    public partial class Attacker : MonoBehaviour
    {
        private static readonly Logger Logger = new Logger("attacker");
        public GameObject m_modelObject { get; private set; }

        /// <summary>
        /// Looked up on every access, and null until the prefab is attached, so callers test it
        /// before use.
        /// </summary>
        public Animator animator
        {
            get { return m_modelObject != null ? m_modelObject.GetComponent<Animator>() : null; }
        }

        /// <summary>
        /// The latest animation requested while no Animator existed; each request overwrites it, so
        /// only the last one is played on attach.
        /// </summary>
        private string m_scheduledAnimation;

        [SerializeField]
        public HitPointBar m_hpBar;

        [SerializeField]
        private AttackerState[] states;

        private AssetRequester m_assetRequester;
        AssetRequester assetRequester
        {
            get
            {
                return m_assetRequester;
            }
            // Disposes any previous requester before storing the new one, so at most one requester
            // is held per attacker.
            set
            {
                if(m_assetRequester != null)
                {
                    m_assetRequester.Dispose();
                }
                m_assetRequester = value;
            }
        }
        private Models.AttackerModel m_model;
        public Models.AttackerModel model
        {
            get
            {
                return m_model;
            }
        }

        public Models.Defs.AttackerDef def
        {
            get
            {
                return m_model.def;
            }
        }

        public Models.Defs.AttackerLevelDef levelDef
        {
            get
            {
                return m_model.levelDef;
            }
        }

        public Def<ItemDef>.Ref itemDef
        {
            get
            {
                var p = model as PseudoAttackerModel;
                return p == null ? null : p.item.Reference;
            }
        }

        private float m_rotation;

        public float rotation
        {
            get
            {
                return m_rotation;
            }
            // Resets the model, tilts it -30 degrees about X, then yaws it by 45 plus the value
            // about Y, so a value of 0 gives a 45 degree yaw. The value is stored even while no
            // model object exists.
            set
            {
                m_rotation = value;
                if(m_modelObject)
                {
                    m_modelObject.transform.localRotation = Quaternion.identity;
                    m_modelObject.transform.Rotate(-30.0f, 0.0f, 0.0f);
                    m_modelObject.transform.Rotate(0.0f, 45.0f + value, 0.0f);
                }
            }
        }


        public Vector2 currentGridPos
        {
            get
            {
                return model.gridPos;
            }
            set
            {
                model.gridPos = value;
            }
        }

        public Models.Defs.AttackerAbility ability
        {
            get
            {
                return levelDef.ability;
            }
        }

        public Models.BuildingModel targetBuilding
        {
            get
            {
                return m_model.GetTargetBuilding(Session.current.buildings);
            }
        }

        public Vector2 targetGridPos
        {
            get
            {
                return m_model.GetTargetGridPos(Session.current);
            }
        }


        /// <summary>
        /// Every state component starts disabled, so none runs until a state is entered.
        /// </summary>
        void Awake()
        {
            for(int i = 0; i < states.Length; i++)
            {
                if(states[i] != null)
                {
                    states[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Subscribes to model events before the load starts, so events raised during loading still
        /// reach HandleEvent. onComplete gets false when the bundle asset is missing, and true
        /// after the prefab is attached.
        /// </summary>
        public void Initialize(President.Models.AttackerModel attacker, System.Action<bool> onComplete)
        {
            m_model = attacker;
            m_model.OnEvent += this.HandleEvent;
            var location = AssetLocation.PrefabBundle("MapCharacter", def.filePath);
            assetRequester = new AssetRequester(0);
            assetRequester.OnUpdateHolder += holder =>
            {
                if (holder.asset == null)
                {
                    Logger.Error("AssetBundle is not found");
                    onComplete.SafeInvoke(false);
                    return;
                }
                var modelPrefab = (GameObject)Instantiate(holder.asset);
                // Parks the attacker far from the play area until a state such as AttackerAppear
                // or AttackerHold places it.
                transform.position = new Vector3(-10000f, 0f, 0f);
                InitAttackerModel(modelPrefab);
                onComplete.SafeInvoke(true);
            };
            assetRequester.asset = location;
        }

        /// <summary>
        /// Rebinds to another model without reloading the prefab, moving the event subscription so
        /// the old model no longer drives this object.
        /// </summary>
        public void UpdateModel(President.Models.AttackerModel attacker)
        {
            if (m_model != null)
            {
                m_model.OnEvent -= this.HandleEvent;
            }

            m_model = attacker;
            m_model.OnEvent += this.HandleEvent;
        }

        /// <summary>
        /// Parents the instance here at def.scale and turns it 180 degrees about Y until rotation
        /// is next set. It then plays any animation that was requested before loading finished.
        /// </summary>
        private void InitAttackerModel(GameObject chara)
        {
            transform.localScale = Vector3.one;
            m_modelObject = chara;
            m_modelObject.transform.parent = transform;
            m_modelObject.transform.localPosition = Vector3.zero;
            m_modelObject.transform.localScale = Vector3.one * def.scale;
            m_modelObject.transform.localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);

            if (!string.IsNullOrEmpty(m_scheduledAnimation))
            {
                animator.Play(m_scheduledAnimation);
            }

            Singleton<AttackerController>.I.SetAttackerMaterial(m_modelObject);
        }

        public void Appear()
        {
            this.State().TryEnter<AttackerAppear>();
        }

        public void Hold(Vector2 pos)
        {
            currentGridPos = pos;
            this.State().TryEnter<AttackerHold>();
        }

        /// <summary>
        /// The colour depends on whether the model is a defender; current and total come from the
        /// model hp and the level definition hp.
        /// </summary>
        private void UpdateHpBar()
        {
            m_hpBar.Color = m_model.IsDefender ? new Color(240f, 181f, 0) : new Color(0f, 166f, 255f);
            m_hpBar.Current = m_model.hp;
            m_hpBar.Total = m_model.levelDef.hp;
            m_hpBar.UpdateProgress();
        }

        /// <summary>
        /// Stops listening first, so no later event can switch to another state once finishing has
        /// begun. The finish state waits model.delay before its exit animation.
        /// </summary>
        public void Remove()
        {
            m_model.OnEvent -= this.HandleEvent;
            this.State().Enter<AttackerFinish>(s => s.SetDelay(model.delay));
        }

        /// <summary>
        /// Releases the asset requester, then destroys the object either at once or after 1.5
        /// seconds.
        /// </summary>
        public void Destroy(bool immediate = false)
        {
            if(m_assetRequester != null)
            {
                m_assetRequester.Dispose();
            }
            if(immediate)
            {
                GameObject.Destroy(gameObject);
                return;
            }
            GameObject.Destroy(gameObject, 1.5f);
        }

        public void PlayAttackEffect(bool critical, IEnumerable<BuildingModel> buildings = null)
        {
            // The critical sound is used only for a critical hit that has one defined. Skipping a
            // sound that is already playing keeps simultaneous attacks from stacking it.
            var soundFile = critical&&def.criticalAttackSoundFile!=null ? def.criticalAttackSoundFile : def.attackSoundFile;
            if(!Singleton<SoundManager>.I.CheckPlay(soundFile))
            {
                Singleton<SoundManager>.I.PlaySE(soundFile);
            }
            if(buildings != null)
            {
                foreach(var building in buildings)
                {
                    ability.ShowAttackEffect(building);
                }
            }
        }

        /// <summary>
        /// Cross-fades over 0.5 seconds when an Animator exists; otherwise the name is kept for
        /// InitAttackerModel.
        /// </summary>
        public void Animate(string anim)
        {
            if(animator)
            {
                animator.CrossFade(anim, 0.5f);
            }else{
                m_scheduledAnimation = anim;
            }
        }

        /// <summary>
        /// Maps model events to states. A target change goes to idle or to the defender chase, a
        /// path change goes to movement, and reaching a target or attacking a defender goes to
        /// attack. Plain and critical attacks only play effects, reading evt.args as the buildings
        /// hit, and damage refreshes the bar. Other event types are ignored.
        /// </summary>
        void HandleEvent(AttackerModel.Event evt)
        {
            switch(evt.type)
            {
            case AttackerModel.EventType.DELETE:
                Remove();
                break;
            case AttackerModel.EventType.CHANGE_TARGET:
                this.State().TryEnter<AttackerIdle>();
                break;
            case AttackerModel.EventType.CHANGE_TARGET_DEFENDER:
                this.State().TryEnter<AttackerMoveToDefender>();
                break;
            case AttackerModel.EventType.CHANGE_PATH:
                this.State().TryEnter<AttackerMove>();
                break;
            case AttackerModel.EventType.REACH_TARGET:
                this.State().TryEnter<AttackerAttack>();
                break;
            case AttackerModel.EventType.ATTACK_DEFENDER:
                this.State().TryEnter<AttackerAttack>();
                PlayAttackEffect(false);
                break;
            case AttackerModel.EventType.ATTACK:
                PlayAttackEffect(false, evt.args as IEnumerable<BuildingModel>);
                break;
            case AttackerModel.EventType.ATTACK_CRITICAL:
                PlayAttackEffect(true, evt.args as IEnumerable<BuildingModel>);
                break;
            case AttackerModel.EventType.DAMAGE:
                UpdateHpBar();
                break;

            }
        }
    }
}

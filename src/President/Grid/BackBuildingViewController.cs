/*
 * Controls how one building looks while the back-building view is in use. It picks a tint and
 * alpha from session, rival-attack and BackBuildingViewManager state and pushes them through
 * IColorProvider. When the alpha reaches 0 or is forced, it hides the building's renderers, shows
 * a FieldRange footprint in their place, locks the balloon and switches off a promotion area
 * effect. It registers with the manager while the building's hook reports visible, and a per-frame
 * check replays legacy animations when the alpha changes. Release reuses the OnDestroy teardown,
 * and Initialize resets state for pooled reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models;
using President.Tweening;
using UnityEngine;
using Methods = President.Tweening.Methods;

namespace President.Grid
{
    // NOTE: 保管物対象のオブジェクトはアニメーションを切ること
    public class BackBuildingViewController
        : BuildingHandler, ICollisionIgnorer, IColorProvider
    {
        static readonly Logger logger = new Logger("ingame.grid.back_building_view");

        /// <summary>
        /// Renderers carrying this tag stay enabled when the building is hidden.
        /// </summary>
        public const string protectTag = "ProtectFromBackbuildingView";
        
        /// <summary>
        /// True while this controller is managed by BackBuildingViewManager; keeps Manage and
        /// Unmanage paired.
        /// </summary>
        private bool m_registered;
        private bool m_shouldIgnore;

        private Color m_groundColor = Color.white;
        private Color m_forgroundColor = Color.white;
        public bool isForcedAlpha = false;

        private PrefabHolder<FieldRange> m_ground;
        /// <summary>
        /// Renderers disabled by the last hide, each with its enabled state at that time. Only
        /// enabled ones are saved, so a restore turns each one back on.
        /// </summary>
        private List<CTuple<bool, Renderer>> m_renderers = new List<CTuple<bool, Renderer>>();
        private PromotionController promotionController;
        private AreaEffectController areaEffectController;

        private ColorContainer m_color = new ColorContainer();
        /// <summary>
        /// alpha holds the last applied alpha and alphaOld its value at the previous Update, so a
        /// change between frames can be detected.
        /// </summary>
        private float alpha = 1.0f;
        private float alphaOld = 1.0f;
        private Animation[] animations;

        private bool m_toBeDestroyed = false;
        private bool m_curFlag;
        /// <summary>
        /// Whether this controller holds a lock on the balloon, so Lock and Unlock stay paired.
        /// </summary>
        private bool m_locked;

        private TweeningContext<float> m_lastTweener = null;

        ColorContainer IColorProvider.color
        {
            get
            {
                return m_color;
            }
        }

        bool ICollisionIgnorer.shouldIgnore
        {
            get
            {
                return m_shouldIgnore;
            }
        }

        /// <summary>
        /// Writes through to the footprint only while it is active; otherwise the value is just
        /// stored.
        /// </summary>
        public Color groundColor
        {
            set
            {
                if (m_ground != null && m_ground.isActive)
                {
                    m_ground.instance.color = value;
                }
                m_groundColor = value;
            }
            get
            {
                return m_groundColor;
            }
        }

        /// <summary>
        /// Used by GetColor for non-road buildings in hide-without-road mode; setting it reapplies
        /// the color at once.
        /// </summary>
        public Color forgroundColor
        {
            set
            {
                m_forgroundColor = value;
                Apply();
            }
        }

        /// <summary>
        /// Animations are collected once here, so children added later are neither replayed nor
        /// stopped.
        /// </summary>
        private void Awake()
        {
            promotionController = GetComponent<PromotionController>();
            areaEffectController = GetComponent<AreaEffectController>();
            animations = GetComponentsInChildren<Animation>();
        }

        /// <summary>
        /// Resets the flags a previous release left set and subscribes to hook state changes, which
        /// OnDestroy unsubscribes. The footprint holder's setup callback initializes the FieldRange
        /// for this model and seeds both the footprint and m_groundColor from GetGroundColor.
        /// </summary>
        public override void Initialize(IBuildingModel model)
        {
            m_toBeDestroyed = false;
            isForcedAlpha = false;
            m_forgroundColor = facade.buildingParameters.color.SemiTransparentColor;

            building.hook.OnChangeState += HandleChangeVisibility;

            m_ground = new PrefabHolder<FieldRange>(
                SingletonBehaviour<GridFacade>.Instance.buildingRegionPrefab,
                instance =>
                {
                    instance.Initialize(SingletonBehaviour<GridFacade>.Instance, model, transform);
                    instance.color = m_groundColor = GetGroundColor(); // ユーザーによって色が変わる
                });
            
        }

        /// <summary>
        /// このメソッドを呼んだ時点でのIBuildingModelから該当するユーザーを検索して色を取得します
        /// NOTE: このメソッドの呼び出しが必要なケースは稀なので、プロパティで色を持たないようにしています
        /// </summary>
        /// <returns></returns>
        public Color GetGroundColor()
        {
            // In multiplayer with an owner found, the owner's building color is used; otherwise
            // the reserved color is used. isForcedAlpha keeps the RGB but sets alpha to 0.
            Color color = Color.white;

            if (Session.current.isMulti && building.buildingModel != null && building.buildingModel.user != null)
            {
                UserModel model = building.SearchOwnerUserModel();
                if (model != null)
                {
                    color = model.buildingColor.color;
                    return new Color(color.r, color.g, color.b, !isForcedAlpha ? color.a : 0.0f);
                }
            }
            
            // ここに来るのは以下ケース
            // デフォルトがケトル地面なので、前提条件として管保管物でシングルプレイ
            // マルチだけど、他人の保管物を操作（ケトル地面）
            color = facade.buildingParameters.color.ReservedColor;
            return new Color(color.r, color.g, color.b, !isForcedAlpha ? color.a : 0.0f);
        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            // Placed roads skip this. Only a visibility change is handled, and it hides the
            // building when its model is not visible.
            if (!building.isTemporary && building.model.def.isKindOfRoad)
            {
                return;
            }

            if (evt.type == BuildingModel.EventType.VISIBILITY_CHANGED)
            {
                Toggle(!building.buildingModel.visible);
            }
        }

        /// <summary>
        /// A true flag hides the building. Apply calls this on every color update, so the early
        /// return keeps repeated calls with the same flag from redoing any work. The footprint is
        /// shown only while hidden and is drawn with the building's rotated shape.
        /// </summary>
        private void Toggle(bool flag)
        {
            if (m_curFlag == flag)
            {
                return;
            }
            
            m_curFlag = flag;
            m_ground.SetActive(flag);

            if (flag)
            {
                m_ground.instance.Show(BuildingGeometryExtensions.GetRotatedShape(building.model), false);
            }

            if (!flag)
            {
                RestoreRendererStates();
                
                // 昇格
                SetPromotionEffect(true);
                
                if (building.balloon != null && m_locked)
                {
                    LockExtensions.Unlock(building.balloon);
                    m_locked = false;
                }
            }
            else
            {
                // Restoring before saving puts back anything from an earlier hide, so the saved
                // list never holds stale entries.
                RestoreRendererStates();
                SaveAndEraseRenderers();
                
                // 昇格
                SetPromotionEffect(false);

                if (building.balloon != null && !m_locked)
                {
                    m_locked = true;
                    LockExtensions.Lock(building.balloon);
                }
            }
        }

        private void SaveAndEraseRenderers()
        {
            // X地面は除外する
            Renderer gr = m_ground.instance != null ? m_ground.instance.Range.renderer : null;

            // Skips the footprint's own renderer, protected renderers and ones already off, so a
            // later restore cannot enable something that was off before the hide.
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                if (renderer == gr)
                {
                    continue;
                }

                if (renderer.tag == protectTag)
                {
                    continue;
                }

                if (!renderer.enabled)
                {
                    continue;
                }
                
                m_renderers.Add(
                    CTuple.Create(renderer.enabled, renderer)
                );

                renderer.enabled = false;
            }
        }

        private void RestoreRendererStates()
        {
            // Each saved renderer that has not been destroyed gets its saved enabled state back;
            // Unity's bool conversion is false for destroyed ones.
            m_renderers.Clear(x =>
            {
                if (x.second)
                {
                    x.second.enabled = x.first;
                }
            });
        }

        /// <summary>
        /// shouldBecomeBridge(上に道をおける状態）であるかどうか
        /// 背景にかぶっていると橋にならない。
        /// </summary>
        public bool IsVisibleViewMode()
        {
            // E.g. center (5,5) and forefront position (6,4) give target (5.5,4.5); 5 <= 5.5 and 5
            // >= 4.5, so the building counts as visible. Roads always count as visible.
            var center = SingletonBehaviour<BackBuildingViewManager>.Instance.centerGridPos;
            //ここをforntfrontPosにする場合は板の資産とロジックの見直しが必要
            var target = BuildingGeometryExtensions.GetForeFrontPos(building.model) + new Vector2(-0.5f, 0.5f);
            return (center.x <= target.x && center.y >= target.y)
                   || building.model.def.isKindOfRoad;
        }

        /// <summary>
        /// 背景オブジェクトをフェードアウトさせる
        /// </summary>
        /// <param name="color"></param>
        private void AnimateColor(Color color)
        {
            Color from = m_color.mulColor;
            Color to = color;

            if (m_lastTweener != null)
            {
                m_lastTweener.Stop();
            }

            if (from != to)
            {
                m_lastTweener = this
                    .Tween01(0.2f, x => ApplyAnimatedColor(x, from, to), Methods.easeOutExpo)
                    .FrameSkip(3)
                    .Delay(UnityEngine.Random.Range(0.0f, 0.2f));
            }
            
            m_shouldIgnore = (to.a < 1.0f || isForcedAlpha);
        }

        private void ApplyAnimatedColor(float f, Color from, Color to)
        {
            Color c = Color.Lerp(from, to, f);
            IColorProviderExtensions.UpdateColor(this, c, 0.0f, 0.0f);
            alpha = c.a;

            Toggle(to.a <= 0.0f || isForcedAlpha);
        }

        public void Apply()
        {
            // After OnDestroy or release this does nothing until Initialize clears the flag; the
            // this check skips a destroyed component.
            if (m_toBeDestroyed)
            {
                return;
            }
            
            if (this)
            {
                STuple<Color, float> t = GetColor();
                IColorProviderExtensions.UpdateColor(this, t.first, 0.0f, t.second);
                // Recorded for the per-frame animation check in Update.
                alpha = t.first.a;

                // Any alpha below 1, or a forced alpha, makes collisions ignore the building; only
                // a 0 alpha, or a forced one, hides it by Toggle(true), so a tinted one still shows.
                m_shouldIgnore = (t.first.a < 1.0f || isForcedAlpha);

                Toggle(t.first.a <= 0.0f || isForcedAlpha);
            }
        }

        /// <summary>
        /// Acts only when a PromotionController is in its effect state and an AreaEffectController
        /// exists. Toggle passes false on hide and true on show, so the promotion edge follows the
        /// building's visibility.
        /// </summary>
        private void SetPromotionEffect(bool enable)
        {
            if (promotionController == null)
            {
                return;
            }

            if (!(promotionController.currentState is PromotionControllerStates.EffectState))
            {
                return;
            }

            if (areaEffectController == null)
            {
                return;
            }

            areaEffectController.enableEffect = enable;
        }

        /// <summary>
        /// alphaOld is updated after the check, so each frame compares against the previous one.
        /// </summary>
        private void Update()
        {
            UpdateAnimations();
            alphaOld = alpha;
        }

        /// <summary>
        /// α値で変化するアニメーションを行う
        /// </summary>
        private void UpdateAnimations()
        {
            // アニメーション持ち
            if (alphaOld == alpha)
            {
                return;
            }
            
            // Plays only when the alpha changed and is above 0. A fade from 0 to 1 replays
            // animations; a fade to 0 does not.
            if (alpha <= 0.0f)
            {
                return;
            }
            
            if (animations == null)
            {
                return;
            }
            if (animations.Length == 0)
            {
                return;
            }
            // 必ずLagacyだから
            // 濃くなったら再生する
            foreach (Animation a in animations)
            {
                a.Play();
            }
        }

        /// <summary>
        /// Checked in order. An invalidated handler gets white. In a rival city, a non-road
        /// building that the last selected attacker cannot attack gets 70% black, with 1.0 as the
        /// second value. Hide-without-road mode gives roads white and others the foreground color.
        /// An active manager gives white when IsVisibleViewMode holds and fully transparent white
        /// otherwise, which hides the building through Apply. Everything else gets white. An
        /// attackable building in a rival city falls through to the later checks.
        /// </summary>
        private STuple<Color, float> GetColor()
        {
            if (invalidated)
            {
                return STuple.Create(Color.white, 0.0f);
            }
            if (Session.current.isRivalCity)
            {
                var attacker = GameUI.Instance.AttackerSelector.GetLastSelectedAttacker();
                if (attacker != null)
                {
                    var isAttackableType = attacker.Value.attacker.attackableBuildingTypes.Contains(building.buildingModel.GetAttackableType());
                    if (!isAttackableType && !building.model.def.isKindOfRoad)
                    {
                        return STuple.Create(new Color(0f, 0f, 0f, 0.7f), 1.0f);
                    }
                }
            }
            if (SingletonBehaviour<BackBuildingViewManager>.Instance.hideWithoutRoad)
            {
                if (building.model.def.isKindOfRoad)
                {
                    return STuple.Create(Color.white, 0.0f);
                }
                else
                {
                    return STuple.Create(m_forgroundColor, 0.0f);
                }
            }
            else if (SingletonBehaviour<BackBuildingViewManager>.Instance.isActive)
            {
                if (IsVisibleViewMode())
                {
                    return STuple.Create(Color.white, 0.0f);
                }
                else
                {
                    return STuple.Create(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.0f);
                }
            }
            else
            {
                return STuple.Create(Color.white, 0.0f);
            }
        }
        
        /// <summary>
        /// Registers with the manager the first time the hook reports visible and unregisters when
        /// it reports hidden; m_registered stops duplicate calls. Destroyed building or hook
        /// objects are skipped, and exceptions are logged here instead of leaving the handler.
        /// </summary>
        private void HandleChangeVisibility()
        {
            try
            {
                if (!building)
                {
                    return;
                }
                if (!building.hook)
                {
                    return;
                }

                if (!m_registered && building.hook.visible)
                {
                    SingletonBehaviour<BackBuildingViewManager>.Instance.Manage(this);
                    m_registered = true;
                }
                else if (m_registered && !building.hook.visible)
                {
                    SingletonBehaviour<BackBuildingViewManager>.Instance.Unmanage(this);
                    m_registered = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionDebugger.DetectUnsupportedException(ex);
                logger.Error("error: {0}", ex.ToString());
            }
        }

        protected void OnDestroy()
        {
            // Set first so Apply ignores any later color update.
            m_toBeDestroyed = true;
            // The handler is always removed; unmanaging happens only when registered and the
            // manager still exists.
            if (building && building.hook)
            {
                building.hook.OnChangeState -= HandleChangeVisibility;
            }
            if (m_registered && SingletonBehaviour<BackBuildingViewManager>.Instance)
            {
                SingletonBehaviour<BackBuildingViewManager>.Instance.Unmanage(this);
            }

            // Only deactivates the footprint; the next Initialize creates a new holder.
            if (m_ground != null)
            {
                m_ground.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the controller to defaults for pooling: animations stop, colors and alphas
        /// reset, then the OnDestroy teardown runs. m_registered is cleared only afterwards because
        /// OnDestroy reads it to decide whether to unmanage.
        /// </summary>
        protected override void OnReleaseImpl()
        {
            foreach (Animation a in animations)
            {
                a.Stop();
            }

            m_groundColor = Color.white;
            m_forgroundColor = Color.white;
            m_color = new ColorContainer();
            isForcedAlpha = false;
            alpha = 1.0f;
            alphaOld = 1.0f;

            OnDestroy();

            m_registered = false;
            m_shouldIgnore = false;
        }
    }
}

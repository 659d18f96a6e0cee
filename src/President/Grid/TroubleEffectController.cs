/*
 * Shows and drives the visual for a building's happening effect. Initialize and OnUpdateBuilding
 * set the trouble tint and start the Happening coroutine. The coroutine waits for the model's
 * lock, spawns the prefab named by the effect definition under the balloon root, and polls the
 * model to refresh the HP display until the effect is completable or no happening remains. It then
 * removes the instance, lets the owner or team complete the happening, waits until the model drops
 * it, and calls Cleanup. Update events use m_effectInstance to decide whether to start a run, stop
 * one, or do nothing.
 */
using UnityEngine;
using System;
using System.Collections;

using President.Models;
using President.Models.Defs;


namespace President.Grid {

public class TroubleEffectController : BuildingHandler, IColorProvider
{
    /// <summary>
    /// Instance spawned by the running Happening coroutine, destroyed by Cleanup.
    /// </summary>
    GameObject m_effectInstance;

    /// <summary>
    /// Set by OnCallFriend and reset by Cleanup.
    /// </summary>
    private bool isFriendCalled = false;

    private ColorContainer m_color = new ColorContainer();
    ColorContainer IColorProvider.color { get { return m_color; } }

    public GameObject callFriendIcon {
        get {
            return parameters != null ? parameters.troubleEffectController.callFriendIcon : null;
        }
    }

    /// <summary>
    /// Covers a building that already carries a happening effect when set up, so the visual appears
    /// without waiting for an update event.
    /// </summary>
    public override void Initialize(IBuildingModel model) {
        var m = (model as BuildingModel);
        if( m == null )
            return;

        if( m.happeningEffect != null ) {
            IColorProviderExtensions.UpdateColor(this, m.GetTroubleColor(), 0.0f, 0.0f);
            StartCoroutine( Happening(m) );
        }
    }

    public override void OnUpdateBuilding(BuildingModel.Event evt) {
        var m = building.buildingModel;
        if( m == null )
            return;

        // The tint is refreshed on every update, whatever state the effect is in.
        IColorProviderExtensions.UpdateColor(this, m.GetTroubleColor(), 0.0f, 0.0f);

        bool hasHappningEffect = m.hasHappeningEffect;
        bool hasHappning = m.hasHappening;

        // A run starts only when nothing is shown and the effect either transmits or a happening
        // is active. Earlier coroutines and leftovers are cleared first so an older run cannot
        // keep driving the effect.
        if( hasHappningEffect && !m_effectInstance ) {
            if( m.happeningEffect.def.transmitEffect || hasHappning ) {
                StopAllCoroutines();
                Cleanup();

                StartCoroutine( Happening(m) );
            }
            
        } else if( !hasHappningEffect && m_effectInstance ) {
            // The effect has ended while its instance is still shown, so the coroutine is stopped
            // and the instance removed.
            StopAllCoroutines();
            Cleanup();
        }
    }

    private void Cleanup() {
        if( m_effectInstance ) {
            Destroy(m_effectInstance);
        }

        isFriendCalled = false;
    }

    /// <summary>
    /// Centers the effect on the sprite rect, 40 units higher, at z -400. For example, a 200 by 100
    /// rect gives (100, 90, -400).
    /// </summary>
    Vector3 GetOffset() {
        var r = building.spriteRect;
        return new Vector3(r.width / 2.0f, r.height / 2.0f + 40, -400);
    }

    IEnumerator Happening(BuildingModel model)
    {
        // Each pass waits 0.1 s. The HP display refreshes only after infoDelaySpan, summed from
        // TimeProvider's m_delta on each pass, exceeds 2, and only if the HP percentage fell by
        // more than 0.1. END_MARGIN is the wait between checks for the happening's removal.
        const float INTERVAL = 0.1f;
        const float IFNO_DELATE_SPAN = 2.0f;
        const float DELTA_PER_DAMAGE = 0.1f;
        const float END_MARGIN = 0.5f;


        // Nothing is read from the model until it is unlocked; each check yields one frame.
        while( Core.LockExtensions.IsLocked(model) )
        {
            yield return null;
        }

        // The effect captured here stays fixed for this run. preHp starts from this effect's
        // percentage, but later comparisons read the model's current happening.
        var defSetted = model.happeningEffect;

        //発生させた作業員のHP
        float preHp = defSetted.currentHpPercentage;

        //情報更新の遅延時間
        float infoDelaySpan = 0.0f;

        //与えられたダメージ
        float deltaHp;

        Vector3 offset = GetOffset();

        GameObject resource = GetEffectPrefab(defSetted);
        GameObject instance = null;
        TroubleEffect effectController = null;

        // With no prefab, the loop still runs, but effectController stays null and nothing is
        // drawn.
        if( resource != null )
        {
            instance = UnityUtils.Instantiate(GetEffectPrefab(defSetted));
            this.m_effectInstance = instance;
            instance.transform.Setup(building.balloonRoot, offset);

            // HP付きバフの描画
            effectController = instance.GetComponent<TroubleEffect>();
            effectController.SetType(defSetted.type);
            effectController.SetStatus(model.hasHappening);
            effectController.SetMaxHP(defSetted.param.hp);
            effectController.SetHP(defSetted.hp);
        }

        // Places the new instance relative to the balloon root; returns at once when no instance
        // was made.
        RepositionZ();

        // Ends when the effect becomes completable. It also breaks at once when the happening
        // disappears; only the hasHappening branch waits between passes.
        while( !defSetted.isCompletable )
        {
            //発生し続ける
            infoDelaySpan += SingletonBehaviour<TimeProvider>.Instance.m_delta;

            //作業領域内にいる作業員HPを取得
            if( model.hasHappening )
            {
                //作業員がいたらHP表示を更新
                if (infoDelaySpan > IFNO_DELATE_SPAN)
                {

                    // Example: preHp 0.8 and current 0.65 give 0.15, above 0.1, so the bar
                    // updates, preHp becomes 0.65 and the timer restarts. A drop to 0.75 gives
                    // 0.05, so nothing changes and the next pass compares again.
                    deltaHp = preHp - model.happening.currentHpPercentage;

                    //HPが減ってるら攻撃を受けている
                    if (deltaHp > DELTA_PER_DAMAGE)
                    {
                        infoDelaySpan = 0.0f;
                            

                        //自分のHPの変更
                        preHp = model.happening.currentHpPercentage;
                        if (effectController)
                        {
                            effectController.SetHP(defSetted.hp);

                            // The damage animation plays only for the owner or their team, while
                            // the HP bar updates for every viewer.
                            if (model.user.IsSameUserOrTeam(facade.currentUser))
                            {
                                effectController.DamageEffect(deltaHp);
                            }
                                
                        }
                    }
                }

                yield return new WaitForSeconds(INTERVAL);
            }
            else
            {
                //発生完了を待つ
                break;
            }
        }

        //終了時エフェクトの削除
        Destroy(instance);

        // Only the owner or team completes the happening. Every viewer then checks every 0.5 s
        // until the model's happening is cleared, and only then runs Cleanup.
        if( model.hasHappening )
        {

            //HPが自分の建物かチームの建物ならば削除を行う
            if (model.user.IsSameUserOrTeam(Session.current.user))
            {
                CompleteHappeningActionExtensions.CompleteHappening(model.user.GetValue(facade.session), model);
            }
                

            //HPが削除されるまで待つ
            while (model.happening != null)
            {
                yield return new WaitForSeconds(END_MARGIN);
            }
        }

        Cleanup();
    }

    /// <summary>
    /// Parents the instance to the building so its local position can be set from the balloon
    /// root's local position plus the offset, then moves it under the balloon root. Unity keeps the
    /// world position when the parent changes, so that placement survives. The Panic child is set
    /// to the balloon root's z minus 100.
    /// </summary>
    public void RepositionZ() {
        if( m_effectInstance == null )
            return;

        m_effectInstance.transform.parent = building.transform;
        var offset = GetOffset();
        m_effectInstance.transform.localPosition = new Vector3(building.balloonRoot.localPosition.x + offset.x,
                                                               building.balloonRoot.localPosition.y + offset.y,
                                                               offset.z);
        m_effectInstance.transform.parent = building.balloonRoot;
        var te = m_effectInstance.GetComponent<TroubleEffect>();
        te.Panic.transform.localPosition = new Vector3(te.Panic.transform.localPosition.x,
                                                       te.Panic.transform.localPosition.y,
                                                       building.balloonRoot.localPosition.z - 100);
    }

    [Serializable]
    public class Params
    {
        [SerializeField]
        public GameObject callFriendIcon;
    }

    /// <summary>
    /// Completes the happening as the facade's current user, whereas Happening completes it as the
    /// model's owner.
    /// </summary>
    void CompleteHappening()
    {
        CompleteHappeningActionExtensions.CompleteHappening(this.facade.currentUser, this.building.buildingModel);
    }

    /// <summary>
    /// Posts an alert at the balloon, marks the friend call, and sends the active happening's id
    /// for the session user. A happening must be present, since its id is read directly.
    /// </summary>
    void OnCallFriend()
    {
        Singleton<AlertLog>.I.AddMessage("助けを呼びました" , building.balloonRoot.transform.position);
        isFriendCalled = true;
        SendHappeningActionExtensions.SendHappening(Session.current .user, building.buildingModel .happening .userHappeningId );
    }

    /// <summary>
    /// Loads from Resources by the definition's path. A missing asset or one that is not a
    /// GameObject yields null.
    /// </summary>
    GameObject GetEffectPrefab(HappeningModel model)
    {
        return Resources.Load(model.def.effectFilePath) as GameObject;
    }

    void OnDestroy() {
        Cleanup();
    }

    public override bool DispatchMultiple() {
        return false;
    }

    /// <summary>
    /// Spawns a fixed effect per happening type as a child of this object at z -100. Types without
    /// a case spawn nothing.
    /// </summary>
    void PlayEffect(HappeningType type) {
        //とりあえずの物です
        GameObject effect = null;
        switch (type)
        {
            case HappeningType.FIRE:
                effect = Instantiate(Resources.Load("Effects/CB_UI_FX_Skill012_A_001")) as GameObject;
                break;

            case HappeningType.DISEASE:
                effect = Instantiate(Resources.Load("Effects/CB_UI_FX_Skill010_A_001")) as GameObject;
                break;

            case HappeningType.CRIME:
                effect = Instantiate(Resources.Load("Effects/CB_UI_FX_Skill011_A_001")) as GameObject;
                break;

            case HappeningType.MONSTER:
                effect = Instantiate(Resources.Load("Effects/CB_UI_FX_Skill010_A_001")) as GameObject;
                break;

            case HappeningType.GRAFFITI:
                effect = Instantiate(Resources.Load("Effects/CB_UI_FX_Skill011_A_001")) as GameObject;
                break;

            case HappeningType.DISRUPTION:
                effect = Instantiate(Resources.Load("Effects/CB_UI_FX_Skill011_A_001")) as GameObject;
                break;
            default:

                break;

        }

        if (effect == null)
        {
            return;
        }

        //等倍にしかしないから。今は変わらない
        Vector3 parentScale = effect.transform.localScale;
        effect.transform.parent = this.transform;
        effect.transform.localPosition = new Vector3(0, 0, -100);
        effect.transform.localRotation = Quaternion.identity;
        effect.transform.localScale = parentScale;
    }

    protected override void OnReleaseImpl()
    {
    }

}
} // president.grid namespace

/*
 * Performs a gacha draw. On entry it freezes the grid and sends the draw request with the ids of
 * the model's sets, the user's gold and the cost. On success it loads GachaManager if none exists,
 * applies the drawn items, and runs GachaManager.Setup before showing GachaPanel. A request error
 * or a failed Setup shows an alert and reloads the main scene, setting isErrorExit so LeaveImpl
 * restores sound and grid and destroys the manager. Update waits for setup, then a tap after
 * completion or a forced skip hands the same model to GachaResultState.
 */
using UnityEngine;
using System.Linq;

using President.Grid;
using President.Models;
using President.Models.Defs;


#pragma warning disable 0618 // suppressing warning for SingletomMonoBehaviour obsolete

namespace President.App.MainStates
{
    public class GachaState : PlayingState
    {
        /// <summary>
        /// Chooses LeaveImpl's path: full teardown after an error, or light cleanup when passing to
        /// the result state.
        /// </summary>
        bool isErrorExit;
        GachaModel model;
        GameObject gachaManager;
        GachaPanel panel;

        public GachaState() { }

        public GachaModel Model { get { return model; } set { model = value; } }
        public override bool isReadyForNotify { get { return false; } }

        protected override void EnterImpl()
        {
            isErrorExit = false;

            var gold = SingletonBehaviour<GridFacade>.Instance.currentUser.gold;
            var target = model.gachaSets.Select(g => g.id).ToList();

            // Paired with Validate, which is called either in GachaResultState.LeaveImpl or in the
            // error path of LeaveImpl here.
            SingletonBehaviour<GridFacade>.Instance.Invalidate();
            Native.TrackAdjustRouletteSpin();

            // The callback receives the error status e and the draw result m.
            Singleton<HttpManager>.I.GachaDraw(model.id, target, gold, model.needGold,
            (e, m) =>
            {
                if (!e.hasError)
                {
                    // An instance survives a retry from the result state, so the sound Push and
                    // instantiation happen only on the first draw of a sequence.
                    if (SingletonBehaviour<GachaManager>.Instance == null)
                    {
                        Singleton<SoundManager>.I.Push();
                        gachaManager = (GameObject)Instantiate(Resources.Load("Common/GachaManager"));
                        gachaManager.transform.parent = SingletonBehaviour<Main>.Instance.transform;
                        gachaManager.transform.localPosition = Vector3.zero;
                        gachaManager.transform.localRotation = Quaternion.identity;
                        gachaManager.transform.localScale = Vector2.one;
                    }
                    // Unregistered again in LeaveImpl.
                    SingletonBehaviour<FramerateController>.Instance.Register(SingletonBehaviour<GachaManager>.Instance);
                    // Items sent as presents only raise the notice count, e.g. three items add 3.
                    // Other items are added to building storage with their counts, marked new and
                    // silent.
                    if (m.isPresent)
                    {
                        currentUser.notice += m.items.Count;
                        currentUser.SetDirty();
                    }
                    else
                    {
                        // Build済み建物の抽選した場所にボーナスで登録された建物を設置する
                        foreach (var item in m.items)
                        {
                            var buildingDef = Def<BuildingDef>.Get(item.buildingId);
                            SingletonBehaviour<GridFacade>.Instance.currentUser.storageBuildings.Add(buildingDef.defaultParam, item.count, isNew:true, isSilence:true);
                        }
                    }
                    // アニメを始める前に、建造物更新、ガチャ終了後のレストランへの動線確保を済ませておく
                    SingletonBehaviour<GachaManager>.Instance.StartCoroutine(SingletonBehaviour<GachaManager>.Instance.Setup(model, m, (isSuccess) =>
                    {
                        panel = panels.Show<GachaPanel>("GachaPanel");
                        panel.Setup(SingletonBehaviour<GachaManager>.Instance);
                        SingletonBehaviour<Fade>.Instance.In();
                        if (!isSuccess)
                        {
                            GameUI.Instance.ShowAlertDialog(e.message, () =>
                            {
                                // Pop here undoes the Push done when the manager was created;
                                // LeaveImpl also pops on the error exit.
                                isErrorExit = true;
                                Singleton<SoundManager>.Instance.Pop();
                                Application.LoadLevel("main");
                            });
                        }
                    }));
                }
                else
                {
                    // This path is reached before any Push or manager creation, so the alert only
                    // fades in and reloads the scene.
                    SingletonBehaviour<Fade>.Instance.In();
                    GameUI.Instance.ShowAlertDialog(e.message, () =>
                    {
                        isErrorExit = true;
                        Application.LoadLevel("main");
                    });
                }
                // Sent after both outcomes, so listeners to any user event refresh after the gold
                // or item changes.
                SingletonBehaviour<GridFacade>.Instance.currentUser.Emit(UserModel.EventType.ALL, null);
            });
        }

        protected override void LeaveImpl()
        {
            if (SingletonBehaviour<FramerateController>.Instance != null)
            {
                SingletonBehaviour<FramerateController>.Instance.Unregister(SingletonBehaviour<GachaManager>.Instance);
            }
            // Stops the one-shot roulette music and end sounds, whichever of them may still be
            // playing.
            Singleton<SoundManager>.Instance.StopBGM("cty_bgm_Roulette_oneshot");
            Singleton<SoundManager>.Instance.StopSE("013_e_roulette_end");
            Singleton<SoundManager>.Instance.StopSE("cty_se_roulette_end");
            if (panel != null)
            {
                panel.Hide();
                panel = null;
            }

            if (isErrorExit)
            {
                Singleton<SoundManager>.Instance.Pop();

                SingletonBehaviour<GridFacade>.Instance.Validate();

                // 開始演出の途中でエラーで抜けると、エラートースト表示したり処理を継続するのは色々困るので
                if (SingletonBehaviour<GachaManager>.Instance != null)
                {
                    SingletonBehaviour<GachaManager>.Instance.Cleanup();
                    Destroy(SingletonBehaviour<GachaManager>.Instance.gameObject);
                }
            }
            else
            {
                if (SingletonBehaviour<GachaManager>.Instance != null)
                {
                    // Only the main-draw parts are cleaned up; the manager stays alive for
                    // GachaResultState.
                    SingletonBehaviour<GachaManager>.Instance.CleanupMain();
                }
            }
        }

        protected override void Update()
        {
            base.Update();

            // Input is ignored until a manager exists and has finished setup, since the draw
            // response arrives asynchronously.
            if (SingletonBehaviour<GachaManager>.Instance == null) return;
            if (!SingletonBehaviour<GachaManager>.Instance.IsCompleteSetup) return;
            if ((SingletonBehaviour<GachaManager>.Instance.IsComplete() && Input.GetMouseButtonDown(0)) || SingletonBehaviour<GachaManager>.Instance.IsForcedSkip)
            {
                Enter<GachaResultState>(s => s.Model = model);
            }
        }

        /// <summary>
        /// Left empty, so the back button has no effect during the draw.
        /// </summary>
        public override void OnBack()
        {
        }
    }
}

/*
 * Runs the screen shown after a gacha draw. On entry it detaches the temporary building, has
 * GachaManager build the result display, starts the roulette music and fireworks sound, and fades
 * in. The result finishing, the back button or a confirmed retry each set isEnd. Update then
 * starts End once. End fades out, cleans up GachaManager, and then either re-enters GachaState
 * with the refreshed model or destroys the manager and goes to ShopState.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;


using President.Grid;
using President.Models;

#pragma warning disable 0618

namespace President.App.MainStates
{
    public class GachaResultState : PlayingState
    {
        GachaModel model;
        bool isEnd;
        bool isRetry;
        bool isGold;
        bool isInGameState;
        /// <summary>
        /// Latch that lets Update start End only once. Update clears it and EnterImpl does not set
        /// it back.
        /// </summary>
        bool isEndCheck = true;

        public GachaResultState() { }

        public GachaModel Model { get { return model; } set { model = value; } }

        public override bool isReadyForNotify { get { return false; } }

        protected override void EnterImpl()
        {
            isEnd = false;
            isRetry = false;
            isInGameState = false;

            // Moves the temporary building to the scene root by clearing its parent transform.
            SingletonBehaviour<GachaManager>.Instance.TemporaryBuilding.transform.parent = null;
            SetupResult(SingletonBehaviour<GachaManager>.Instance.IsTutorial);

            Singleton<SoundManager>.Instance.PlayBGM		("cty_bgm_Roulette_loop", 1.0f);
            Singleton<SoundManager>.Instance.PlaySE			("014_e_hanabi");
        }

        void SetupResult(bool isTutorial)
        {
            // The callback runs when the result display finishes. In the tutorial it also sets
            // isInGameState, so End opens ShopState with its close panel instead of the normal
            // shop view.
            SingletonBehaviour<GachaManager>.Instance.SetupResult(() =>
            {
                isEnd = true;
                isInGameState = isTutorial;
            });
            // The retry flow is wired only outside the tutorial.
            if (!isTutorial) SetupRetryButton();

            SingletonBehaviour<Fade>.Instance.In();
        }

        void SetupRetryButton()
        {
            // If there is no list or no matching entry, the method returns before
            // SetupResultOnRetry, so no retry action is attached.
            var list = SingletonBehaviour<GachaManager>.Instance.ElectedModel.List; // 全ガチャのリスト
            if (list == null) return;

            // 再DLした最新のガチャモデルを設定する
            var latestModel = list.gachas.FirstOrDefault(gm => model.Equals(gm));
            if (latestModel == null) return;

            // 取得した最新モデルをプロパティに保持する
            model = latestModel;

            // Runs when the retry panel is used. It does nothing once a retry is chosen, the state
            // is ending, or there is no panel. Otherwise it locks the buttons while the confirm
            // dialog is open.
            Action<GachaResultPanel> onSetup = p =>
            {
                if (isRetry || isEnd || p == null) return;

                p.RetryButton.enabled = false;
                p.DisableButtons();
                // The cost is placed into the message first, and the text is then pluralised by
                // the same count.
                var message = StringExtensions.AddPlural(string.Format(GameString.GetString(Message.Common_msg.CHECK_ROULETTE_RETRY), model.needGold), model.needGold, string.Empty);
                GameUI.Instance.ShowConfirmPanel(message,
                    () =>
                    {
                        // The check uses the locally known gold, e.g. needGold 50 against gold 30
                        // shows the insufficient-gold notice and unlocks the panel again. The draw
                        // itself is requested by GachaState after End re-enters it.
                        if (model.needGold > facade.currentUser.gold)
                        {
                            GameUI.Instance.ShowInsufficient(PayableResult.InsufficientGold);
                            p.RetryButton.enabled = true;
                            p.EnableButtons();
                        }
                        else
                        {
                            isEnd = true;
                            isRetry = true;
                        }
                    },
                    () => p.EnableButtons());
            };

            SingletonBehaviour<GachaManager>.Instance.SetupResultOnRetry(latestModel, onSetup);
        }

        protected override void LeaveImpl()
        {
            // Validate undoes the Invalidate done by GachaState.EnterImpl before the draw.
            if (SingletonBehaviour<GridFacade>.Instance != null) SingletonBehaviour<GridFacade>.Instance.Validate();
            if (Singleton<SoundManager>.Instance != null) Singleton<SoundManager>.Instance.StopSE("014_e_hanabi");
            if (isRetry)
            {
                // no pop because GachaState's bgm sound is started.
                Singleton<SoundManager>.Instance.StopBGM("cty_bgm_Roulette_loop");
            }
            else
            {
                // Pops the sound state that GachaState pushed when it first created GachaManager.
                if (Singleton<SoundManager>.Instance != null) Singleton<SoundManager>.Instance.Pop();
                SingletonBehaviour<Fade>.Instance.In();
            }
        }

        protected override void Update()
        {
            base.Update();

            if (isEndCheck && isEnd)
            {
                isEndCheck = false;
                StartCoroutine(End());
            }
        }

        IEnumerator End()
        {
            // Waits for the fade-out to finish before cleanup, so the teardown is not visible on
            // screen.
            yield return SingletonBehaviour<Fade>.Instance.Out();

            if (SingletonBehaviour<GachaManager>.Instance != null)
            {
                SingletonBehaviour<GachaManager>.Instance.CleanupResult();
                SingletonBehaviour<GachaManager>.Instance.Cleanup();
            }
            // On retry the manager object is cleaned up but not destroyed. GachaState then finds
            // the existing instance and skips its sound Push, which matches the missing Pop in
            // LeaveImpl.
            if (isRetry && model != null)
            {
                GachaManager.enableQuickAnim = true;
                Enter<GachaState>(s => s.Model = model);
            }
            else
            {
                GameObject.Destroy(SingletonBehaviour<GachaManager>.Instance.gameObject);

                // Turns the grid camera on for exactly one frame, then off again.
                SingletonBehaviour<GridCamera>.Instance.gameObject.SetActive(true);
                SingletonBehaviour<GridCamera>.Instance.camera.enabled = true;
                yield return new WaitForEndOfFrame();

                SingletonBehaviour<GridCamera>.Instance.camera.enabled = false;
                SingletonBehaviour<GridCamera>.Instance.gameObject.SetActive(false);
                if (isInGameState) Enter<ShopState>(s => s.SetupClosePanel(true));
                else               Enter<ShopState>(s => { if (isGold) s.SetupViewGold(true); });
            }
        }

        public override void OnBack()
        {
            // Ends the state as a normal close, without a retry, because isRetry stays false.
            isEnd = true;
        }
    }
}

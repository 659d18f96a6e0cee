/*
 * Plays the completion presentation for a happening, or for a hunt when given rewards instead of a
 * model. One Setup overload should be called before entry: the model one takes the title and
 * character image from the model's def and support staff, while the other clears the model.
 * Process pushes a GUI layer, loads the character bust and an optional title texture, plays a
 * jingle, shows the matching panel and waits until it is destroyed. It then requests reward stars
 * for supported models, pops the layer, restarts the grid and enters InGameState. LeaveImpl
 * releases the assets and restores the construct button and coin visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using President.Grid;
using President.Models;


#pragma warning disable 0618 // suppressing warning for SingletomMonoBehaviour obsolete


namespace President.App.MainStates
{
    //--------------------------------------------------------------------------------
    //
    // クラス : HappeningCompleteState
    //
    // 説明:
    //   施設拡張、お店リニューアル完了後ルーム演出のステート
    //

    public class HappeningCompleteState : PlayingState
    {

        private HappeningModel	    m_model;
        private bool				isHideConstructButton;
        private Panel				m_panel;
        private AssetHolder			assetBustup;
        private AssetHolder			assetTitleLogo;
        private string              m_characterImageFilePath;
        /// <summary>
        /// Uses the model's def when a model is set, and otherwise the name passed to the reward
        /// overload.
        /// </summary>
        private string              completeTitleAssetName { get { return m_model == null ? m_completeTitleAssetName : m_model.def.completeTitle; } }
        private string              m_completeTitleAssetName;    
        private List<Reward>        m_rewards;
        private Reward              m_bonus;
            
        private string              characterImageFilePath { get { return m_model == null ? m_characterImageFilePath : m_model.supportStaff.effectFileName; } } //サポートスタッフのエフェクト画像を入れる


        public void Setup(HappeningModel model)
        {
            m_model = model;
        }

        /// <summary>
        /// Clearing m_model makes both asset-name properties and Process take the hunt path.
        /// </summary>
        public void Setup(List<Reward> rewards, Reward bonus, string characterImage, string completeTitle)
        {
            m_rewards = rewards;
            m_bonus = bonus;
            m_characterImageFilePath = characterImage;
            m_completeTitleAssetName = completeTitle;
            m_model = null;
        }
        
        protected override void EnterImpl()
        {
            base.EnterImpl();

            if (m_model != null)
            {
                // Coin visibility is forced only on the model path, but LeaveImpl resets both
                // flags on every exit.
                GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.COIN).forceUnlocked = true;
                GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.BCOIN).forceUnlocked = true;
            }

            if (GameUI.Instance.ConstructButton.gameObject.activeSelf)
            {
                GameUI.Instance.ConstructButton.gameObject.SetActive(false);
                // Recorded so LeaveImpl shows the button again only when this state hid it.
                isHideConstructButton = true;
            }

            StartCoroutine(Process());
        }

        protected override void LeaveImpl()
        {
            // Each holder is released once and then nulled.
            if (assetTitleLogo != null) { assetTitleLogo.RequestRelease("default"); assetTitleLogo = null; }
            if (assetBustup != null) { assetBustup.RequestRelease("default"); assetBustup = null; }

            if (isHideConstructButton)
            {
                GameUI.Instance.ConstructButton.gameObject.SetActive(true);
            }
            // Uses Unity's object test, so a panel already destroyed counts as absent.
            if (m_panel)
            {
                // fix: ちゃんと破棄しないと演出が残り続けるよ.
                Object.Destroy(m_panel.gameObject);
            }
            base.LeaveImpl();
            GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.COIN).forceUnlocked = false;
            GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.BCOIN).forceUnlocked = false;
        }

        IEnumerator Process()
        {
            LayerManager.Instance.Push<LayerManager.GUI>();

            string assetName = "CB_UI_Full_Chara03_A_001"; //未設定

            //サポートスタッフ指定ある場合は、指定された画像アセットを取ってくる

            if (!string.IsNullOrEmpty(characterImageFilePath))
            {
                assetName = characterImageFilePath;
            } 

            // The loop below keeps the coroutine here until this load callback has stored the
            // holder.
            SpriteRepresentation.SpecialistFull(assetName).Load(a =>
            {
                assetBustup = a;
            });

            while (assetBustup == null)
            {
                yield return new WaitForEndOfFrame();
            }

            // With no title name, no title is loaded and assetTitleLogo is passed to the panel as
            // null.
            if (!string.IsNullOrEmpty(completeTitleAssetName))
            {
                SingletonBehaviour<AssetLoader>.Instance.LoadAsset(AssetLocation.TextureBundle("HappeningComplete", completeTitleAssetName, LoadingPriority.MIDDLE),
                    (ah) => assetTitleLogo = ah);

                while (assetTitleLogo == null)
                {
                    yield return null;
                }
            }

            // se
            Singleton<SoundManager>.I.Push();
            UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 0, () => Singleton<SoundManager>.I.PlaySE("006_jingle_city_rankup", 1.0f)); // 音をちょっと遅らせて被らなくする


            //プレゼントの数をカウント
            if (m_model != null)
            {
                m_panel = GameUI.Instance.ShowHappeningComplete(m_model, assetTitleLogo, (Texture2D)assetBustup.asset);
            }
            else
            {
                // When there is a bonus, the list lines up with m_rewards by index. For rewards of
                // types A and B with a bonus of type A, it becomes [bonus amount, 0]. Without a
                // bonus it stays null.
                List<int> extraRewardAmounts = null;

                if (m_bonus != null)
                {
                    extraRewardAmounts = new List<int>(m_rewards.Count);
                    foreach (Reward reward in m_rewards)
                    {
                        if (reward.GetType() == m_bonus.GetType())
                        {
                            extraRewardAmounts.Add(m_bonus.GetAmount(Session.current.user));
                        }
                        else
                        {
                            extraRewardAmounts.Add(0);
                        }
                    }
                }

                m_panel = GameUI.Instance.ShowHuntComplete(m_rewards, extraRewardAmounts,assetTitleLogo, (Texture2D)assetBustup.asset);
            }

            // After four seconds, pops the sound state pushed before the jingle.
            UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 4f, () =>
            {
                Singleton<SoundManager>.I.Pop();
            });



            //削除
            while (m_panel)
            {
                yield return 0;
            }

            if (m_model != null && m_model.isSupported)
            {
                // Stars start from the completed building's transform, one request per reward.
                Grid.Building targetBuilding = Grid.GridFacade.Instance.Retrieve(m_model.building);
                foreach (Reward reward in m_model.rewards)
                {
                    reward.RequestStar(targetBuilding.transform, Vector3.zero);
                }
            }

            // Pops the GUI layer pushed at the start of Process.
            LayerManager.Instance.Pop();
            Grid.GridFacade.Instance.StartNormal();
            Enter<InGameState>();
        }

    }
}

/*
 * Drives a multiplayer result podium screen. SetModels, or CreateVisitor, parents figure objects
 * under the podium slots and fills the name plates, rank sprites, reward icons and rating panel
 * from a FinishModel. Awake parks the reward and rating panels off-screen at x 2000, hides the
 * halo and lifts the title logo, and Start flattens the podium. Appear, AppearLogo, AppearReward
 * and RemoveRewardAndAppearRate then animate these pieces into view, and iTween completion
 * messages set isNext or invoke prizeCallback for the coroutines and callers waiting on them.
 * Update keeps figures 0 to 3 in fixed animations every frame.
 */
using President.Grid;
using President.Models.Apis.MultiPlay;
using President.ViewModels;
using President.Binders;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace President
{
    public class PanelResultPodium : Panel
    {
        [SerializeField]
        private GameObject podium;
        /// <summary>
        /// One transform per podium slot, matched by index to the visitors array, so SetModels
        /// needs at least as many slots as visitors; a null array makes SetModels only destroy the
        /// visitors.
        /// </summary>
        [SerializeField]
        private Transform[] modelParents;

        [SerializeField]
		private GameObject	m_window;
		[SerializeField]
		private GameObject	m_centerBG;
		[SerializeField]
		private GameObject	m_rewardRoot;
        [SerializeField]
        private tk2dCameraAnchor anchorBottom;

		/// <summary>
		/// SetModels fills the first N entries from finishModel.rewards and hides the rest up to
		/// index 4, so more than five rewards would index past the array.
		/// </summary>
		[SerializeField]
		public PvPReward[]	pvpRewards = new PvPReward[5];

        /// <summary>
        /// Shared by AppearReward and RemoveRewardAndAppearRate, so each call replaces the callback
        /// stored by the previous one.
        /// </summary>
        private System.Action prizeCallback;

		/// <summary>
		/// Indexed by podium slot; CreateVisitor can grow it and leave null gaps, which
		/// ScaleUpStandVisitors and PlayVisitorAnime skip.
		/// </summary>
		public Grid.Visitor[]	m_models;
		public float			visitorModelScale = 6f;

        [SerializeField]
        public PvPPodiumPlayerInfo playerInfoObj;
        /// <summary>
        /// Parallel to m_models when SetModels builds them; Appear_Impl indexes both with the same
        /// index.
        /// </summary>
        private PvPPodiumPlayerInfo[] playerInfos;

        [SerializeField]
        private GameObject titleLogo;
        /// <summary>
        /// The logo's resting position, captured in Awake before the logo is raised 130 units.
        /// </summary>
        private Vector3 titleBasePos = Vector3.zero;
        private float titleVelocityY = 0f;
        /// <summary>
        /// Bounces counted by AppearLogo_Impl; it is not reset, so once it reaches 3 a later
        /// AppearLogo only snaps the logo to y 0.
        /// </summary>
        private int titleBoundCount = 0;

        [SerializeField]
        private GameObject halo;

        [SerializeField]
        private tk2dSprite rankIcon;
        [SerializeField]
        private tk2dSprite rankLabel;
        [SerializeField]
        private tk2dSprite rankLabel2;
        [SerializeField]
        private tk2dSprite gettingSprite;

        [SerializeField]
        private PvPResultRatingInfo rateRoot;

        [SerializeField]
        private GameObject confetti;
        // ============================================================
        // Properties
        // ============================================================
		public GameObject window { get { return m_window; } }

        void Awake()
        {
            // Pins the bottom anchor to the GUI camera so the anchored content follows that
            // camera's screen edge.
            anchorBottom.AnchorCamera = GameUI.Instance.GUICamera;

            // Hidden at zero scale until Appear_Impl grows it to (2, 2, 1).
            halo.transform.localScale = Vector3.zero;

            // Both panels start at x 2000; AppearReward slides the reward panel to 0, and
            // RemoveRewardAndAppearRate sends it to -2000 while bringing the rating panel to 0.
            m_rewardRoot.transform.localPosition = new Vector3(2000, m_rewardRoot.transform.localPosition.y, m_rewardRoot.transform.localPosition.z);
            rateRoot.transform.localPosition = new Vector3(2000, rateRoot.transform.localPosition.y, rateRoot.transform.localPosition.z);

            // Appear_Impl later scales the logo from 2 back to 1.
            titleLogo.transform.localScale = Vector3.one * 2;
            // Collapsed to zero height; AppearReward scales y back to 1.
            m_centerBG.transform.localScale = new Vector3(1, 0, 1);

            titleBasePos = titleLogo.transform.localPosition;
            titleLogo.transform.localPosition = titleLogo.transform.localPosition + Vector3.up * 130;
        }

		public void	DestroyModelRoot() {
			foreach ( Transform modelParent in modelParents ) {
				UnityEngine.Object.Destroy( modelParent.gameObject );
			}
		}

        public void SetModels(FinishModel finishModel ,Grid.Visitor[] visitors )
        {
			// When this returns early, the rank sprites, rewards and rating panel are left
			// unchanged.
			if ( modelParents == null ) {
				// バトルシーン以外ではesperListOfPlayerのビューを出していないので削除だけして終了
				foreach ( Grid.Visitor visitor in visitors ) {
					UnityEngine.Object.Destroy( visitor.gameObject );
				}

				return;
			}

			// Clears figures and name plates from an earlier call so repeated calls don't stack
			// them; Destroy takes effect at the end of the frame.
			foreach ( Transform modelParent in modelParents )
            {
                foreach( Transform child in modelParent )
                {
                    Destroy(child.gameObject);
                }
            }

			// Pairs visitors[i] with modelParents[i] and finishModel.ranks[i], so both must have
			// at least visitors.Length entries.
			m_models = new Grid.Visitor[visitors.Length];
            playerInfos = new PvPPodiumPlayerInfo[visitors.Length];
            for (int i = 0; i < visitors.Length; i++)
            {
				Grid.Visitor visitor = visitors[i];
                Transform parent = modelParents[i];

                visitor.transform.parent = parent;
                // Starts 300 units below the slot origin; Appear_Impl moves it up to the origin.
                visitor.transform.localPosition = new Vector3(0, -300, 0);
                visitor.transform.localRotation = Quaternion.identity;
                visitor.transform.localScale = new Vector3(visitorModelScale, visitorModelScale, visitorModelScale);
                visitor.gameObject.SetLayerRecursively( LayerManager.GameUI );
                visitor.stateManager.Enter<President.Grid.VisitorIdle>();
				m_models[i] = visitor;
                // A plate is cloned and activated for each visitor. If the user or rank-tab lookup
                // below fails, the loop moves on, leaving that plate unparented, unnamed and
                // without a people count.
                playerInfos[i] = GameObject.Instantiate(playerInfoObj.gameObject).GetComponent<PvPPodiumPlayerInfo>();
                playerInfos[i].gameObject.SetActive(true);
                var user = President.Models.Session.current.SearchUserModelFromId(finishModel.ranks[i].id);
                if ( user == null ) {
                    continue;
                }
                var pvpTab = GameUI.Instance.MultiUI.PvPRankList.SearchTab( user );
                if ( pvpTab == null ) {
                    continue;
                }
				playerInfos[i].NameText.SetText( user.name, string.Empty );
                playerInfos[i].NameText.outlineColor = pvpTab.GetNameColor();

                // Highlights the player's own slot: rank 2 gives index 1, which turns yellow,
                // while other plates keep their text mesh's current colour.
                playerInfos[i].NameText.SetColor( i == ( (int)finishModel.rank - 1 ) ? Color.yellow : playerInfos[i].NameText.textMesh.color );
                playerInfos[i].transform.parent = parent;
                playerInfos[i].transform.localPosition = new Vector3(0,225,-50);
                playerInfos[i].transform.localRotation = Quaternion.identity;
                // Near zero so the plate is invisible until Appear_Impl scales it to one.
                playerInfos[i].transform.localScale = new Vector3(0.001f,0.001f,0.001f);

                // "#,0" groups thousands, so 12345 becomes "12,345" with the current culture's
                // separator.
                playerInfos[i].PeopleNum.text = finishModel.ranks[i].people.ToString("#,0");
            }
			// The sprite name embeds the two-digit rank, so rank 3 gives
			// "CB_UI_Icon_BattleRank03_A_001".
			rankIcon.SetSprite("CB_UI_Icon_BattleRank"+((int)finishModel.rank).ToString("00")+"_A_001");
			rankLabel.SetSprite("CB_UI_Text_Ranking_Result"+((int)finishModel.rank).ToString("00")+"_A_001");

            // pos ends as the reward count and selects the layout in the switch below.
            int pos = 0;
            foreach (var r in finishModel.rewards)
            {
                pvpRewards[pos].Setup(r, 0);
                pos++;
            }

            for (int j = pos; j < 5; j++)
            {
                pvpRewards[j].gameObject.SetActive(false);
            }

            // With no rewards, the rank sprites shift toward the centre and the "getting" sprite
            // is hidden. With 1 to 4 rewards, the icons spread out and the getting sprite moves
            // past the last one. With 5, the prefab positions stay.
            switch(pos)
            {
                case 0:
                    rankIcon.transform.localPosition = new Vector3(-139f,-3f,rankIcon.transform.localPosition.z);
                    rankLabel.transform.localPosition = new Vector3(-37f, -3f, rankIcon.transform.localPosition.z);
                    rankLabel2.transform.localPosition = new Vector3(104f, -6f, rankIcon.transform.localPosition.z);
                    gettingSprite.gameObject.SetActive(false);
                    break;
                case 1:
                    pvpRewards[0].transform.localPosition = new Vector3(0, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
                    gettingSprite.transform.localPosition = new Vector3(172, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
                    break;
                case 2:
                    pvpRewards[0].transform.localPosition = new Vector3(-80, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
                    pvpRewards[1].transform.localPosition = new Vector3(18, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
                    gettingSprite.transform.localPosition = new Vector3(202, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
                    break;
                case 3:
                    pvpRewards[0].transform.localPosition = new Vector3(-158, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
                    pvpRewards[1].transform.localPosition = new Vector3(-57, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
                    pvpRewards[2].transform.localPosition = new Vector3(44, pvpRewards[2].transform.localPosition.y, pvpRewards[2].transform.localPosition.z);
                    gettingSprite.transform.localPosition = new Vector3(214, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
                    break;
                case 4:
                    pvpRewards[0].transform.localPosition = new Vector3(-211, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
                    pvpRewards[1].transform.localPosition = new Vector3(-107, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
                    pvpRewards[2].transform.localPosition = new Vector3(-3, pvpRewards[2].transform.localPosition.y, pvpRewards[2].transform.localPosition.z);
                    pvpRewards[3].transform.localPosition = new Vector3(100, pvpRewards[3].transform.localPosition.y, pvpRewards[3].transform.localPosition.z);
                    gettingSprite.transform.localPosition = new Vector3(264, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
                    break;
                case 5:
                    break;
            }


            // Tutorial results hide the rating panel; otherwise it is shown with the before and
            // after rates.
            if (!finishModel.isTutorial)
            {
                rateRoot.gameObject.SetActive(true);
                rateRoot.Setup(finishModel.beforeRate, finishModel.afterRate);
            }
            else
                rateRoot.gameObject.SetActive(false);

        }

        /// <summary>
        /// Creates the figure of a ranked user on podium slot: it stands at the slot's origin at
        /// zero scale until ScaleUpStandVisitors grows it; onComplete gets it once loaded.
        /// </summary>
        public void CreateVisitor(int slot, President.Models.FinishPlayerModel user, Action<Grid.Visitor, MultiAssetBundleHolder, bool> onComplete)
        {
            // Loading is asynchronous, so the figure is placed and stored only when
            // Grid.Visitor.Create calls back; slot is used unchecked as an index into
            // modelParents.
            Grid.Visitor.Create(user.passport, (visitor, holder, e) => {
                Transform parent = modelParents[slot];
                visitor.transform.parent = parent;
                visitor.transform.localPosition = Vector3.zero;
                visitor.transform.localRotation = Quaternion.identity;
                visitor.transform.localScale = Vector3.zero;
                visitor.gameObject.SetLayerRecursively( LayerManager.GameUI );
                // Grows the array to reach the slot: with a null array and slot 2 it becomes
                // length 3, and entries 0 and 1 stay null until filled.
                if (m_models == null || m_models.Length <= slot) {
                    Array.Resize(ref m_models, slot + 1);
                }
                m_models[slot] = visitor;
                onComplete(visitor, holder, e);
            });
        }

        /// <summary>
        /// Called each frame: grows the figures on the stand toward visitorModelScale, reaching it
        /// in the half second the podium's tweens take.
        /// </summary>
        public void ScaleUpStandVisitors()
        {
            // MoveTowards limits the change in the scale vector's length to visitorModelScale /
            // 0.5 per second, which is 12 units per second at the default scale of 6.
            var target = Vector3.one * visitorModelScale;
            foreach (var visitor in m_models) {
                if (visitor == null) continue;
                visitor.transform.localScale = Vector3.MoveTowards(visitor.transform.localScale, target, visitorModelScale * Time.deltaTime / 0.5f);
            }
        }

        /// <summary>
        /// Detaches every figure to the scene root and clears its entry without destroying it; the
        /// array keeps its length, so Update still visits the slots.
        /// </summary>
        public void RemoveVisitors()
        {
            for (int i = 0; i < m_models.Length;i++ ) {
                m_models[i].transform.parent = null;
                m_models[i] = null;
            }
        }

        public void AppearLogo(Action onComplete)
        {
            StartCoroutine(AppearLogo_Impl(onComplete));
        }

        /// <summary>
        /// Frame-driven bounce: each frame velocity drops by 80 and the position moves by velocity
        /// × deltaTime. On passing below y 0, the logo is clamped to 0 and its velocity is reversed
        /// at half strength, for example -400 becomes +200. After the third landing it rests at y 0
        /// with the base x and z.
        /// </summary>
        IEnumerator AppearLogo_Impl(Action onComplete)
        {
            while(titleBoundCount<3)
            {
                titleVelocityY += -80;
                titleLogo.transform.localPosition += new Vector3(0, titleVelocityY, 0) * Time.deltaTime;
                if(titleLogo.transform.localPosition.y < 0)
                {
                    titleLogo.transform.localPosition = new Vector3(titleBasePos.x, 0, titleBasePos.z);
                    titleBoundCount++;
                    titleVelocityY *= -0.5f;
                }
                yield return new WaitForEndOfFrame();
            }
            titleLogo.transform.localPosition = new Vector3(titleBasePos.x, 0, titleBasePos.z);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public void Appear(Action onComplete)
        {
            StartCoroutine(Appear_Impl(onComplete));
        }

        /// <summary>
        /// Flattens the podium to 0.001 height so Appear_Impl can pop it up to full height.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            podium.transform.localScale = new Vector3(1, 0.001f, 1);
        }

        /// <summary>
        /// The logo shrinks to scale 1 and moves to y 192 while the podium grows, then the loop
        /// waits each frame until OnCompleteAppearPodium sets isNext. The figures then rise from
        /// -300 to their slot origins in reverse index order, 0.25 s apart, with their plates
        /// scaling up; index 0 comes last, with its own sound and the halo. playerInfos must
        /// already be filled by SetModels.
        /// </summary>
        IEnumerator Appear_Impl(Action onComplete)
        {
            confetti.SetActive(true);
            iTween.ScaleTo(titleLogo, iTween.Hash("scale", Vector3.one,"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad));
            iTween.MoveTo(titleLogo, iTween.Hash("y", 192f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
            SoundManager.Instance.PlaySE("024_tap_item_get",-1,0,false);
            iTween.ScaleTo(podium, iTween.Hash("y",1f ,"time",0.5f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "OnCompleteAppearPodium", "oncompletetarget", gameObject));
            while(isNext == false)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            // Reset so that a later Appear waits for the podium again.
            isNext = false;

            // Counts finished figure moves, which OnCompleteVisitorScale increments.
            scaleCount = 0;
            for (int i = 0; i < m_models.Length; i++)
            {
                iTween.MoveTo(m_models[m_models.Length - 1 - i].gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "OnCompleteVisitorScale", "oncompletetarget", gameObject));
                iTween.ScaleTo(playerInfos[m_models.Length - 1 - i].gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
                if (i == (m_models.Length-1))
                {
                    SoundManager.Instance.PlaySE("056_e_build_ex",-1,0,false);

                    iTween.ScaleTo(halo, iTween.Hash("scale", new Vector3(2, 2, 1), "time", 1f, "easetype", iTween.EaseType.easeOutQuad));
                }
                else
                {
                    SoundManager.Instance.PlaySE("118_e_pvp_result_mob", -1, 0, false);
                }
                yield return new WaitForSeconds(0.25f);
            }
            if (onComplete != null)
            {
                onComplete();
            }

        }

        /// <summary>
        /// Set only by OnCompleteAppearPodium, which iTween calls by its name string, so renaming
        /// that method breaks the wait in Appear_Impl.
        /// </summary>
        private bool isNext = false;
        private int scaleCount = 0;
        
        void OnCompleteAppearPodium()
        {
            isNext = true;
        }

        void OnCompleteVisitorScale()
        {
            scaleCount++;
        }

        /// <summary>
        /// Grows the centre background while sliding the reward panel from x 2000 to 0 over 0.5 s;
        /// when the slide completes, OnCompleteReward runs the callback.
        /// </summary>
        public void AppearReward(System.Action callback)
        {
			prizeCallback = callback;
            iTween.ScaleTo(m_centerBG, iTween.Hash("y", 1f, "time", .5f, "easetype", iTween.EaseType.easeOutQuad));
            iTween.MoveTo(m_rewardRoot, iTween.Hash("x", 0f, "islocal", true, "time", .5f,"oncomplete", "OnCompleteReward", "oncompletetarget", this.gameObject,"easeType", iTween.EaseType.easeOutQuad));
            
        }

        /// <summary>
        /// Reached only through iTween's name-based oncomplete message.
        /// </summary>
        void OnCompleteReward()
        {
            if (prizeCallback != null)
            {
                prizeCallback();
            }
        }

        /// <summary>
        /// The reward panel leaves toward x -2000 while the rating panel waits 0.5 s, then slides
        /// to x 0; when it arrives, OnCompleteAppearRating passes the callback to rateRoot.Play.
        /// </summary>
        public void RemoveRewardAndAppearRate(System.Action callback)
        {
            prizeCallback = callback;
            iTween.MoveTo(m_rewardRoot, iTween.Hash("x",-2000f, "islocal", true, "time", .5f, "easeType", iTween.EaseType.easeInQuad));
            iTween.MoveTo(rateRoot.gameObject, iTween.Hash("x", 0f, "islocal", true, "time", .5f, "delay",.5f, "oncomplete", "OnCompleteAppearRating", "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.easeOutQuad));
        }

        void OnCompleteAppearRating()
        {
            rateRoot.Play(prizeCallback);
        }

        /// <summary>
        /// Fixed per-index animations: 0 jumps, 1 waves, 2 idles and 3 thinks; figures past index 3
        /// are not driven here.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            PlayVisitorAnime(0, "jump");
            PlayVisitorAnime(1, "waveHand");
            PlayVisitorAnime(2, "idle");
            PlayVisitorAnime(3, "thinking");
        }

        /// <summary>
        /// Skips out-of-range, empty or animator-less slots.
        /// </summary>
        void PlayVisitorAnime(int id,string animeName)
        {
            if (m_models.Length <= id)
            {
                return;
            }
            if (m_models[id] == null)
            {
                return;
            }
            var animator = m_models[id].animator;

            if (animator == null)
            {
                return;
            }

            // Returns while layer 0 already reports this state, so the transform reset and Play
            // run only when the figure is in another state.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(animeName))
            {
                return;
            }
            // Centres the animator object and turns it 180 degrees about y before playing.
            animator.transform.localPosition = Vector3.zero;
            animator.transform.localRotation = Quaternion.Euler(0, 180, 0);

            animator.Play(animeName);
        }

        /// <summary>
        /// Disposes the ResultPodiumViewModel bound through BindingContext; with no context, or
        /// with a view model of another type, nothing happens.
        /// </summary>
        public void Cleanup()
        {
            var bindContext = GetComponent<BindingContext>();
            if (bindContext == null) {
                return;
            }
            var viewModel = bindContext.viewModel as ResultPodiumViewModel;
            if (viewModel == null) {
                return;
            }
            viewModel.Dispose();
        }
    }
}

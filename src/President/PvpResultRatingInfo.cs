/*
 * Plays the end-of-match rating animation for a PvP result: a label with the point change, a
 * points counter and a gauge that count from the old total to the new one, and a promotion or
 * demotion sequence each time the count crosses a rating boundary. Setup must run first with the
 * ratings before and after the match; it draws the title, icon, stars and gauge from the earlier
 * rating. Play then runs a coroutine and reports the end through a callback. nowBP and nowRating
 * are the shared state: the coroutine advances them, Update reads them each frame to refresh the
 * labels, and iTween callbacks, reached by method name as messages, read them to redraw the gauge.
 * Rating boundaries come from looking up the rating with the adjacent id through
 * Def<RatingDef>.SafeGet.
 */
using System;
using System.Collections;
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President {
    /// <summary>
    /// The serialized references must be assigned in the editor, including three entries in stars;
    /// the private fields further down are runtime state for the animation.
    /// </summary>
    public class PvPResultRatingInfo : MonoBehaviour {
        [SerializeField] private tk2dSprite titleIcon;
        [SerializeField] private TextMeshHelper titleLabel;
        [SerializeField] private TextMeshHelper getBPLabel;
        [SerializeField] private GameObject gaugeRoot;
        [SerializeField] private tk2dSlicedSprite gaugeBP;
        [SerializeField] private tk2dTextMesh nowBPLabel;
        [SerializeField] private tk2dTextMesh nextBPLabel;
        /// <summary>
        /// Rest position of getBPLabel, cached in Awake; the shake in OnUpdateSubBP offsets only x
        /// from it, so the label settles back here when the shake decays.
        /// </summary>
        private Vector3 getBPLabelDefaultPos = Vector3.zero;

        /// <summary>
        /// Points currently displayed: set to the before total in Setup, stepped toward the after
        /// total by Play_Impl, and printed by Update every frame.
        /// </summary>
        private int nowBP = 0;
        
        private President.Models.RatingModel beforeRating;
        private President.Models.RatingModel afterRating;
        /// <summary>
        /// Rating currently displayed; it moves one step each time PlayUpper or PlayLower finishes,
        /// and stays null until Setup, so Update does nothing before then.
        /// </summary>
        private RatingDef nowRating;
        
        /// <summary>
        /// Set to the upcoming rating's icon while counting; PlayUpper and PlayLower hide it and
        /// show titleIcon with the new icon instead.
        /// </summary>
        [SerializeField] private tk2dSprite changeIcon;
        [SerializeField] private GameObject upperLabel;
        [SerializeField] private GameObject lowerLabel;
        [SerializeField] private GameObject centerBG;

        [SerializeField] private GameObject upperHaloObj;

        /// <summary>
        /// Halo cloned under the promotion banner; as the banner's child it goes away with the
        /// banner.
        /// </summary>
        private GameObject upperHalo;
        
        /// <summary>
        /// Three star slots, indexed directly as 0, 1 and 2 by SetupStar and AppearStar.
        /// </summary>
        [SerializeField] private GameObject[] stars = new GameObject[3];
        [SerializeField] private GameObject confetti;

        /// <summary>
        /// Clone of upperLabel or lowerLabel for the current banner; the earlier clone is destroyed
        /// before a new one is made, so only one exists at a time.
        /// </summary>
        private GameObject upperLowerLabel;
        //------------------------------------------------------------------------------
        // End editor parameter region
        //------------------------------------------------------------------------------
        public void Setup(President.Models.RatingModel before, President.Models.RatingModel after) {
            beforeRating = before;
            afterRating = after;
            
            // Hidden until Play fills it with the point difference.
            getBPLabel.gameObject.SetActive(false);
            
            // The display starts from the earlier rating; afterRating serves only as the target
            // Play counts toward.
            nowBP = beforeRating.point;
            nowRating = beforeRating.def;
            
            titleLabel.SetText(nowRating.name, string.Empty);

            // At the top rating there is no upper bound to fill toward, so the gauge is hidden.
            var nextRating = GetNextRating();
            if (nextRating != null) {
                gaugeRoot.SetActiveWeak(true);
                var prevRating = GetPrevRating();
                var min = 0;
                if (prevRating != null) {
                    // The lower end of the current band is the previous rating's downPoint, or 0
                    // for the lowest rating, the same value GetDownPoint returns.
                    min = prevRating.downPoint; 
                }
                UpdateGauge(min, nowBP, nowRating.upPoint);
            } else {
                gaugeRoot.SetActive(false);
            }
            
            confetti.SetActive(false);

            SetupStar(nowRating.starNum);
            
            President.tk2dSpriteExtensions.SetSprite(titleIcon, beforeRating.GetIconBig());
        }

        private void OnUpdateAddBP(float value) {
            // value runs from 0 to 1 over the tween; sin(value × 90°) pops the label in fast and
            // eases it to full size (value 0.5 gives about 0.71), while the colour moves from
            // white to green.
            getBPLabel.transform.localScale = Vector3.one * Mathf.Sin(Mathf.Deg2Rad * value * 90f);
            getBPLabel.SetColor(Color.Lerp(Color.white, Color.green, value));
        }

        private bool isShakeRight = false;
        private void OnUpdateSubBP(float value) {
            // The offset is 10 × (1 − value²), with its sign flipped on every call, so the label
            // jitters left and right with a swing that shrinks to 0 at value 1; at value 0.5 it
            // sits 7.5 units from its rest x.
            getBPLabel.transform.localPosition = new Vector3(10f * (1f - value * value) * (isShakeRight == false ? -1f : 1f) + getBPLabelDefaultPos.x, getBPLabelDefaultPos.y, getBPLabelDefaultPos.z);
            getBPLabel.transform.localScale = new Vector3(1f, 1f, 1f);
            getBPLabel.SetColor(Color.Lerp(Color.white, Color.red, value));
            isShakeRight = !isShakeRight;
        }

        private void OnUpdateEqualBP(float value) {
            // Used when the points did not change: the label simply grows from nothing to full
            // size.
            getBPLabel.transform.localScale = new Vector3(value, value, 1f);
        }

        private void Awake() {
            getBPLabel.gameObject.SetActive(false);
            // Rest positions are read here, before any tween moves the labels, so later animations
            // have fixed points to return to; PlayLower uses titleNameDefaultPos to bring the
            // title back after dropping it off screen.
            getBPLabelDefaultPos = getBPLabel.transform.localPosition;
            titleNameDefaultPos = titleLabel.transform.localPosition;
        }
        
        private void Start() {
            
        }

        private void Update() {
            if (nowRating == null) {
                return;
            }
            var nextRating = GetNextRating();
            if (nextRating != null) {
                // Points still needed for the next rating, floored at 0 and shown with thousands
                // separators: upPoint 1000 and nowBP 850 show 150. At the top rating there is no
                // next target, so a dash is shown.
                nextBPLabel.text = Mathf.Max(0, nowRating.upPoint - nowBP).ToString("#,0");
            } else {
                nextBPLabel.text = "-";
            }

            if (nowBPLabel != null) {
                nowBPLabel.text = nowBP.ToString();
            }
        }
        
        private void UpdateGauge(int min, int now, int max) {
            // Fill fraction across the band min..max, clamped to 0–1 and applied as the bar's x
            // scale: min 400, now 700, max 1000 gives 0.5. Points outside the band show an empty
            // or a full bar.
            var t = Mathf.Clamp01((float)(now - min) / (float)(max - min));
            gaugeBP.transform.localScale = new Vector3(t, gaugeBP.transform.localScale.y, gaugeBP.transform.localScale.z);
        }

        private void OnUpdateGaugeUpperStart(float value) {
            var nextRating = GetNextRating();
            if (nextRating != null) {
                
                // Driven by the tween at the end of PlayUpper: after a promotion the bar refills
                // from the new rating's lower bound up to nowBP.
                UpdateGauge(GetDownPoint(), (int)Mathf.Lerp(GetDownPoint(), nowBP, value), nowRating.upPoint);
            }
        }

        private void OnUpdateGaugeLowerStart(float value) {
            var nextRating = GetNextRating();
            if (nextRating != null) {
                // Driven by the tween at the end of PlayLower: after a demotion the bar drains
                // from full, the new rating's upPoint, down to nowBP.
                UpdateGauge(GetDownPoint(), (int)Mathf.Lerp(nowRating.upPoint, nowBP, value), nowRating.upPoint);
            }
        }

        // 演出再生
        public void Play(Action onComplete) {
            // The wrapper makes a null onComplete harmless; the coroutine runs on this component,
            // so it stops if the object is deactivated or destroyed.
            StartCoroutine(Play_Impl(() => {
                if (onComplete != null) {
                    onComplete();
                }
            }));
        }

        private IEnumerator Play_Impl(Action onComplete) {
            var time = 0f;
            var oldBP = nowBP;
            getBPLabel.gameObject.SetActive(true);

            // The format has positive, negative and zero sections: a gain of 1200 shows +1,200, a
            // loss of 50 shows -50, and no change shows 0.
            getBPLabel.SetText((afterRating.point - beforeRating.point).ToString("+#,0;-#,0;0"), string.Empty);

            // The sign of the change picks the sound, the start colour and the tween; every branch
            // starts the label at zero scale so it grows in from nothing.
            if (beforeRating.point < afterRating.point) {
                Singleton<SoundManager>.Instance.PlaySE("122_pvp_result_bpoint");
                getBPLabel.transform.localScale = new Vector3(0f, 0f, 1f);
                getBPLabel.SetColor(Color.green);
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "OnUpdateAddBP"));
            } else if (beforeRating.point > afterRating.point) {
                Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
                getBPLabel.transform.localScale = new Vector3(0f, 0f, 1f);
                getBPLabel.SetColor(Color.red);
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "OnUpdateSubBP"));
            } else {
                getBPLabel.transform.localScale = new Vector3(0f, 0f, 1f);
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "onupdate", "OnUpdateEqualBP"));
            }
            
            // Lets the 0.5 s label tween finish before the count starts.
            yield return new WaitForSeconds(0.5f);

            // 増減表示が終わったら元にもどす
            var oldPoint = beforeRating.point;
            var downPoint = GetDownPoint();
            // Ends only when the displayed points equal the after total exactly; each pass is one
            // frame of counting, broken by a promotion or demotion sequence whenever a boundary is
            // crossed.
            while (nowBP != afterRating.point) {
                // time is the Lerp parameter since the current segment began; Mathf.Lerp clamps
                // it, so each segment reaches its target in about one second.
                time += Time.deltaTime;
                var targetPoint = afterRating.point;
                var nextRating = GetNextRating();
                // With an upper bound present, a segment stops at a band edge so the boundary
                // sequence plays there: a gain stops at upPoint, a loss one below the lower bound
                // so that nowBP < GetDownPoint() turns true. From 500 down to 300 with a lower
                // bound of 400, the first segment targets 399. At the top rating the target is the
                // final total.
                if (nextRating != null) {
                    if (beforeRating.point < afterRating.point) {
                        targetPoint = Math.Min(nowRating.upPoint, afterRating.point);
                    } else {
                        targetPoint = Math.Max(GetDownPoint() - 1, afterRating.point);
                    }
                }

                // The cast truncates, but once time reaches 1 Lerp returns targetPoint exactly, so
                // the loop condition can be met.
                nowBP = (int)Mathf.Lerp(oldPoint, targetPoint, time);
                // A tick sound plays on every counting frame, whether the count rises or falls.
                if (oldBP > nowBP) {
                    Singleton<SoundManager>.Instance.PlaySE("002_tap_cancel");
                } else {
                    Singleton<SoundManager>.Instance.PlaySE("002_tap_cancel");
                }

                if (nextRating != null) {
                    President.tk2dSpriteExtensions.SetSprite(changeIcon, RatingModel.GetIconBig(nextRating));
                    UpdateGauge(downPoint, nowBP, nowRating.upPoint);
                    // Reaching upPoint plays the promotion; the segment then restarts from the
                    // current value against the new rating's bounds. From 900 to 1100 with upPoint
                    // 1000, the count goes to 1000, promotes, then counts from 1000 to 1100.
                    if (nowRating.upPoint <= nowBP) {
                        yield return StartCoroutine(PlayUpper(nextRating));
                        time = 0f;
                        oldPoint = nowBP;
                        downPoint = GetDownPoint();
                        oldBP = nowBP;
                        continue;
                    }
                }
                // Demotion fires below the lower bound, or at 0 points when that bound is also 0;
                // it needs a previous rating, so the lowest rating is never demoted.
                if (nowBP < GetDownPoint() || (nowBP == 0 && GetDownPoint() == 0)) {
                    var prevRating = GetPrevRating();
                    if (prevRating != null) {
                        President.tk2dSpriteExtensions.SetSprite(changeIcon, RatingModel.GetIconBig(prevRating));
                        yield return StartCoroutine(PlayLower(prevRating));
                        oldPoint = nowBP;
                        downPoint = GetDownPoint();
                        time = 0f;
                        oldBP = nowBP;
                        continue;
                    }
                }

                // One frame passes before the next counting step; oldBP then holds this frame's
                // value.
                yield return new WaitForEndOfFrame();
                oldBP = nowBP;
            }

            if (onComplete != null) {
                onComplete();
            }
        }

        private RatingDef GetNextRating() {
            // Neighbouring ratings are found by id ± 1; a null result means there is none, and
            // each caller in this class checks for null.
            return Def<RatingDef>.SafeGet(nowRating.id + 1);
        }

        private RatingDef GetPrevRating() {
            return Def<RatingDef>.SafeGet(nowRating.id - 1);
        }

        /// <summary>
        /// Lower bound of the current band, taken from the previous rating's downPoint, or 0 when
        /// there is no previous rating.
        /// </summary>
        private int GetDownPoint() {
            var prevRating = GetPrevRating();
            if (prevRating != null) {
                return prevRating.downPoint;
            }

            return 0;
        }

        // ゲージがintervalに行ったときの演出
        private IEnumerator PlayUpper(RatingDef nextRating) {
            // The root shifts down and the background stretches only when the flags show this move
            // has not happened yet; the flags are swapped, so repeated promotions move the root
            // once, but a later PlayLower moves it again.
            if (isInfoLower == false) {
                iTween.MoveTo(this.gameObject, iTween.Hash("y", -50f, "islocal", true, "time", 0.5f, "oncomplete", "OnCompleteRootMove"));
                iTween.ScaleTo(centerBG, iTween.Hash("y", 2.5f, "time", 0.5f));
                isInfoUpper = false;
                isInfoLower = true;
            }
            
            Singleton<SoundManager>.Instance.PlaySE("006_jingle_city_rankup");
            // Removes the banner and halo left by an earlier sequence, so only one set is on
            // screen.
            if (upperLowerLabel != null) {
                Destroy(upperLowerLabel);
                upperLowerLabel = null;
            }

            if (upperHalo != null) {
                Destroy(upperHalo);
                upperHalo = null;
            }
            
            upperLowerLabel = (GameObject)GameObject.Instantiate(upperLabel);
            // The banner is a sibling of this object rather than a child, so the root's own move
            // does not carry it; it starts at y -500 and slides up to 110.
            upperLowerLabel.transform.parent = this.transform.parent;
            upperLowerLabel.transform.localPosition = new Vector3(0, -500, upperLowerLabel.transform.localPosition.z);
            upperLowerLabel.SetActive(true);
            
            // Cleared before the slide starts; OnCompleteUpper sets it when the banner arrives,
            // which ends the wait below.
            isMoveEndUpperLower = false;
            
            upperHalo = (GameObject)GameObject.Instantiate(upperHaloObj);
            upperHalo.transform.parent = upperLowerLabel.transform;
            upperHalo.transform.localPosition = Vector3.zero;
            upperHalo.transform.localScale = Vector3.zero;
            
            // oncompletetarget sends the completion message to this object, since the tween runs
            // on the banner clone.
            iTween.MoveTo(upperLowerLabel, iTween.Hash("y", 110f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnCompleteUpper", "oncompletetarget", gameObject));

            while (isMoveEndUpperLower == false) {
                yield return new WaitForEndOfFrame();
            }

            // The title shrinks out, changes text and grows back only when the new rating's name
            // differs.
            if (nextRating.name != nowRating.name) {
                iTween.ScaleTo(titleLabel.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
                yield return new WaitForSeconds(0.5f);
                
                titleLabel.SetText(nextRating.name, string.Empty);
                Singleton<SoundManager>.Instance.PlaySE("114_e_pvp_promotion");
                iTween.ScaleTo(titleLabel.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
                yield return new WaitForSeconds(0.5f);
            }

            if (nextRating.starNum != nowRating.starNum) {
                yield return this.StartCoroutine(AppearStar(nowRating.starNum, nextRating.starNum));
            }
            
            // nowRating changes only after the name and stars have played, so from here Update's
            // labels and Play_Impl's band limits use the new rating.
            nowRating = nextRating;
            
            changeIcon.gameObject.SetActive(false);
            titleIcon.gameObject.SetActive(true);
            
            President.tk2dSpriteExtensions.SetSprite(titleIcon, RatingModel.GetIconBig(nowRating));

            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "OnUpdateGaugeUpperStart"));
            
            // Waits out the 0.5 s gauge refill before control returns to the counting loop.
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// Shared completion callback for both banner slides; it ends the coroutine's wait and
        /// widens the halo when one is present.
        /// </summary>
        private void OnCompleteUpper() {
            isMoveEndUpperLower = true;
            if (upperHalo != null) {
                iTween.ScaleTo(upperHalo, iTween.Hash("scale", new Vector3(3f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
            }
        }

        /// <summary>
        /// Receives the root move's oncomplete message and takes no action.
        /// </summary>
        private void OnCompleteRootMove() {
            
        }
        
        // ゲージが0点未満にいったときの演出
        private IEnumerator PlayLower(RatingDef nextRating) {
            // Mirror of PlayUpper: the root moves up to y 40 only when the flags show it has not
            // already done so.
            if (isInfoUpper == false) {
                iTween.MoveTo(this.gameObject, iTween.Hash("y", 40f, "islocal", true, "time", 0.5f, "oncomplete", "OnCompleteRootMove"));
                iTween.ScaleTo(centerBG, iTween.Hash("y", 2.5f, "time", 0.5f));
                isInfoUpper = true;
                isInfoLower = false;
            }

            Singleton<SoundManager>.Instance.PlaySE("025_e_depot_item");
            
            if (upperLowerLabel != null) {
                Destroy(upperLowerLabel);
                upperLowerLabel = null;
            }
            
            upperLowerLabel = (GameObject)GameObject.Instantiate(lowerLabel);
            upperLowerLabel.transform.parent = this.transform.parent;
            // The demotion banner enters from above, sliding from y 500 to -120, and reuses
            // OnCompleteUpper to signal its arrival.
            upperLowerLabel.transform.localPosition = new Vector3(0, 500, upperLowerLabel.transform.localPosition.z);
            upperLowerLabel.SetActive(true);
            
            isMoveEndUpperLower = false;
            
            iTween.MoveTo(upperLowerLabel, iTween.Hash("y", -120f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnCompleteUpper", "oncompletetarget", gameObject));

            while (isMoveEndUpperLower == false) {
                yield return new WaitForEndOfFrame();
            }

            // ランク名を変更する
            if (nextRating.name != nowRating.name) {
                isCompleteLowerNameFall = false;
                // The old name drops off screen; the wait below ends when OnCompleteLowerNameFall
                // fires.
                iTween.MoveTo(titleLabel.gameObject, iTween.Hash("y", -500f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "OnCompleteLowerNameFall", "oncompletetarget", gameObject));

                while (isCompleteLowerNameFall == false) {
                    yield return new WaitForEndOfFrame();
                }
                
                titleLabel.SetText(nextRating.name, string.Empty);
                // The title returns to its cached rest position, flattened vertically, then
                // springs back to full size with the new name.
                titleLabel.transform.localPosition = titleNameDefaultPos;
                titleLabel.transform.localScale = new Vector3(1f, 0f, 1f);
                iTween.ScaleTo(titleLabel.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
                yield return new WaitForSeconds(0.5f);
            }

            if (nextRating.starNum != nowRating.starNum) {
                yield return this.StartCoroutine(AppearStar(nowRating.starNum, nextRating.starNum));
            }
            
            nowRating = nextRating;
            
            changeIcon.gameObject.SetActive(false);
            titleIcon.gameObject.SetActive(true);

            President.tk2dSpriteExtensions.SetSprite(titleIcon, RatingModel.GetIconBig(nowRating));

            // Starts the gauge drain and waits the same 0.5 s before returning to the counting
            // loop.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "OnUpdateGaugeLowerStart"));
            
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// Layout the root was last moved to: PlayUpper sets isInfoLower and PlayLower sets
        /// isInfoUpper, and each moves the root only when the other flag is clear.
        /// </summary>
        private bool isInfoUpper = false;
        private bool isInfoLower = false;
        private void OnCompleteLowerNameFall() {
            isCompleteLowerNameFall = true;
        }
        
        private Vector3 titleNameDefaultPos;
        private bool isMoveEndUpperLower = false;
        private bool isCompleteLowerNameFall = false;

        /// <summary>
        /// One star uses the middle slot, two the outer slots, three all slots; any other count
        /// leaves all hidden.
        /// </summary>
        private void SetupStar(int num) {
            stars[0].SetActive(false);
            stars[1].SetActive(false);
            stars[2].SetActive(false);

            switch (num) {
                case 1:
                    stars[1].SetActive(true);
                    break;
                case 2:
                    stars[0].SetActive(true);
                    stars[2].SetActive(true);
                    break;
                case 3:
                    stars[0].SetActive(true);
                    stars[1].SetActive(true);
                    stars[2].SetActive(true);
                    break;
            }
        }
        
        /// <summary>
        /// All three stars are scaled to zero first, so slots outside the new layout stay invisible
        /// even if still active. Each shown star shrinks from 3× to 1× in 0.5 s, staggered 0.2 s
        /// apart, and the wait covers the last one: 0.5, 0.7 or 0.9 s. A count outside 1–3 leaves
        /// every star at zero scale and waits 0.5 s.
        /// </summary>
        private IEnumerator AppearStar(int now, int next) {
            // 次の星
            stars[0].transform.localScale = stars[2].transform.localScale = stars[1].transform.localScale = Vector3.zero;
            
            var waitTime = 0.5f;
            
            switch (next) {
                case 1:
                    // 真ん中に表示
                    stars[1].SetActive(true);
                    stars[1].transform.localScale = Vector3.one * 3f;
                    iTween.ScaleTo(stars[1], iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
                    waitTime = 0.5f;
                    break;
                case 2:
                    stars[0].SetActive(true);
                    stars[0].transform.localScale = Vector3.one * 3f;
                    iTween.ScaleTo(stars[0], iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
                    stars[2].SetActive(true);
                    stars[2].transform.localScale = Vector3.one * 3f;
                    iTween.ScaleTo(stars[2], iTween.Hash("scale", Vector3.one, "time", 0.5f, "delay", 0.2f, "easetype", iTween.EaseType.easeInQuad));
                    waitTime = 0.7f;
                    break;
                case 3:
                    stars[0].SetActive(true);
                    stars[0].transform.localScale = Vector3.one * 3f;
                    iTween.ScaleTo(stars[0], iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
                    stars[1].SetActive(true);
                    stars[1].transform.localScale = Vector3.one * 3f;
                    iTween.ScaleTo(stars[1], iTween.Hash("scale", Vector3.one, "time", 0.5f, "delay", 0.2f, "easetype", iTween.EaseType.easeInQuad));
                    stars[2].SetActive(true);
                    stars[2].transform.localScale = Vector3.one * 3f;
                    iTween.ScaleTo(stars[2], iTween.Hash("scale", Vector3.one, "time", 0.5f, "delay", 0.4f, "easetype", iTween.EaseType.easeInQuad));
                    waitTime = 0.9f;
                    break;
            }
            
            yield return new WaitForSeconds(waitTime);            
        }
    }
}

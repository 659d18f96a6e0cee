/*
 * Pops a coin icon and a count up from a building, flies it to a goal transform and calls
 * onComplete on arrival. Start reads baseBuilding, so Setup has to run before the first frame.
 * Start places the coin at the building's screen position in GUI camera space. Process lifts and
 * grows it, then, on iTween's OnComplete message, lerps it straight to the goal. The goal's
 * position is read on each update, so a moving goal is followed.
 */
using President.Grid;
using President.Models;
using System;
using System.Collections;
using UnityEngine;

namespace President
{
    public class StaffEffectTotalCollectCoin : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite sprite;
        [SerializeField]
        private tk2dTextMesh num;

        private Action onComplete;
        private Building baseBuilding;
        private Transform goalTransform;
        private Vector3 startPosition;

        private bool isComplete;

        public void Setup(Building baseBuilding, Transform goalTransform, CoinReward reward, int num, Action onComplete)
        {
            this.baseBuilding = baseBuilding;
            this.goalTransform = goalTransform;
            this.onComplete = onComplete;

            President.tk2dSpriteExtensions.SetSprite(sprite, reward.GetIcon());
            this.num.text = num.ToString();
        }

        private void Start()
        {
            Vector3 point = SingletonBehaviour<GridCamera>.Instance.camera.WorldToScreenPoint(baseBuilding.balloonRoot.transform.position);
            point.z = 0;
            transform.position = GameUI.Instance.GUICamera.camera.ScreenToWorldPoint(point);

            StartCoroutine(Process());
        }

        private void Update()
        {
        }

        private IEnumerator Process()
        {
            transform.localScale = Vector3.zero;

            iTween.MoveTo(gameObject, iTween.Hash("y", gameObject.transform.localPosition.y + 200, "islocal", true,
                "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "OnComplete"));

            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));

            while (true)
            {
                yield return new WaitForEndOfFrame();

                if (isComplete)
                {
                    // Reset so that the second loop waits for the ValueTo tween's own OnComplete
                    // rather than reacting to the one left over from the rise.
                    isComplete = false;
                    startPosition = transform.position;

                    iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f,
                        "time", 0.5f, "easetype", iTween.EaseType.easeInCubic, "onupdate", "OnUpdateMoveToEndPoint",
                        "oncomplete", "OnComplete"));

                    break;
                }
            }

            while (true)
            {
                yield return new WaitForEndOfFrame();

                if (isComplete)
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }

                    yield break;
                }
            }
        }

        private void OnComplete()
        {
            isComplete = true;
        }

        private void OnUpdateMoveToEndPoint(float value)
        {
            if (goalTransform != null)
            {
                // If goalTransform has been destroyed, the coin stops moving, but onComplete still
                // fires when the tween ends.
                transform.position = Vector3.Lerp(startPosition, goalTransform.position, value);
            }
        }
    }
}

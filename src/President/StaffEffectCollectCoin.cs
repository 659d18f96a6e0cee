/*
 * Animates a reward coin in two 0.5-second stages and then calls the stored callback. Process
 * first lifts it 200 local units while growing it from zero scale. iTween's OnComplete message
 * then sets isComplete, and the coin swirls toward endPosition, which Update recomputes every
 * frame from the building's balloon root. Both tweens signal through the same flag, so it is
 * cleared between them.
 */
using President.Grid;
using President.Models;
using System;
using System.Collections;
using UnityEngine;

namespace President
{
    public class StaffEffectCollectCoin : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite sprite;

        private Building collectBuilding;
        private Action onComplete;

        /// <summary>
        /// Raised with onComplete, when the coin has reached its building.
        /// </summary>
        public event Action fault
        {
            add { onComplete += value; }
            remove { onComplete -= value; }
        }

        private Vector3 startPosition;
        private Vector3 endPosition;
        private bool isComplete;

        public void Setup(Building collectBuilding, Reward reward, Action onComplete)
        {
            this.collectBuilding = collectBuilding;
            this.onComplete = onComplete;
            President.tk2dSpriteExtensions.SetSprite(sprite, reward.GetIcon());
        }

        /// <summary>
        /// A coin that keeps the sprite its prefab has; the handlers come through fault.
        /// </summary>
        public void Setup(Building collectBuilding)
        {
            // onComplete is left unchanged here, so at the end only the handlers added through
            // fault, if any, are called.
            this.collectBuilding = collectBuilding;
        }

        private void Start()
        {
            StartCoroutine(Process());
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
                    // Cleared because the flag is still true from the rise. Without this, the
                    // second loop would fire onComplete at once instead of after the swirl.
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

        private void Update()
        {
            if (collectBuilding != null)
            {
                // Maps the building's world point to screen pixels and then back through the GUI
                // camera, so the target follows the building while the grid camera moves. With no
                // building, endPosition keeps its previous value.
                Vector3 point = SingletonBehaviour<GridCamera>.Instance.camera.WorldToScreenPoint(collectBuilding.balloonRoot.transform.position);
                point.z = 0;
                endPosition = GameUI.Instance.GUICamera.camera.ScreenToWorldPoint(point);
            }
        }

        private void OnComplete()
        {
            isComplete = true;
        }

        private void OnUpdateMoveToEndPoint(float value)
        {
            Vector3 position = Vector3.Lerp(startPosition, endPosition, value);

            Vector3 offset = position - endPosition;

            // Turns the remaining offset by up to 90 degrees about z and shrinks the coin by 1 -
            // value². At 0.5 the coin is halfway, turned 45 degrees, at scale 0.75. At 1 it
            // reaches the target at scale 0.
            transform.position = endPosition + (Quaternion.Euler(0, 0, value * 90) * offset);
            transform.localScale = Vector3.one * (1f - value * value);
        }
    }
}

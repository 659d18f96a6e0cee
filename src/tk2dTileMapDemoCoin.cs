/*
 * Runs the coin's sprite animator only while the coin is visible to a camera, and disables this
 * component when no animator is assigned.
 */
using UnityEngine;

public class tk2dTileMapDemoCoin : MonoBehaviour {
    public tk2dSpriteAnimator animator = null;
    void Awake() {
        if (animator == null) {
            Debug.LogError("Coin - Assign animator in the inspector before proceeding.");
            enabled = false;
            return;
        }

        animator.enabled = false;
    }

    void OnBecameInvisible() {
        if (animator.enabled) {
            animator.enabled = false;
        }
    }

    void OnBecameVisible() {
        if (!animator.enabled) {
            animator.enabled = true;
        }
    }
}

/*
 * On start, rotates this object a quarter turn about x, back and forth, with easeInOutBack easing
 * after 0.4 s.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {

void Start() {
    iTween.RotateBy(gameObject,iTween.Hash("x",.25,"easeType","easeInOutBack","loopType","pingPong","delay",.4));
}
}

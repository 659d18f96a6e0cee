// Stands in for 2D Toolkit's sprite animator (tk2dSpriteAnimator): a component switched on and off; it plays nothing.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
}

// Stands in for 2D Toolkit's UI mask (tk2dUIMask): hides what lies behind it; nothing is drawn here.
using UnityEngine;

public class tk2dUIMask : MonoBehaviour
{
}

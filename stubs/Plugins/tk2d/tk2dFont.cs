// Stands in for 2D Toolkit's bitmap font asset (tk2dFont).
using UnityEngine;

public class tk2dFont : MonoBehaviour
{
}

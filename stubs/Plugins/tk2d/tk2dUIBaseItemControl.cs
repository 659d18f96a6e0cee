// Stands in for 2D Toolkit's UI control base (tk2dUIBaseItemControl): a control driven by the UI item it names.
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

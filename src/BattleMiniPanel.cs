/*
 * Common base that lets callers show or hide any battle mini panel.
 */
using UnityEngine;

public abstract class BattleMiniPanel : MonoBehaviour {
	
	public abstract void Show();
	public abstract void Hide();

}

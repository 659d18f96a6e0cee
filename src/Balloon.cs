/*
 * Component that holds a Worker receiver and a tk2d sprite reference for other code to assign.
 */
using UnityEngine;

public class Balloon : MonoBehaviour {
	public Worker Receiver;
	public tk2dBaseSprite Sprite;
	public void OnClick() {
	}
}

/*
 * Defines LocalizedImage, a MonoBehaviour component type that can be attached to GameObjects.
 */
using UnityEngine;
using President.App;

namespace President.Views {
	public class LocalizedImage : MonoBehaviour {
		void Awake() {
		}
	}
}

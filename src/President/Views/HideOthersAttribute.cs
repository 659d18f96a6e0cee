/*
 * Marker panel attribute that keeps the base defaults: canPresent is true and Apply is empty.
 */
using UnityEngine;

namespace President.Views {
	public class HideOthersAttribute : PanelAttribute {
	}
}

/*
 * Panel attribute whose canPresent reports PanelManager.Instance.IsReadyForShow instead of the
 * default true.
 */
using UnityEngine;
using President.App;

namespace President.Views {
	/// <summary>
	/// PanelManager.IsReadyでない場合はパネルを表示しない属性
	/// </summary>
	public class IgnoreWhenNotReady : PanelAttribute {
		public override bool canPresent {
			get {
				return PanelManager.Instance.IsReadyForShow;
			}
		}
	}
}

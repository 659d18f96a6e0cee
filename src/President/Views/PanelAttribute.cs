using System;

namespace President.Views {
	public abstract class PanelAttribute : Attribute {
		/// <summary>
		/// By default a panel may show and is left unchanged.
		/// </summary>
		public virtual bool canPresent { get { return true; } }
		public virtual void Apply(Panel panel) {}
	}
}

using System.Collections.Generic;

namespace President.ViewModels
{
	/// <summary>
	/// A view model whose list binders show its children, one row each.
	/// </summary>
	public interface IHasChildren
	{
		IEnumerable<ViewModel> GetChildren();
	}
}

/*
 * Holds one row of cells for the storage grid, copying the given views into a list once at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.ViewModels.PanelStorage
{
	public class ContainerViewModel : ViewModel
	{
		List<ViewModel> m_items;
		public ContainerViewModel(ViewModel parent, IEnumerable<ViewModel> views) : base(parent)
		{
			m_items = views.ToList();
		}

		protected List<ViewModel> item
		{
			get { return m_items; }
		}
	}
}

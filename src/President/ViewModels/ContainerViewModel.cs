/*
 * Holds a parent view model and a list of picture-book item view models, converted once at
 * construction into a ViewModel list that subclasses read through item.
 */
namespace President.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    public class ContainerViewModel : ViewModel
    {
        private List<ViewModel> m_items;
        public ContainerViewModel(ViewModel parent, IEnumerable<PictureBookItemViewModel> views) : base(parent)
        {
            m_items = views.Cast<ViewModel>().ToList();
        }

        protected List<ViewModel> item { get { return m_items; } }
    }
}

/*
 * Holds an integer type set at construction and exposes it read-only.
 */
using President.Models;

namespace President.ViewModels
{
    public class HelpPanelViewModel : ViewModel
    {
        int m_type;

        public HelpPanelViewModel(int type)
        {
            m_type = type;
		}

		public int type{
			get {
				return m_type;
			}
		}
    }
}

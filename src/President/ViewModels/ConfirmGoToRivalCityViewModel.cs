/*
 * Builds the attacker list shown when confirming travel to a rival city. Each of the user's
 * attacker items is wrapped, items with a count of zero are dropped, and the rest are sorted by
 * attacker id.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
namespace President.ViewModels
{
    public class ConfirmGoToRivalCityViewModel : ViewModel
    {
        private List<AttackerInfoViewModel> m_modelList;

		private UserModel user
        {
            get { return Session.current.user; }
        }

        /// <summary>
        /// True from six listed attackers upward.
        /// </summary>
        public bool hasAttackerOver5
        {
            get { return m_modelList.Count > 5; }
        }

        public Command OnOk;
        public Command OnCancel;

        public ConfirmGoToRivalCityViewModel()
        {
            // Each view model is built before filtering, so each attacker's level is looked up
            // even when its count is zero.
            m_modelList = user.items.GetAttackers().Select(i=> new AttackerInfoViewModel(i)).Where(i=>0 < i.count).OrderBy(i => i.def.Value.attacker.id).ToList();
        }
        public List<AttackerInfoViewModel> items
        {
            get { return m_modelList; }
        }
    }
}

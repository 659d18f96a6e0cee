/*
 * Wraps a player's passport for display in a team list, with a flag marking the local player's own
 * entry. isOwn checks Session.current each time it is read, so in a pseudo session it reports
 * false whatever flag was passed in.
 */
using President.Models;

namespace President.ViewModels
{
    public class VisitorContainerViewModel : ViewModel
    {
        public VisitorContainerViewModel(PassportModel passport, bool isOwn)
        {
            m_model = passport;
            m_isOwn = isOwn;
        }
        public PassportModel visitor
        {
            get
            {
                return m_model;
            }
        }
        public bool isOwn
        {
            get
            {
                if(Session.current.isPseudo)
                {
                    return false;
                }
                return m_isOwn;
            }
        }
        #region Private
        PassportModel m_model;
        bool m_isOwn;
        #endregion
    }
}

/*
 * Shows a friend message's sender and text and tracks a detail panel through three states.
 */
using President.Models;

namespace President.ViewModels
{
    public class VisitorMessageViewModel : ViewModel
    {
        public VisitorMessageViewModel(FriendMessageModel model)
        {
            m_model = model;
        }

        public void SetModel(FriendMessageModel model)
        {
            // Replaces the message without calling SetDirty.
            m_model = model;
        }

        public string name                      { get { return m_model.name; } }
        public string message                   { get { return m_model.massage; } }
        public bool showDetail                  { get { return m_showDetail; } }
        /// <summary>
        /// 0 before any open, 1 after OpenDetail, 2 after an open detail is closed.
        /// </summary>
        public int panelState                   { get { return m_panelState; } }
        
        public void OpenDetail()                
        { 
            m_showDetail = true;
            m_panelState = 1;
            SetDirty();
        }

        public void OnClose()
        {
            // Closing when the detail is not open leaves the state as it is but still notifies
            // views.
            if(m_showDetail)
            {
                m_showDetail = false;
                m_panelState = 2;
            }

            SetDirty();
        }

        FriendMessageModel m_model;
        protected bool m_showDetail  = false;
        protected int m_panelState  = 0;
    }
}

/*
 * Drives the PvP event overlay: PvPEventInfoViewModel owns the supply, event panel and progress
 * child view models, and PvPProgressInfoViewModel listens to the user model for multiplayer event
 * messages and shows them one after another. A batch is accepted only while nothing is showing,
 * and each OnMessageEnd call advances one message after a five-second delay, hiding the panel once
 * the batch is used up.
 */
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
    public class PvPEventInfoViewModel : ViewModel
    {
        private PvPSupplyInfoViewModel   m_supply;
        private PvPEventPanelInfoViewModel m_eventPanelInfo;
        private PvPProgressInfoViewModel m_progress;

        public PvPEventInfoViewModel(Session session, UserModel user)
        {
            m_supply = new PvPSupplyInfoViewModel(user);
	        m_eventPanelInfo = new PvPEventPanelInfoViewModel();
	        m_progress = new PvPProgressInfoViewModel(user);
        }

        public PvPSupplyInfoViewModel pvpSupplyInfo
        {
            get { return m_supply; }
			set { m_supply = value; SetDirty(); }
        }
	    public PvPEventPanelInfoViewModel eventPanelInfo
	    {
	        get { return m_eventPanelInfo; }
			set { m_eventPanelInfo = value; SetDirty(); }
	    }

	    public PvPProgressInfoViewModel pvpProgressInfo
	    {
	        get { return m_progress; }
			set { m_progress = value; SetDirty(); }
	    }
    }

	public class PvPEventPanelInfoStringViewModel : ViewModel
	{
		public PvPEventPanelInfoStringViewModel(string str)
		{
			text = str;
		}

		public string text { get; private set; }
	}

    public class PvPProgressInfoViewModel : ViewModel
    {
		private UserModel m_user;
		private int m_index;
		private string[] m_messages = new string[0];

        public PvPProgressInfoViewModel(UserModel user)
        {
            m_user = user;
            // Because the handler is attached here, Dispose must run to remove it from the user
            // model.
            m_user.OnEvent += OnUserModelEvent;
        }

        public override void Dispose()
        {
            m_user.OnEvent -= OnUserModelEvent;
        }

        private void OnUserModelEvent(UserModel.Event e)
        {
            if(Session.current.isBet)
            {
                return;
            }

            if(e.type == UserModel.EventType.MULTI_EVENT_MESSAGE)
            {
                // A new batch is ignored while one is on screen; the param is read as an object
                // array holding the message array first and the sound name second.
                if(!shouldShow)
                {
                    shouldShow = true;
                    m_index = 0;

					var objList = e.param as object[];
					m_messages = objList[0] as string[];
					var soundName = objList[1] as string;
					SetDirty();

					PlaySE(soundName);
                }
            }
        }

        private void OnMessageEnd()
        {
            UnityUtils.InvokeAfterSeconds(GameUI.Instance, 5f, () =>
            {
                // With three messages the index goes 0, 1, 2; the third delay raises it to 3,
                // which equals the length and hides the panel, so message never indexes past the
                // end.
                if(m_messages.Length <= ++m_index)
                {
                    shouldShow = false;
                }

                SetDirty();
            });
        }

		private void PlaySE(string fileName)
		{
			if(fileName == null)
			{
				// 未定義のときはデフォルトを指定する
				fileName = "013_e_roulette_end";
			}

			Singleton<SoundManager>.Current.PlaySE(fileName);
        }

        public bool shouldShow { get; private set; }

        public string message
        {
            get { return shouldShow ? m_messages[m_index] : string.Empty; }
        }
    }
}

using System;
using President.Grid;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The event panel (roulette) part of the PvP header: nothing while no roulette runs, the
	/// spinning user and the stop command while it spins (param null), and the panel that came
	/// out once it stops.
	/// </summary>
	public class PvPEventPanelInfoViewModel : ViewModel
	{
		private readonly Session m_session;
		private readonly EventPanelEffectController m_controller;
		private readonly EventPanelEventParam m_param;

		public event Action OnPressStop = () => { };

		public PvPEventPanelInfoViewModel()
		{
		}

		public PvPEventPanelInfoViewModel(Session session, EventPanelEffectController controller, EventPanelEventParam param)
		{
			m_session = session;
			m_controller = controller;
			m_param = param;
		}

		public bool isActive { get { return m_controller != null; } }

		public bool isSpinning { get { return m_controller != null && m_param == null; } }

		/// <summary>
		/// Only the user who spins may stop the roulette.
		/// </summary>
		public bool canStop
		{
			get { return isSpinning && m_controller.spinnedUser != null && m_controller.spinnedUser.IsSameUser(m_session.user); }
		}

		public float timeRemaining { get { return m_controller == null ? 0f : m_controller.timeRemaining; } }

		public string userName
		{
			get
			{
				var user = m_param != null ? m_param.user : m_controller != null ? m_controller.spinnedUser : null;
				return user == null ? string.Empty : user.name;
			}
		}

		public int eventPanelId { get { return m_param == null ? 0 : m_param.eventPanel.eventPanelId; } }

		public void PressStop()
		{
			if (canStop)
			{
				OnPressStop();
			}
		}
	}
}

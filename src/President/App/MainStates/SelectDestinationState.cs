/*
 * Shows the destination picker. The enemy-company choice leads toward a rival city attack and the
 * own-company choice leads to friend selection. Close or back hides the panel and returns to
 * InGameState.
 */
using System.Linq;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Tutorial;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates
{
    public class SelectDestinationState : PlayingState
	{
		SelectDestinationViewModel m_viewModel;

        protected override void EnterImpl()
		{
            m_viewModel = new SelectDestinationViewModel();
			m_viewModel.OnSelectEnemyCompany += OnSelectEnemyCompany;
			m_viewModel.OnSelectMyCompany += OnSelectMyCompany;

			var panel = panels.Show<BasicPanel>("SelectDestinationPanel", m_viewModel);
			panel.OnRequestClose += Back;
			panel.OnRequestBack += Back;
			m_basePanel = panel;
        }

		void OnSelectEnemyCompany()
		{
			// Ignored unless attacks are open; past this check the panel is locked while one of
			// three outcomes runs.
			if (!m_viewModel.isOpenAttack) return;

			Core.LockExtensions.Lock(m_basePanel);

			// The attack tutorial runs instead until the attack-unlock tutorial scene is finished.
			// After that, at least one attacker item with a count above zero is needed; with none,
			// an alert sends the player back to InGameState.
			if (!SceneDef.Get("TUTORIAL_ATTACK_UNLOCK_INSTRUCTION").IsFinish(Session.current.user))
			{
				var texts = SerializableAsset<Instructions>.Get("TUTORIAL_ATTACK_INSTRUCTION");
				TutorialController.Instance.ExecuteTutorial(texts);
				panels.Hide();
			}
			else if(!Session.current.user.items.GetAttackers().Any(a => a.count > 0))
			{
				string message = GameString.GetString(Message.Common_msg.HAVE_NO_ATTACKER);
				GameUI.Instance.ShowAlertDialog(message, () =>
				{
					Core.StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
				});
			}
			else
			{
				Core.StateMachineExtensions.State<Main>(manager).Enter<ConfirmGoToRivalCityState>();
			}
		}
		
		void OnSelectMyCompany()
		{
			Core.StateMachineExtensions.State<Main>(manager).Enter<FriendSelectState>();
		}

		public override void OnBack()
		{
			if (!ViewPanelsHide())
			{
				Back();
			}
		}

		void Back()
		{
			panels.Hide();
			Core.StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
		}
	}
}

/*
 * Shows the logged-in user's profile with their visitor avatar and routes to the name, avatar and
 * comment editing states; closing either runs OnCloseAction or returns to SetUpState.
 */
using President;
using UnityEngine;
using President.Grid;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	public class MyProfileState : Base
	{
		ProfileViewModel m_viewModel;
		/// <summary>
		/// Static, so a value set here applies to every later close of this state until it is
		/// cleared; when it is set, it replaces the return to SetUpState.
		/// </summary>
		public static Command OnCloseAction;

		protected override void EnterImpl()
		{
			// Expects the current login model to be a PlayingLoginModel, because its setting is
			// read directly.
			PlayingLoginModel model = manager.currentLoginModel as PlayingLoginModel;
			m_viewModel = new ProfileViewModel(manager.loginUserModel, model.setting);
			m_viewModel.OnRequestClose += OnClose;
			m_viewModel.OnRequestBack += OnClose;
			m_viewModel.OnChangeName += OnChangeName;
			m_viewModel.OnChangeAvatar += OnChangeAvatar;
			m_viewModel.OnChangeUserComment += OnChangeUserComment;
			var panel = panels.Show<PanelMyProfile>("ProfilePanel", m_viewModel);
			
			SetVisitor(panel, manager.loginUserModel);
		}
		
		public override void OnBack()
		{
			OnClose();
		}
		
		void SetVisitor(PanelMyProfile panel, UserModel model)
		{
			// A visitor is built only when a passport has been set; its load callback marks both
			// the view model and the panel as loaded.
			if(model.passport.isSetPassport == true)
			{
				var visitor = Visitor.Create(
					model.passport,
					(v, holder, e) =>
					{
						m_viewModel.VisitorModelLoadComplete();
						panel.VisitorLoadComplete();
					}
				);
				panel.SetVisitor(visitor);
			}
		}

		void OnChangeName()
		{
			Enter<InputNameState>();
		}

		void OnChangeUserComment()
		{
			Enter<InputUserCommentState>();
		}

		void OnClose()
		{
			if (OnCloseAction != null) {
				OnCloseAction();
			
			} else {
				Enter<SetUpState>();
			}
		}

		void OnChangeAvatar()
		{
			Enter<InputPassportState>();
		}
	}
}

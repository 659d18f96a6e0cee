/*
 * Lets the logged-in user choose an avatar model, color index and skin color index, confirm the
 * choice and save it to the server. EnterImpl builds the setting panel and wires its events. When
 * the panel shows, it starts loading the model and avatars, and a coroutine releases the locks
 * once every avatar has loaded. Next stores the choice in m_editedPassportModel and opens a
 * confirm panel; that panel's next sends SetPassport and, on success, copies the values into the
 * login user's passport before returning to MyProfileState. Both close and next on the setting
 * panel first report viewed avatars through UpdateVisitorsNew.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Message;
using President;
using President.Models;
using President.Grid;
using President.ViewModels;
using President.Networking;

namespace President.App.MainStates.SetUpStates
{
	public class InputPassportState : Base 
	{
		VisitorSettingPanel m_panel;
		VisitorSettingViewModel m_viewModel;
		/// <summary>
		/// Holds the pending choice between the setting panel's next and the confirm panel's
		/// request; only the OnNext handler fills it.
		/// </summary>
		PassportModel m_editedPassportModel = new PassportModel();

		/// <summary>
		/// True while SetPassport is in flight. The confirm panel's close is ignored while it is
		/// set, and both the success and error paths clear it.
		/// </summary>
		bool m_Connecting = false;

		/// <summary>
		/// Read from the grid facade on every access, so the post-success updates go to whichever
		/// login user the facade holds at that moment.
		/// </summary>
		UserModel target
		{
			get { return SingletonBehaviour<President.Grid.GridFacade>.Instance.loginUser; }
		}

		protected override void EnterImpl() 
		{
			VisitorSettingViewModel model = new VisitorSettingViewModel(true);
			var panel = panels.Show<VisitorSettingPanel> ("VisitorSettingPanel", model);
			// スピナー
			model.AvatarSpinner = panel.AvatarSpinner;
			model.SkinColorSpinner = panel.SkinColorSpinner;
			model.ClothColorSpinner = panel.ClothColorSpinner;
			
			model.OnClose += () =>
			{
				UpdateVisitorsNew(model);
				OnBack();
			};
			model.OnNext += () =>
			{
				UpdateVisitorsNew (model);
				// Keeps the setting panel locked while the confirm panel is up; closing the
				// confirm panel unlocks it through UnlockPanel(m_basePanel).
				WithPanelLock(panel);
				
				m_editedPassportModel.passportId = model.selectedModelId;
				m_editedPassportModel.variationNum = model.selectedColorIndex;
				m_editedPassportModel.skinVariationNum = model.selectedSkinColorIndex;
				ShowConfirmPanel();
			};
			
			model.OnSetVisitorModel = (visitor) => 
			{
				// A null visitor means the model failed to load: an asset loading error is shown
				// on the frontmost layer, and dismissing it leaves for the profile.
				if (visitor == null)
				{
					ProcessError(Error.AssetLoadingError, 
					             (e) =>
					             {
					                 OnBack();
					             },
					             Panel.Layer.FRONTMOST);
				} 
				else
				{
					panel.SetModel(visitor);
				}
			};
			
			panel.PanelShowing += () =>
			{
				// This connecting lock is released only in CheckLoadAvatars, once every avatar has
				// loaded.
				WithControllerLock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
				
				UserModel user = target;
				// Starts from the user's saved passport values, so the panel opens on the current
				// avatar and colors.
				model.LoadModel(user.passport.passportId, user.passport.variationNum, user.passport.skinVariationNum, true, 0);
				model.LoadAvatars();
				StartCoroutine(CheckLoadAvatars(model));
			};

			m_basePanel = panel;
			// The panel stays locked from entry until CheckLoadAvatars unlocks it.
			WithPanelLock(m_basePanel);
		}


		/// <summary>
		/// Checks AllAvatarsLoaded once per frame by yielding 0. When it returns true, it releases
		/// the connecting lock and the base panel lock taken in EnterImpl, then ends.
		/// </summary>
		protected IEnumerator CheckLoadAvatars(VisitorSettingViewModel model)
		{
			while(true)
			{
				if(model.AllAvatarsLoaded() == true)
				{
					UnlockController(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
					UnlockPanel(m_basePanel);
					yield break;
				}
				yield return 0;
			}
		}
		
		
		protected void ShowConfirmPanel()
		{
			VisitorConfirmViewModel model = new VisitorConfirmViewModel();
			var panel = panels.Show<VisitorConfirmPanel>("VisitorConfirmPanel", model);
			panel.CreateModel(m_editedPassportModel);
			model.OnClose += () =>
			{
				// While the request is pending, close does nothing, so the setting panel cannot be
				// unlocked mid-request.
				if (m_Connecting) return;
				panel.Hide();
				UnlockPanel (m_basePanel);
			};
			model.OnNext += () =>
			{
				m_Connecting = true;
				(m_basePanel as VisitorSettingPanel).DestroyModelRoot();
				WithNetwork(new Models.Apis.SetPassport(m_editedPassportModel.passportId, m_editedPassportModel.variationNum, m_editedPassportModel.skinVariationNum).Request(	(e, response) =>
				{
					if(e.hasError == true)
					{
						m_Connecting = false;
						// On a server error the flag is cleared and, after the alert, the state
						// returns to the profile; the user's passport keeps its old values.
						GameUI.Instance.ShowAlertDialog(e.message, () => OnBack()); //サーバからのエラーレスポンス
						return;
					}
					
					// The local passport changes only after the server reports success, and
					// isSetPassport is set so MyProfileState will build a visitor for it.
					target.passport.isSetPassport = true;
					target.passport.passportId = m_editedPassportModel.passportId;
					target.passport.variationNum = m_editedPassportModel.variationNum;
					target.passport.skinVariationNum = m_editedPassportModel.skinVariationNum;
					// return to my profile
					m_Connecting = false;
					OnClose();
				}));
			};
		}

		/// <summary>
		/// Joins the passport ids of avatars whose markAsViewed is set with commas (ids 3 and 7
		/// give "3,7") and sends them with VisitorSetOld. Avatars not marked are skipped, and any
		/// error in the response is ignored.
		/// </summary>
		protected void UpdateVisitorsNew(VisitorSettingViewModel viewModel)
		{
			StringBuilder builder = new StringBuilder();
			bool first = true;
			foreach(var va in viewModel.visitorAvatars)
			{
				if(va.markAsViewed == false)
				{
					continue;
				}
				if(first == false)
				{
					builder.Append(",");
				}
				builder.Append(va.passportId.ToString());
				if(first == true)
				{
					first = false;
				}
			}
			// If first is still true, nothing was appended, so no request is sent.
			if(first == true)
			{
				//mark as viewedなものがない場合
				return;
			}
			Models.Apis.VisitorSetOld request = new Models.Apis.VisitorSetOld(builder.ToString());
			WithNetwork(request.Request((e, response) =>
			                            {
				if(e.hasError == true)
				{
					return;
				}
				
			}
			                            ));
		}
		
		public override void OnBack()
		{
			OnClose();
		}

		void OnClose()
		{
			Enter<MyProfileState>();
		}
		
	}
}

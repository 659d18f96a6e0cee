/*
 * Leads the player to the friend list, first making sure a passport is set. Without one, entry
 * shows a manual panel, then the visitor settings panel for avatar, skin and cloth colours, then a
 * confirm panel that sends the choice to the server. Once the passport is set, or if it already
 * was, Forward shows the friend panel. Back disposes the list view model, hides the panels and
 * returns the main state to in-game play. m_basePanel holds whichever panel is locked or unlocked
 * across these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Core;
using President;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Networking;
using President.ViewModels;
using UnityEngine;
using Object = System.Object;
using TimeProvider = President.TimeProvider;

namespace President.App.MainStates {

public class FriendSelectState : PlayingState
{
  private Boolean m_Connecting = false;
  
    private UserModel target {
    get { return GridFacade.Instance.loginUser; }
  }

  private FriendListViewModel m_listViewModel;
  
  /// <summary>
  /// Gathers the avatar, colour and skin choices from the visitor panel until the confirm step
  /// sends them.
  /// </summary>
  private PassportModel m_editedPassportModel = new PassportModel();

  public FriendSelectState() : base() {
  }

  private void ShowTutorialPanel()
  {
  	BasicPanel panel = panels.Show<BasicPanel>("PassportManualPanel");
  	// Closing the manual panel moves on to the visitor settings.
  	panel.OnRequestClose += () => {
      ShowVisitorPanel();
      panel.Hide();
  	};
  	m_basePanel = panel;
  }

  private void ShowBirthPanel()
  {
    BirthViewModel model = new BirthViewModel(true);
    
    BirthPanel panel = panels.Show<BirthPanel>("BirthPanel", model);
    panel.Set(BirthModel.defaultBirthday);

    model.OnClose = new Command(() => {
      Back();
    });

    model.OnNext = new Command(() => {
      // A zero year or month means the field was not picked. The birthday is stored as the first
      // of the chosen month, and only a later month is rejected, so the current month passes.
      if (panel.year == 0 || panel.month == 0){
        GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.PASSPORT_FAILD_INVALID_BIRTHDAY), () => {});
        return;
      }
      DateTime d = new DateTime(panel.year, panel.month, 1);
      if (TimeProvider.time < d) {
	GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.PASSPORT_FAILD_FUTURE_BIRTHDAY), () => {});
        return;
      }
      target.birth.birthday = d;
      ShowVisitorPanel();
    });
  	m_basePanel = panel;
  }
  
  private void ShowVisitorPanel()
  {
        panels.Hide();
        // With a passport already set, this goes to the confirm step, which forwards straight to
        // the friend list.
        if (target.passport.isSetPassport) {
      		ShowConfirmPanel();
      		return;
    		}
    		VisitorSettingViewModel model = new VisitorSettingViewModel(false);
  		VisitorSettingPanel panel = panels.Show<VisitorSettingPanel>("VisitorSettingPanel" , model);
  		model.AvatarSpinner = panel.AvatarSpinner;
  		model.SkinColorSpinner = panel.SkinColorSpinner;
                model.ClothColorSpinner = panel.ClothColorSpinner;
    		model.OnAsyncOperation += visitorASyncOperation;
    		// Both close and next report the viewed avatars before leaving the panel.
    		model.OnClose = new Command(() => {
                      UpdateVisitorsNew(model);
                      Back();
    		});
      		model.OnNext = new Command(() => {
                      UpdateVisitorsNew(model);
                        // The visitor panel stays locked under the confirm panel, and closing the
                        // confirm panel unlocks it.
                        panel.Lock();
                        m_editedPassportModel.passportId = model.selectedModelId;
                        m_editedPassportModel.variationNum = model.selectedColorIndex;
                        m_editedPassportModel.skinVariationNum = model.selectedSkinColorIndex;
      			ShowConfirmPanel();
      		});
                // A null model means the avatar asset failed to load. The error shows on the
                // frontmost layer, and dismissing it leaves the state.
                model.OnSetVisitorModel = v => {
                  if (v == null){ 
                    ProcessError(Error.AssetLoadingError, e => Back(), Panel.Layer.FRONTMOST);
                    return;
                  }
                  panel.SetModel(v);
                };
  	  	// While showing, a connecting lock is held and the current passport's model is loaded.
  	  	// CheckLoadAvatars releases the lock and the panel once every avatar has loaded.
  	  	panel.PanelShowing += () => {
  		  lockerControllers.Lock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
		  UserModel m = this.target;
  		  model.LoadModel(m.passport.passportId, m.passport.variationNum, m.passport.skinVariationNum, true, 0);
  		  model.LoadAvatars();
  		  StartCoroutine(CheckLoadAvatars(model));
  		};
  		m_basePanel = panel;
  		m_basePanel.Lock();
  }

  protected IEnumerator CheckLoadAvatars(VisitorSettingViewModel model)
  {
    while (!model.AllAvatarsLoaded())
    {
      // Waits one frame for each check.
      yield return 0;
    }
    
    lockerControllers.Unlock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);  
    m_basePanel.Unlock();
  }

  private void visitorASyncOperation(YieldInstruction action)
  {
  	// Operations run only while this state is active, so ones started from a panel after leaving
  	// are dropped.
  	if (isActiveState) {
  	  WithNetwork(action, null);
  	}
  }
  
  private void ShowConfirmPanel()
  {
  	if (target.passport.isSetPassport) {
      Forward();
      return;
    }
    
    VisitorConfirmViewModel model = new VisitorConfirmViewModel();
    VisitorConfirmPanel panel = panels.Show<VisitorConfirmPanel>("VisitorConfirmPanel" , model);
    panel.CreateModel(m_editedPassportModel);
    model.OnClose = new Command(() => {
      // Closing is ignored while the request is in flight, so the visitor panel cannot be unlocked
      // mid-request.
      if (m_Connecting) {
	return;
      }
      panel.Hide();
      m_basePanel.Unlock();
    });
    model.OnNext = new Command(() => {
      m_Connecting = true;
      (m_basePanel as VisitorSettingPanel).DestroyModelRoot();
      var request = new SetPassport(m_editedPassportModel.passportId, m_editedPassportModel.variationNum, m_editedPassportModel.skinVariationNum);
      WithNetwork(request.Request((e, response) => {
	// On failure the flag is cleared and dismissing the alert leaves the state. On success the
	// choice is copied into the login user, so later entries skip the setup panels.
	if (e.hasError) {
	  m_Connecting = false;
	  GameUI.Instance.ShowAlertDialog(e.message, () => Back());
	  return;
	}
	target.passport.isSetPassport = true;
	target.passport.passportId = m_editedPassportModel.passportId;
	target.passport.variationNum = m_editedPassportModel.variationNum;
	target.passport.skinVariationNum = m_editedPassportModel.skinVariationNum;
	m_Connecting = false;
	Forward();
      }), null);
    });
  }

  /// <summary>
  /// Sends the passport ids of the avatars marked as viewed as a comma-separated list, so ids 3 and
  /// 7 give "3,7". Nothing is sent when none were viewed, and the response is ignored.
  /// </summary>
  protected void UpdateVisitorsNew(VisitorSettingViewModel viewModel)
  {
      StringBuilder sb = new StringBuilder ();
      Boolean first = true;
      foreach (var avatar in viewModel.visitorAvatars) {
        if (!avatar.markAsViewed){
          continue;
        }
        if (!first) {
          sb.Append(",");
        }
        sb.Append(avatar.passportId.ToString());
	if (first) {
	  first = false;
	}
      }
      if (first){
        return;
      }      
      //サーバーに投げる処理。
      var request = new VisitorSetOld (sb.ToString ());
      WithNetwork (request.Request((e, response) => {
      }), null);
    }
    
  /// <summary>
  /// Users who already have a passport go straight to the friend list.
  /// </summary>
  protected override void EnterImpl()
  {
  	if (this.target.passport.isSetPassport) {
      Forward();
      return;
    }
    
    ShowTutorialPanel();
  }

  public override void OnBack()
  {
  	// When ViewPanelsHide returns true the press ends there, and otherwise the state is left.
  	if (ViewPanelsHide()) {
      return;
    }
    Back();
  }

  private void ShowFriendSelectPanle()
  {
    // Stored so Back and Forward can dispose it.
    m_listViewModel = new FriendListViewModel(manager.settingModel);
    m_listViewModel.OnAsyncOperation += AsyncOperation;
    m_listViewModel.OnIncompatibleVersion += OnIncompatibleVersion;
    
    PanelFriend panel = panels.Show<PanelFriend>("FriendPanel2" , m_listViewModel);
    panel.OnRequestClose += Back;
    panel.OnRequestBack += Back;
    panel.OnSearchFriend += ShowInputInviteCodePanel;
    m_basePanel = panel;
  }

  /// <summary>
  /// The invite code is typed into a list view model of its own, which shows the users found;
  /// leaving it builds the friend list again with what was changed there.
  /// </summary>
  private void ShowInputInviteCodePanel()
  {
    // This model is not stored in m_listViewModel, so Back and Forward do not dispose it.
    var model = new FriendListViewModel(manager.settingModel);
    model.OnAsyncOperation += AsyncOperation;
    model.OnIncompatibleVersion += OnIncompatibleVersion;
    PanelInputInviteCode panel = panels.Show<PanelInputInviteCode>("InputInviteCodePanel", model);
    panel.OnSearchFriend += model.Search;
    panel.OnRequestClose += Forward;
    panel.OnRequestBack += Forward;
  }

  private void AsyncOperation(YieldInstruction action)
  {
    if (isActiveState) {
      WithNetwork(action, null);
    } 
  }
  
  private void Back()
  {
    // Null until the friend panel has been shown once.
    if (m_listViewModel != null) {
      m_listViewModel.Dispose();
    }
        
    panels.Hide();
    // In-game play is entered through the manager's Main state.
    manager.State<Main>().Enter<InGameState>();
    return;
  }

  private void Forward()
  {
    if (m_listViewModel != null) {
      m_listViewModel.Dispose();
    }

    panels.Hide();
    ShowFriendSelectPanle();
  }
  
  private void OnIncompatibleVersion()
  {
    // The update-required panel is shown with an empty callback.
    ShowUpdateRequiredPanel(() => {});
  }
}

}

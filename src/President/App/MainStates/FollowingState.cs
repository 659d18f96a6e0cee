/*
 * Sets the follow status for the session's own user id and then returns to the in-game state.
 * SetUp must be called before entering, because EnterImpl uses the value it stored.
 */
using System;
using System.Collections.Generic;
using President;
using President.Grid;
using President.Models;
using President.Networking;
using President.ViewModels;
using UnityEngine;
using Object = System.Object;

namespace President.App.MainStates {
public class FollowingState : InGameState
{
  private Boolean m_requestFollow;

  public FollowingState() : base() {
    
  }

  public void SetUp(Boolean follow) {
    m_requestFollow = follow;
  }

  protected override void EnterImpl()
  {
    SetFollow(m_requestFollow);
  }

  protected override void LeaveImpl()
  {
  }

  protected override void HandleAlert()
  {
    Enter<InGameState>();
  }

  private void SetFollow(Boolean follow)
  {
        Boolean? isFollowedVisiable = gameUI.viewModel.isFollowedVisiable;
        // The server is called only when the shown state is unknown or differs from the request.
        // The UI flag is changed in the callback, after the request completes.
        if ( isFollowedVisiable.GetValueOrDefault() != follow || !isFollowedVisiable.HasValue) { 
          UserRelationshipModel.SetFollow(currentUser.session.self.id, follow, model => {
	    gameUI.viewModel.isFollowedVisiable = follow;
	    gameUI.viewModel.SetDirty();
	    this.Enter<InGameState>();
          });
          return;
        }
	gameUI.viewModel.SetDirty();
        this.Enter<InGameState>();
  }

  
}

}

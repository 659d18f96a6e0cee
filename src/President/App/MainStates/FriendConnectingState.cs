/*
 * Base for states that open a multiplayer connection to another user's city. On entry it sets the
 * subclass's target user and area and picks attack or friend usage. For friends it stores the
 * visitors, and then it calls Forward with the outcome. Each failure path releases the connection
 * before reporting, and subclasses override Forward to act on the result.
 */
using System;
using System.Collections.Generic;
using President.Grid;
using President.Models;
using President.Networking;
using President.ViewModels;
using UnityEngine;
using Object = System.Object;

namespace President.App.MainStates {
public abstract class FriendConnectingState : PlayingState
{
  private Boolean m_isConnected          = false;
  private Boolean m_isWebSocketConnected = false;
  private Boolean m_isJoined             = false;

  protected List<VisitorModel> m_visitors;
  protected abstract int GetVisitCittyUserId();
  protected abstract int GetVisitCittyAreaId();
  protected abstract Boolean IsConnectRivalCity();

  protected FriendConnectingState()
    : base()
  {
  }
  
  protected override void EnterImpl()
  {
    AcquireWebSocketConnection();
  }
  
  protected override void LeaveImpl()
  {
    base.LeaveImpl();
  }

 private void AcquireWebSocketConnection()
  {
    UseMultiPlay((Boolean ready, Error e) => {
        if (!ready){
          Forward(false, e);
          return;
        }
        // A rival city needs an explicit attack join. For friends, the visitors are read from the
        // settings already present after Use, when those are of the social settings type.
        if (IsConnectRivalCity()){
          multi.JoinAttack(GetVisitCittyUserId(), HandleJoinForAttacker);
          return;
        }
        MsgSocialSettingModel model = multi.setting as MsgSocialSettingModel;
        // Error.None is passed because no join request is sent in the friend case.
        HandleJoin(Error.None, model == null ? null : model.visitors);
      });
  }

  private void HandleJoin(Error e, List<VisitorModel> visitors) {
    if( e.hasError ) {
  	  multi.Release();
      Forward(false, e);
      return;
    }

    // A missing list becomes empty, so subclasses can use m_visitors without a null check.
    if (visitors != null) {
      m_visitors = visitors;
    } else {
      m_visitors = new List<VisitorModel>();
    }

    Forward(true, e);
  }

  private void HandleJoinForAttacker(Error e, JoinAttackMsg msg) {
    if( e.hasError ) {
  	  multi.Release();
      Forward(false, e);
      return;
    }

    Forward(true, e);
  }

  /// <summary>
  /// Does nothing by default. ready is false together with the error on any failure, and true
  /// otherwise.
  /// </summary>
  protected virtual void Forward(Boolean ready, Error error) {
    
  }

  /// <summary>
  /// Back presses do nothing here unless a subclass overrides this.
  /// </summary>
  public override void OnBack()
  {
  }

  private void UseMultiPlay(Action<Boolean, Error> callback)
  {
    multi.targetUserId     = GetVisitCittyUserId();
    multi.targetUserAreaId = GetVisitCittyAreaId();

    var usage =  IsConnectRivalCity() ? MultiPlayManager.Usage.ATTACK : MultiPlayManager.Usage.FRIEND;
    
    multi.Use(usage, error => {
      if( error.hasError ){
        multi.Release();
        callback(false, error);
        return;
      }
      callback(true, error);
    });
  }
}

}

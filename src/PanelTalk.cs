/*
 * Plays a scripted talk scene. When shown, it loads the event list numbered by m_TalkEventNo and
 * the shared animation config from Resources, then runs the events one at a time. Each event
 * moves, scales, fades or shakes the left or right character, shows a line of dialogue, or closes
 * the panel. IsNext gates taps in Next: each animation helper clears it, and AnimationComplete
 * sets it again and runs the next event. That happens at once for non-waiting events, or when the
 * tween finishes for waiting ones.
 */
using System;
using System.Collections;

using UnityEngine;

using Core;
using President.App;
using President.Models;
using President.Models.Defs;
using President.Views;

using President.TalkChara;
using President.Tweening;

public class PanelTalk : Panel, ITalkCharacterContainer {

  #region implement
  /// <summary>
  /// Edges are the world x positions of the right and left character bases.
  /// </summary>
  float ITalkCharacterContainer.GetRightEdge () {
    return CharaBaseR.transform.position.x;
  }
  float ITalkCharacterContainer.GetLeftEdge () {
    return CharaBaseL.transform.position.x;
  }
  #endregion

  public GameObject m_BtnBack;
  public GameObject m_BtnOK;

  public GameObject       m_CharaL;
  public GameObject       m_CharaR;
  public GameObject       m_CharaBaseL;
  public GameObject       m_CharaBaseR;

  public GameObject       m_Window;

  public TextMesh         m_Message;
  public TextSpeech       m_TextSpeech;

  public TextMesh         m_NameLabel;
  
  public TalkEventParam   m_EventParam;
  public TalkEventConfig  m_EventConfig;

  public int              m_TalkEventNo;
  public GameObject       m_SpriteRoot;
  /// <summary>
  /// Depth of the sprite root. Moved characters are placed at this z so they stay on the root's
  /// layer.
  /// </summary>
  private float CHARAZ { get { return m_SpriteRoot.transform.position.z; } }

  public President.Models.MissionModel  m_MissionModel;
  public bool                 m_MissionComplete;

  /// <summary>
  /// Index of the event last run. It starts at -1 so the first execEvent runs event 0.
  /// </summary>
  private int                 currentEvent = -1;

  /// <summary>
  /// False while an animation holds the scene, so taps in Next cannot run ahead of it.
  /// </summary>
  private bool                IsNext = true;

// ITalkCharacterContainer Impliment

  public GameObject CharaBaseL { get { return m_CharaBaseL; } }

  public GameObject CharaBaseR { get { return m_CharaBaseR; } }

  protected override void OnPanelShowing() {
    InitData();
    // The path is built from the number: 3 loads Talk/TalkEvent3.
    m_EventParam    = Resources.Load<TalkEventParam>("Talk/TalkEvent" + m_TalkEventNo);
    m_EventConfig   = Resources.Load<TalkEventConfig>("Talk/TalkEventConfig");
  }

  protected override void OnPanelShowed() {
    execEvent();
  }

  /// <summary>
  /// A tap first finishes a line still being typed out. Only a later tap advances, and only while
  /// IsNext is set.
  /// </summary>
  public void Next() {
    if (!m_TextSpeech.IsSpeech) {
      if (IsNext) { execEvent(); }
    } else {
      m_TextSpeech.SkipSpeech();
    }
  }

  private void execEvent() {
    
    // The index grows before the bounds check, so calls past the end keep raising it and return
    // without effect.
    currentEvent++;
    if (m_EventParam.EventArray.Count <= currentEvent) {
      return;
    }

    TalkEventParam.TalkEvent talkEvent = m_EventParam.EventArray[currentEvent];
    switch (talkEvent.ActionType) {
      case ACTION.MOVE:
        if (talkEvent.Position == POSITION.L) {
          SetMove( talkEvent, m_CharaL );

        } else if (talkEvent.Position == POSITION.R) {
          SetMove( talkEvent, m_CharaR );
        }
        break;

      case ACTION.TALK:
        if (talkEvent.Position == POSITION.L) {
          SetCharacter( talkEvent, m_CharaL );
          // The speaker grows to full size and the other visible character shrinks to 0.8, both
          // over 0.2 seconds, with no completion callback.
          ScaleCharaAnimation(m_CharaL, m_CharaL.transform.localScale.x, 1.0f, 0.2f, 0, iTween.EaseType.easeInOutBounce, false, true);
          if ( m_CharaR.activeSelf ) {
            ScaleCharaAnimation(m_CharaR, m_CharaR.transform.localScale.x, 0.8f, 0.2f, 0, iTween.EaseType.easeInOutBounce, false, true);
          }

        } else if (talkEvent.Position == POSITION.R) {
          SetCharacter( talkEvent, m_CharaR );
          ScaleCharaAnimation(m_CharaR, m_CharaR.transform.localScale.x, 1.0f, 0.2f, 0, iTween.EaseType.easeInOutBounce, false, true);
          if ( m_CharaL.activeSelf ) {
            ScaleCharaAnimation(m_CharaL, m_CharaL.transform.localScale.x, 0.8f, 0.2f, 0, iTween.EaseType.easeInOutBounce, false, true);
          }
        }
        // ScaleCharaAnimation cleared IsNext, so it is set again here; without this the line could
        // never be followed.
        IsNext = true;
        InitData();
        TextMeshUtility.SetText(m_Message, talkEvent.Talk.Message, string.Empty);
        m_TextSpeech.LoadMessage();
        break;

      case ACTION.SCALE:
        // Param indexes the matching config list. An IsWait of 1 makes the scene wait for the
        // animation before going on.
        TalkEventConfig.Scale scaleData = m_EventConfig.ScaleList[talkEvent.Param];
        bool isScaleWait = talkEvent.IsWait != 1 ? false : true;
        if (talkEvent.Position == POSITION.L) {
          ScaleCharaAnimation(m_CharaL, scaleData.Start, scaleData.End, scaleData.Time, scaleData.Delay, scaleData.EaseType, true, isScaleWait);

        } else if (talkEvent.Position == POSITION.R) {
          ScaleCharaAnimation(m_CharaR, scaleData.Start, scaleData.End, scaleData.Time, scaleData.Delay, scaleData.EaseType, true, isScaleWait);
        }
        break;
        
      case ACTION.FADE:
        TalkEventConfig.Fade fadeData = m_EventConfig.FadeList[talkEvent.Param];
        bool isFadeWait = talkEvent.IsWait != 1 ? false : true;

        if (talkEvent.Position == POSITION.L) {
          FadeAnimation(m_CharaL, fadeData.Start, fadeData.End, fadeData.Time, fadeData.Delay, fadeData.EaseType, isFadeWait);

        } else if (talkEvent.Position == POSITION.R) {
          FadeAnimation(m_CharaR, fadeData.Start, fadeData.End, fadeData.Time, fadeData.Delay, fadeData.EaseType, isFadeWait);
        }
        break;
        
      case ACTION.VIBRATE:
        TalkEventConfig.Vibrate vibrateData = m_EventConfig.VibrateList[talkEvent.Param];
        bool isVibrateWait = talkEvent.IsWait != 1 ? false : true;
        bool isVertical = vibrateData.IsVertical != 1 ? false : true;
        if (talkEvent.Position == POSITION.L) {
          VibrateArimation(m_CharaL, isVertical, vibrateData.Range, vibrateData.Time, vibrateData.Delay, isVibrateWait);

        } else if (talkEvent.Position == POSITION.R) {
          VibrateArimation(m_CharaR, isVertical, vibrateData.Range, vibrateData.Time, vibrateData.Delay, isVibrateWait);
        }
        break;
        
      // Ending clears the text, unloads unused assets and hides the panel.
      case ACTION.END:
        InitData();
        Close();
        break;
        
    }
  }

  private void InitData() {
    TextMeshUtility.SetText(m_Message, string.Empty, string.Empty);
  }

  private void SetCharacter(TalkEventParam.TalkEvent talkEvent, GameObject chara) {
    // The name comes from the header's character table, indexed by the talking character id.
    TextMeshUtility.SetText(m_NameLabel, m_EventParam.Header.Characters[talkEvent.Talk.TalkingCharacterId].Name, string.Empty);

    // Talk Chara Loading
    Character oldChara = chara.GetComponentInChildren<Character>();
    // Destroy takes effect only at frame end, so the old character is deactivated first.
    // GetComponentInChildren skips inactive objects, so MoveCharaAnimation then finds only the new
    // character.
    if (oldChara != null) {
      oldChara.gameObject.SetActive(false);
      UnityEngine.Object.Destroy(oldChara.gameObject);
    }

    // Each slot gets a freshly loaded character at scale 1.5, offset 0.6 left or right and 1.0
    // down.
    Character newChara = Character.Load( "Elizabeth_test" );
    newChara.transform.parent = chara.transform;
    newChara.transform.localPosition = Vector3.zero;

    chara.SetActive( true );
    newChara.SetScale( 1.5f );
    
    if ( chara == m_CharaL ) {
      newChara.SetPosition( new Vector2(-0.6f, -1.0f) );
    } else {
      newChara.SetPosition( new Vector2( 0.6f, -1.0f) );
    }
  }

  private void SetMove(TalkEventParam.TalkEvent talkEvent, GameObject chara) {

    // A move event also replaces the character and name label before it tweens them.
    SetCharacter(talkEvent, chara);

    Vector3 start = new Vector3( m_EventConfig.MoveList[talkEvent.Param].StartX, m_EventConfig.MoveList[talkEvent.Param].StartY, 0);
    Vector3 end   = new Vector3( m_EventConfig.MoveList[talkEvent.Param].EndX, m_EventConfig.MoveList[talkEvent.Param].EndY, 0);

    TalkEventConfig.Move moveData = m_EventConfig.MoveList[talkEvent.Param];
    bool isWait = talkEvent.IsWait != 1 ? false : true;
    
    MoveCharaAnimation(chara, start, end, moveData.Time, moveData.Delay, moveData.EaseType, isWait);
  }

  private void SetTalk() { }
  private void SetScale() { }
  private void SetFade() { }

  private void MoveCharaAnimation(GameObject chara, Vector3 start, Vector3 end, float time, float delay, iTween.EaseType easeType, bool isWait) {
    IsNext = false;
    // Both ends take the sprite root's z. The slot is placed at start, then the tween feeds points
    // between start and end, eased with easeInQuad, to the child Character's SetPosition.
    chara.transform.position  = new Vector3( start.x, start.y, CHARAZ );
    end                       = new Vector3( end.x, end.y, CHARAZ );
    chara.SetActive(true);

    Character character = chara.GetComponentInChildren<Character>();

    this.Tween01()
      .Duration(time) 
      .Delay(delay)
      .Curve(Methods.easeInQuad)
      .OnUpdate( x => character.SetPosition( Vector3.Lerp( start, end, x )) )
      .OnComplete( x => AnimationComplete(isWait) )
      .Invoke();
    
    // For a non-waiting move this passes true, so the next event runs at once. The tween's later
    // AnimationComplete(false) then does nothing.
    if (!isWait) {
      AnimationComplete(!isWait);
    }
    
  }

  /// <summary>
  /// Only a true argument reopens input and runs the next event. Callers pass their isWait, so a
  /// waiting animation resumes the scene from its completion callback.
  /// </summary>
  private void AnimationComplete(bool isWait) {
    if (isWait) { 
      IsNext = true;
      execEvent();
    }
  }

  /// <summary>
  /// With isComplete false no callback is set, so a caller that passes isWait true must set IsNext
  /// itself, as the talk event does.
  /// </summary>
  private void ScaleCharaAnimation(GameObject chara, float start, float end, float time, float delay, iTween.EaseType easeType, bool isComplete, bool isWait) {
    IsNext = false;

    Hashtable scaleHash = new Hashtable();
    {
      scaleHash["x"]          = end;
      scaleHash["y"]          = end;
      scaleHash["time"]       = time;
      scaleHash["delay"]      = delay;
      scaleHash["easetype"]   = easeType;

      if (isComplete) {
        // iTween calls AnimationComplete by name on this panel's game object when the scale ends,
        // passing isWait.
        scaleHash["oncomplete"] = "AnimationComplete";
        scaleHash["oncompletetarget"] = this.gameObject;
        scaleHash["oncompleteparams"] = isWait;
      }
    }

    chara.transform.localScale = new Vector3(start, start, 1);
    iTween.ScaleTo(chara, scaleHash);
    
    if (!isWait) {
      AnimationComplete(!isWait);
    }
  }

  tk2dBaseSprite tmpSprite;

  private void FadeAnimation(GameObject chara, float start, float end, float time, float delay, iTween.EaseType easeType, bool isWait) {
    IsNext = false;

    tmpSprite = chara.GetComponent<tk2dBaseSprite>();
    tk2dBaseSprite sprite = tmpSprite;
    // Alpha starts at start and the colour stays unchanged. Each tween update replaces only the
    // alpha, eased with easeInQuad.
    tmpSprite.color   = new Color(tmpSprite.color.r, tmpSprite.color.g, tmpSprite.color.b,  start);

    this.Tween01()
      .Duration(time)
      .Delay(delay)
      .Curve(Methods.easeInQuad)
      .OnUpdate( x => { Color c = sprite.color; c.a = Mathf.Lerp(start, end, x); sprite.color = c; } )
      .OnComplete( x => AnimationComplete(isWait) )
      .Invoke();

    if (!isWait) {
      AnimationComplete(!isWait);
    }
  }

  /// <summary>
  /// Sets only the alpha of the sprite last stored by FadeAnimation.
  /// </summary>
  private void valueupdate(float value) {
    Color tmpColor   = tmpSprite.color;
    tmpColor.a       = value;
    tmpSprite.color  = tmpColor;
  }

  private void VibrateArimation(GameObject chara, bool isVertical, float range, float time, float delay, bool isWait) {
    IsNext = false;

    float posX;
    float posY;

    // The shake runs along one axis: range goes to y when vertical, otherwise to x.
    if (isVertical) {
      posX = 0;
      posY = range;
    } else {
      posX = range;
      posY = 0;
    }

    iTween.ShakePosition(chara,
      iTween.Hash("x",                posX,
                  "y",                posY,
                  "time",             time,
                  "delay",            delay,
                  "oncomplete",       "AnimationComplete",
                  "oncompletetarget", this.gameObject,
                  "oncompleteparams", isWait)
    );

    if (!isWait) {
      AnimationComplete(!isWait);
    }
  }
  

  public void Close() {
    UnityUtils.UnloadUnusedAssets();
    Hide();
  }
}

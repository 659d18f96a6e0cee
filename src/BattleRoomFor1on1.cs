/*
 * Animates a one-on-one battle room. Show slides the back button, the display and two players in
 * from off screen, SearchEnemyTeam brings the opponent in for friend matches, and StartBattle
 * slides the players apart and then calls a callback. In a friend match Show leaves Player2 off
 * screen, Player1 80 units low and both effects at zero scale; the search coroutine finishes that
 * entrance and sets isTeamMatched. StartBattle waits on that flag, and Hide clears both flags for
 * the next use.
 */
using System;
using System.Collections;
using UnityEngine;


public class BattleRoomFor1on1 : BattleMiniPanel
{

    [SerializeField]
    private GameObject BackButton;

    [SerializeField]
    private GameObject Display;

    [SerializeField]
    private GameObject Player1;

    [SerializeField]
    private GameObject Player2;

    [SerializeField]
    private GameObject ThunderEffect;

    [SerializeField]
    private GameObject VSEffect;


    private Vector3 backButtonPos;
    private Vector3 displayPos;
    private Vector3 player1Pos;
    private Vector3 player2Pos;

    private bool initialized = false;
    /// <summary>
    /// Set from outside through SetFriendMatch before Show; Show, SearchEnemyTeam and
    /// StartBattleEffect all branch on it.
    /// </summary>
    private bool isFriendMatch = false;
    /// <summary>
    /// Set by SearchEnemyTeamEffect once the opponent has arrived; while it is true, a repeated
    /// search returns at once.
    /// </summary>
    private bool isTeamMatched = false;

    private void Init()
    {
        this.backButtonPos = this.BackButton.transform.localPosition;
        this.displayPos = this.Display.transform.localPosition;
        this.player1Pos = this.Player1.transform.localPosition;
        this.player2Pos = this.Player2.transform.localPosition;
        this.initialized = true;
    }

    public void SetFriendMatch(bool flag)
    {
        this.isFriendMatch = flag;
    }

    public override void Show()
    {
        if (!this.initialized) { this.Init(); }
        iTween.Stop(this.BackButton);
        iTween.Stop(this.Display);
        iTween.Stop(this.Player1);
        iTween.Stop(this.Player2);
        // Every part goes home first so the offsets below start from the cached layout, not from
        // wherever an earlier tween left it.
        this.ResetPosition();
        this.BackButton.transform.localPosition = this.backButtonPos + new Vector3(-800f, 0f);
        iTween.MoveTo(this.BackButton, iTween.Hash("position", this.backButtonPos, "time", 0.5f, "islocal", true));
        this.Display.transform.localPosition = this.displayPos + new Vector3(0.0f, 800);
        iTween.MoveTo(this.Display, iTween.Hash("position", this.displayPos, "time", 0.5f, "islocal", true));
        this.Player1.transform.localPosition = this.player1Pos + new Vector3(-800f, 0f);
        if (!this.isFriendMatch)
        {
            iTween.MoveTo(this.Player1, iTween.Hash("position", this.player1Pos, "time", 0.5f, "islocal", true));
        }
        else
        {
            // In a friend match Player1 stops 80 units below home until the search effect lifts
            // it: a home of (0, 200, 0) settles at (0, 120, 0).
            iTween.MoveTo(this.Player1, iTween.Hash("position", this.MoveToCenterY(this.player1Pos), "time", 0.5f, "islocal", true));
        }
        this.Player2.transform.localPosition = this.player2Pos + new Vector3(800f, 0f);
        if (!this.isFriendMatch)
        {
            iTween.MoveTo(this.Player2, iTween.Hash("position", this.player2Pos, "time", 0.5f, "islocal", true));
        }
        // The effects are hidden at zero scale in friend matches so SearchEnemyTeamEffect can grow
        // them in; otherwise they show at full size at once.
        if (this.isFriendMatch)
        {
            this.ThunderEffect.transform.localScale = Vector3.zero;
            this.VSEffect.transform.localScale = Vector3.zero;
        }
        else
        {
            this.ThunderEffect.transform.localScale = Vector3.one;
            this.VSEffect.transform.localScale = Vector3.one;
        }
    }

    public override void Hide()
    {
        if (!this.initialized) { this.Init(); }
        iTween.Stop(this.BackButton);
        iTween.Stop(this.Display);
        iTween.Stop(this.Player1);
        iTween.Stop(this.Player2);
        this.ResetPosition();
        iTween.MoveTo(this.BackButton, iTween.Hash("position", this.backButtonPos + new Vector3(-800f, 0f), "time", 0.5f, "islocal", true));
        iTween.MoveTo(this.Display, iTween.Hash("position", this.displayPos + new Vector3(0.0f, 800), "time", 0.5f, "islocal", true));
        iTween.MoveTo(this.Player1, iTween.Hash("position", this.player1Pos + new Vector3(-800f, 0f), "time", 0.5f, "islocal", true));
        iTween.MoveTo(this.Player2, iTween.Hash("position", this.player2Pos + new Vector3(800f, 0f), "time", 0.5f, "islocal", true));
        this.isFriendMatch = false;
        this.isTeamMatched = false;
    }

    private Vector3 MoveToCenterY(Vector3 from)
    {
        return new Vector3(from.x, from.y - 80f, from.z);
    }

    /// <summary>
    /// ContextMenu lets this run from the component's Inspector menu. It does nothing unless
    /// isFriendMatch is set. Otherwise it passes the coroutine start to
    /// UnityUtils.InvokeAfterSeconds with the app singleton and a 0.1 second argument.
    /// </summary>
    [ContextMenu("SearchEnemyTeam")]
    public void SearchEnemyTeam()
    {
        if (this.isFriendMatch)
        {
            Action action = () =>
            {
                StartCoroutine(this.SearchEnemyTeamEffect());
            };
            UnityUtils.InvokeAfterSeconds(President.SingletonBehaviour<President.App.Main>.Instance, 0.1f, action);
        }
    }

    /// <summary>
    /// Both players tween home in 1 second while the effects grow from 0.5 to 1.5 seconds. The 1.5
    /// second wait covers both, so isTeamMatched turns true only after the whole entrance.
    /// </summary>
    private IEnumerator SearchEnemyTeamEffect()
    {
        if (this.isTeamMatched)
        {
            yield break;
        }
        else
        {
            iTween.MoveTo(this.Player1, iTween.Hash("position", this.player1Pos, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));
            iTween.MoveTo(this.Player2, iTween.Hash("position", this.player2Pos, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));
            iTween.ScaleTo(this.ThunderEffect, iTween.Hash("scale", Vector3.one, "time", 1f, "delay", 0.5f));
            iTween.ScaleTo(this.VSEffect, iTween.Hash("scale", Vector3.one, "time", 1f, "delay", 0.5f));
            yield return new WaitForSeconds(1.5f);
            this.isTeamMatched = true;
            yield break;
        }
    }

    /// <summary>
    /// Inspector entry that runs the battle start with DummyAction2, which does nothing, as the
    /// callback.
    /// </summary>
    [ContextMenu("StartBattle")]
    public void StartBattle()
    {
        UnityUtils.InvokeAfterSeconds(President.SingletonBehaviour<President.App.Main>.Instance, 0.1f, new Action(DummyAction1));
    }

    public void StartBattle(Action onComplete)
    {
        StartCoroutine(StartBattleEffect(onComplete));
    }

    /// <summary>
    /// Checks once per frame. As soon as the opponent is matched, or this is not a friend match, it
    /// squashes the thunder effect on y, shrinks the VS effect, slides the players 500 units apart
    /// after a 1 second delay, and calls onComplete after 1 second. With no match, the count check
    /// fires when count reaches 301, about 301 frames in, and onComplete runs with no exit
    /// animation.
    /// </summary>
    private IEnumerator StartBattleEffect(Action onComplete)
    {
        for (int count = 0; ; ++count)
        {
            if (this.isTeamMatched || !this.isFriendMatch)
            {
                iTween.MoveAdd(this.Player1, iTween.Hash("x", -500, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1f));
                iTween.MoveAdd(this.Player2, iTween.Hash("x", 500, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1f));
                iTween.ScaleTo(this.ThunderEffect, iTween.Hash("y", 0, "time", 1f, "easeType", iTween.EaseType.easeInBack));
                iTween.ScaleTo(this.VSEffect, iTween.Hash("scale", Vector3.zero, "time", 1f, "easeType", iTween.EaseType.easeInBack));
                yield return new WaitForSeconds(1f);
                onComplete();
                yield break;
            }
            if (count > 300)
            {
                onComplete();
                yield break;
            }
            yield return null;
        }
    }

    private void ResetPosition()
    {
        this.BackButton.transform.localPosition = this.backButtonPos;
        this.Display.transform.localPosition = this.displayPos;
        this.Player1.transform.localPosition = this.player1Pos;
        this.Player2.transform.localPosition = this.player2Pos;
    }

    private void DummyAction1()
    {
        StartCoroutine(StartBattleEffect(new Action(DummyAction2)));
    }

    private static void DummyAction2()
    {
    }
}

/*
 * Animates a two-on-two battle room with four players. Show slides the back button, the display,
 * Player1 and Player2 in, and brings Player3 and Player4 in too unless this is a friend match. In
 * a friend match the second pair waits off screen at the lower corners until SearchEnemyTeam
 * tweens it home and sets isTeamMatched. StartBattle waits for that flag before sliding all four
 * players apart. Positions are cached from the layout on the first Show or Hide, and Hide clears
 * the match flags.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Two-on-two room (four players); players enter from the four diagonal corners, 800 units out on each axis.
/// </summary>
public class BattleRoomFor2on2 : BattleMiniPanel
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
	private GameObject Player3;

	[SerializeField]
	private GameObject Player4;

	[SerializeField]
	private GameObject Stadium;


	private Vector3 backButtonPos;
	private Vector3 displayPos;
	private Vector3 player1Pos;
	private Vector3 player2Pos;
	private Vector3 player3Pos;
	private Vector3 player4Pos;

	private bool initialized = false;
	private bool isFriendMatch = false;
	/// <summary>
	/// Set once the enemy team has come in; StartBattle waits on it in friend matches. Hide
	/// clears both flags.
	/// </summary>
	private bool isTeamMatched = false;


	/// <summary>
	/// Caches the layout positions that every offset is measured from; it runs once, on the first
	/// Show or Hide.
	/// </summary>
	private void Init () {
		backButtonPos = BackButton.transform.localPosition;
		displayPos = Display.transform.localPosition;
		player1Pos = Player1.transform.localPosition;
		player2Pos = Player2.transform.localPosition;
		player3Pos = Player3.transform.localPosition;
		player4Pos = Player4.transform.localPosition;
		initialized = true;
	}

	/// <summary>
	/// Must be called before Show for Player3 and Player4 to stay off screen.
	/// </summary>
	public void SetFriendMatch(bool flag) {
		isFriendMatch = flag;
	}

	public override void Show()
	{
		if (!initialized) { Init(); }

		iTween.Stop(BackButton);
		iTween.Stop(Display);
		iTween.Stop(Player1);
		iTween.Stop(Player2);
		iTween.Stop(Player3);
		iTween.Stop(Player4);

		// Homes every part before the offsets below, so each entry starts exactly 800 units out
		// from the layout.
		ResetPosition();

		BackButton.transform.localPosition = backButtonPos + new Vector3(-800, 0);
		iTween.MoveTo(BackButton, iTween.Hash("position", backButtonPos, "time", 0.5f, "islocal", true));

		Display.transform.localPosition = displayPos + new Vector3(0, 800);
		iTween.MoveTo(Display, iTween.Hash("position", displayPos, "time", 0.5f, "islocal", true));

		Player1.transform.localPosition = player1Pos + new Vector3(-800, 800);
		iTween.MoveTo(Player1, iTween.Hash("position", player1Pos, "time", 0.5f, "islocal", true));

		Player2.transform.localPosition = player2Pos + new Vector3(800, 800);
		iTween.MoveTo(Player2, iTween.Hash("position", player2Pos, "time", 0.5f, "islocal", true));

		// Both are placed off screen in every case; only a normal match tweens them in here.
		Player3.transform.localPosition = player3Pos + new Vector3(-800, -800);
		Player4.transform.localPosition = player4Pos + new Vector3(800, -800);

		if (!isFriendMatch)
		{
			iTween.MoveTo(Player3, iTween.Hash("position", player3Pos, "time", 0.5f, "islocal", true));
			iTween.MoveTo(Player4, iTween.Hash("position", player4Pos, "time", 0.5f, "islocal", true));
		}

	}

	public override void Hide()
	{
		if (!initialized) { Init(); }

		iTween.Stop(BackButton);
		iTween.Stop(Display);
		iTween.Stop(Player1);
		iTween.Stop(Player2);
		iTween.Stop(Player3);
		iTween.Stop(Player4);

		// Starting from home keeps each exit a full 800 units even if a Show tween was cut short.
		ResetPosition();

		iTween.MoveTo(BackButton, iTween.Hash("position", backButtonPos + new Vector3(-800, 0), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Display, iTween.Hash("position", displayPos + new Vector3(0, 800), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Player1, iTween.Hash("position", player1Pos + new Vector3(-800, 800), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Player2, iTween.Hash("position", player2Pos + new Vector3(800, 800), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Player3, iTween.Hash("position", player3Pos + new Vector3(-800, -800), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Player4, iTween.Hash("position", player4Pos + new Vector3(800, -800), "time", 0.5f, "islocal", true));
		// Cleared so the next Show runs as a normal match unless SetFriendMatch is called again.
		isFriendMatch = false;
		isTeamMatched = false;
	}

	/// <summary>
	/// In a friend match, brings the enemy team (Player3, Player4) in once it is found.
	/// </summary>
	public void SearchEnemyTeam()
	{
		if (isFriendMatch)
		{
			// This panel is the first argument here, where the one-on-one room passes the app
			// singleton.
			UnityUtils.InvokeAfterSeconds(this, 0.1f, () => StartCoroutine(SearchEnemyTeamEffect()));
		}
	}

	private IEnumerator SearchEnemyTeamEffect()
	{
		// A repeated search after the team is matched does nothing.
		if (isTeamMatched)
		{
			yield break;
		}
		iTween.MoveTo(Player3, iTween.Hash("position", player3Pos, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));
		iTween.MoveTo(Player4, iTween.Hash("position", player4Pos, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));
		// The wait matches the 1 second tweens, so the flag turns true only once both players are
		// home.
		yield return new WaitForSeconds(1f);
		isTeamMatched = true;
	}

	/// <summary>
	/// Waits (at most about 300 frames) for the enemy team of a friend match, then lets the
	/// players leave and calls onComplete once.
	/// </summary>
	public void StartBattle(Action onComplete)
	{
		StartCoroutine(StartBattleEffect(onComplete));
	}

	private IEnumerator StartBattleEffect(Action onComplete)
	{
		// Waits one frame per pass while a friend match is unmatched. Count runs from 0 to 300, so
		// the wait ends after at most 301 frames. Unlike the one-on-one room, a timeout still
		// plays the exit slide below.
		for (int count = 0; !(isTeamMatched || !isFriendMatch) && count <= 300; ++count)
		{
			yield return null;
		}
		// Players 1 and 3 move 500 units left and players 2 and 4 move 500 units right, each after
		// a 1 second delay.
		iTween.MoveAdd(Player1, iTween.Hash("x", -500, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1f));
		iTween.MoveAdd(Player2, iTween.Hash("x", 500, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1f));
		iTween.MoveAdd(Player3, iTween.Hash("x", -500, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1f));
		iTween.MoveAdd(Player4, iTween.Hash("x", 500, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1f));
		// onComplete runs after 1 second, just as the delayed slides are starting.
		yield return new WaitForSeconds(1f);
		onComplete();
	}

	private void ResetPosition() {
		BackButton.transform.localPosition = backButtonPos;
		Display.transform.localPosition = displayPos;
		Player1.transform.localPosition = player1Pos;
		Player2.transform.localPosition = player2Pos;
		Player3.transform.localPosition = player3Pos;
		Player4.transform.localPosition = player4Pos;
	}

}

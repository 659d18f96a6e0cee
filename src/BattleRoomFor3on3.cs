using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Three-on-three room (six players): the own team (Player1-3) comes in from the top, the enemy
/// team (Player4-6) from the bottom; in a friend match the enemy team stays out until found.
/// </summary>
public class BattleRoomFor3on3 : BattleMiniPanel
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
	private GameObject Player5;

	[SerializeField]
	private GameObject Player6;

	private GameObject[] m_players;
	private Vector3[] m_playerPos;
	private Vector3 backButtonPos;
	private Vector3 displayPos;

	private bool initialized = false;
	private bool isFriendMatch = false;
	private bool isTeamMatched = false;

	private void Init()
	{
		m_players = new GameObject[] { Player1, Player2, Player3, Player4, Player5, Player6 };
		m_playerPos = new Vector3[m_players.Length];
		for (int i = 0; i < m_players.Length; i++)
		{
			m_playerPos[i] = m_players[i].transform.localPosition;
		}
		backButtonPos = BackButton.transform.localPosition;
		displayPos = Display.transform.localPosition;
		initialized = true;
	}

	/// <summary>
	/// Where player i waits off screen: the own team above, the enemy team below.
	/// </summary>
	private Vector3 OffPosition(int i)
	{
		return m_playerPos[i] + new Vector3(0, i < 3 ? 800 : -800);
	}

	public void SetFriendMatch(bool flag)
	{
		isFriendMatch = flag;
	}

	public override void Show()
	{
		if (!initialized) { Init(); }
		StopAll();

		BackButton.transform.localPosition = backButtonPos + new Vector3(-800, 0);
		iTween.MoveTo(BackButton, iTween.Hash("position", backButtonPos, "time", 0.5f, "islocal", true));
		Display.transform.localPosition = displayPos + new Vector3(0, 800);
		iTween.MoveTo(Display, iTween.Hash("position", displayPos, "time", 0.5f, "islocal", true));

		for (int i = 0; i < m_players.Length; i++)
		{
			m_players[i].transform.localPosition = OffPosition(i);
			if (i < 3 || !isFriendMatch)
			{
				iTween.MoveTo(m_players[i], iTween.Hash("position", m_playerPos[i], "time", 0.5f, "islocal", true));
			}
		}
	}

	public override void Hide()
	{
		if (!initialized) { Init(); }
		StopAll();

		iTween.MoveTo(BackButton, iTween.Hash("position", backButtonPos + new Vector3(-800, 0), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Display, iTween.Hash("position", displayPos + new Vector3(0, 800), "time", 0.5f, "islocal", true));
		for (int i = 0; i < m_players.Length; i++)
		{
			iTween.MoveTo(m_players[i], iTween.Hash("position", OffPosition(i), "time", 0.5f, "islocal", true));
		}
		isFriendMatch = false;
		isTeamMatched = false;
	}

	/// <summary>
	/// In a friend match, brings the enemy team in once it is found.
	/// </summary>
	public void SearchEnemyTeam()
	{
		if (isFriendMatch)
		{
			UnityUtils.InvokeAfterSeconds(this, 0.1f, () => StartCoroutine(SearchEnemyTeamEffect()));
		}
	}

	private IEnumerator SearchEnemyTeamEffect()
	{
		if (isTeamMatched)
		{
			yield break;
		}
		for (int i = 3; i < m_players.Length; i++)
		{
			iTween.MoveTo(m_players[i], iTween.Hash("position", m_playerPos[i], "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));
		}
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
		for (int count = 0; !(isTeamMatched || !isFriendMatch) && count <= 300; ++count)
		{
			yield return null;
		}
		for (int i = 0; i < m_players.Length; i++)
		{
			iTween.MoveAdd(m_players[i], iTween.Hash("x", i % 2 == 0 ? -500 : 500, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1f));
		}
		yield return new WaitForSeconds(1f);
		onComplete();
	}

	private void StopAll()
	{
		iTween.Stop(BackButton);
		iTween.Stop(Display);
		for (int i = 0; i < m_players.Length; i++)
		{
			iTween.Stop(m_players[i]);
			m_players[i].transform.localPosition = m_playerPos[i];
		}
		BackButton.transform.localPosition = backButtonPos;
		Display.transform.localPosition = displayPos;
	}
}

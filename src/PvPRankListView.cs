/*
 * Builds a vertical stack of rank tabs: one per user in a solo match, or one per team in a team
 * match. It keeps the stack ordered by current people count. Initialize must run first: it
 * destroys old tabs, creates new ones under this transform, subscribes to every user's events and
 * lays the tabs out instantly. A CHANGE_RANK event only raises a flag. Update waits until the
 * population visualization is idle, then re-sorts and animates each tab into its new slot.
 */
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using President.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PvPRankListView : MonoBehaviour {
static Logger logger = new Logger("pvp");

	[SerializeField]
	PvPRankTab m_playerTabPrefab;
	[SerializeField]
	PvPRankTab m_otherTabPrefab;

	/// <summary>
	/// Returns the serialized player prefab, not an instantiated tab.
	/// </summary>
	public PvPRankTab PlayerRankTab {
		get {
			return m_playerTabPrefab;
		}
	}

	Session m_session;
	/// <summary>
	/// Linear scan that returns the first tab whose user is the same user or team, or null when
	/// none matches.
	/// </summary>
	public PvPRankTab SearchTab(UserModel user){
		foreach(PvPRankTab tab in tabs){
			if(tab.user.IsSameUserOrTeam (user)){
				return tab;
			}
		}
		return null;
	}
	
	List<PvPRankTab> tabs = new List<PvPRankTab>(4);
	List<Vector3> basePositions = new List<Vector3>();
	UserModel player {
		get { return m_session.user; }
	}
	
	public void Initialize (Session session) {
		m_session = session;
		DeleteTabs ();
		
		if (session.isTeamMulti) {
			CreateTabsForTeam ();
		} else {
			CreateTabs();
		}
		
		foreach (UserModel user in m_session.allUsers) {
			user.OnEvent += OnUserEvent;
		}
		
		UpdatePositions (true);
	}

	public void Cleanup () {
		DeleteTabs ();
	}
	
	void DeleteTabs() {
		foreach (var tab in tabs) {
			Destroy(tab.gameObject);
		}
		tabs.Clear ();
	}
	
	/// <summary>
	/// Heights accumulate before placement, so each tab sits below the previous one. For example,
	/// two 80-high tabs land at y -80 and -160, with z 0 and -1.
	/// </summary>
	void CreateTab(UserModel user, bool isMine, ref float position, ref float depth, bool isTeam) {

		PvPRankTab tab;
		
		if (isMine) {
			tab = Instantiate (m_playerTabPrefab);
		} else {
			tab = Instantiate (m_otherTabPrefab);
		}
		
		tab.transform.parent = transform;
		tab.Initialize (user, isMine, isTeam);
		position += tab.height;
		tab.transform.localPosition = new Vector3 (0, -position, depth--);
		basePositions.Add(tab.transform.localPosition);
		
		tabs.Add (tab);
	}
	
	void CreateTabs () {
		float position = 0;
		float depth = 0;
		
		foreach(var user in m_session.allUsers){
			
			CreateTab(user, user.IsSameUser(m_session.user), ref position, ref depth, false);
		}
	}
	
	void CreateTabsForTeam () {
		float position = 0;
		float depth = 0;
		
		foreach (var team in Session.current.allTeams) {
			
			var isTeam = m_session.user.IsSameTeam(team);
			
			// Each team is shown through its first user; a team with none gets no tab.
			var userModel = team.users.Select(x=>x.GetValue(President.Models.Session.current)).FirstOrDefault();
			if (userModel == null) continue;

			CreateTab(userModel, isTeam, ref position, ref depth, true);
		}
	}
	
	/// <summary>
	/// Only sets a flag, so several rank changes in one frame collapse into a single re-layout.
	/// </summary>
	void OnUserEvent (UserModel.Event e) {
		if (e.type == UserModel.EventType.CHANGE_RANK) {
			m_updatePositions = true;
		}
	}

	bool m_updatePositions = false;

	void Update() {
		if (m_updatePositions && PopulationVisualizationController.Instance.IsIdle()) {
			m_updatePositions = false;
			// Cancels any running move animations so they don't fight the new layout. Invoke finds
			// the target by name, so the string must match the method name.
			StopAllCoroutines();
			Invoke ("_UpdatePositions", 0.1f);
		}
	}
	
	void _UpdatePositions() {
		UpdatePositions (false);
	}
	
	void UpdatePositions(bool immediately = false) {
		// Sorts by people count, highest first. For example, counts 3 and 5 put the tab with 5 on
		// top.
		tabs.Sort((x, y)=> TeamModel.GetCurrentPeople(y.user) - TeamModel.GetCurrentPeople(x.user));

		// Depth counts down from the tab count, giving 4, 3, 2, 1 for four tabs. Move compares it
		// with each tab's stored depth to choose an upward or downward animation.
		int depth = tabs.Count;
		float position = 0;
		
		foreach (PvPRankTab tab in tabs) {
			position += tab.height;
			if(Session.current.isTeamMulti){
				// In team mode the rank comes from the user's team, and falls back to 0 when no
				// team is found.
				var newRank = 0;
				var team = Session.current.GetTeam(tab.user);
				if(team != null) newRank = team.rank;
				Move(tab, -position, depth, newRank, immediately);
			}else{
				Move(tab, -position, depth, tab.user.rank, immediately);
			}
			depth--;
		}
	}

	void Move(PvPRankTab tab, float position, int depth, int toRank, bool immediately) {

		if (immediately) {
			tab.transform.localPosition = new Vector3 (0, position, depth);
			tab.SetRank(toRank);
		}else if (depth > tab.depth){
			StartCoroutine (MoveUp (tab, position, depth, toRank));
		} else {
			StartCoroutine (MoveDown(tab, position, depth, toRank));
		}
		
		tab.depth = depth;
	}
	
	IEnumerator MoveUp(PvPRankTab tab, float position, int depth, int rank) {
		var focusOnScale = this.Tween (1f, 1.2f, 0.15f, v=> tab.transform.localScale = new Vector3(v, v, v), Methods.linear);
		// The slide starts alongside the scale pulse and sets z to rank * 120 while moving. The
		// final assignment restores z to depth.
		var moveUpTween  = this.Tween (tab.transform.localPosition.y, position, 0.3f, v=> tab.transform.localPosition = new Vector3 (0, v, rank * 120), Methods.linear);
		
		yield return focusOnScale.instruction;
		
		var focusOffScale = this.Tween (1.2f, 1f, 0.15f, v=> tab.transform.localScale = new Vector3(v, v, v), Methods.linear);
		
		yield return focusOffScale.instruction;
		// Waited on last, after both scale halves have finished, so the slide may already be
		// complete.
		yield return moveUpTween.instruction;
		
		tab.transform.localPosition = new Vector3 (0, position, depth);
		tab.SetRank(rank);
	}
	
	IEnumerator MoveDown(PvPRankTab tab, float position, int depth, int rank) {
		var moveDownTween = this.Tween (tab.transform.localPosition.y, position, 0.3f, v=> tab.transform.localPosition = new Vector3 (0, v, rank * 120), Methods.easeInOutBack);
		
		yield return moveDownTween.instruction;
		
		tab.transform.localPosition = new Vector3 (0, position, depth);
		tab.SetRank(rank);
	}
}

/*
 * Slides one list object in from 800 units above its cached layout position over 0.5 seconds on
 * Show, and back up on Hide. It jumps the list home first so each tween starts from a known place.
 */
using UnityEngine;

public class BattleList : BattleMiniPanel
{
	[SerializeField]
	private GameObject List;

	private Vector3 listPos;

	private bool initialized = false;

	private void Init ()
	{
		listPos = List.transform.localPosition;
		initialized = true;
	}

	public override void Show()
	{
		if (!initialized) { Init(); }

		iTween.Stop(List);

		ResetPosition();
		List.transform.localPosition = listPos + new Vector3(0, 800);
		iTween.MoveTo(List, iTween.Hash("position", listPos, "time", 0.5f, "islocal", true));
	}

	public override void Hide()
	{
		if (!initialized) { Init(); }

		iTween.Stop(List);

		ResetPosition();
		iTween.MoveTo(List, iTween.Hash("position", listPos + new Vector3(0, 800), "time", 0.5f, "islocal", true));
	}

	private void ResetPosition() {
		List.transform.localPosition = listPos;
	}
}

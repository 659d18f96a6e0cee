/*
 * Slides the panel's back button, tournament and private buttons in from offscreen on Show and out
 * on Hide, tweening each over 0.5 seconds relative to rest positions recorded on first use.
 */
using UnityEngine;

public class BattleSelect : BattleMiniPanel {
	[SerializeField] GameObject BackButton;
	[SerializeField] GameObject Tournament;
	[SerializeField] GameObject Private;
	/// <summary>
	/// Rest positions, captured once and reused as tween targets.
	/// </summary>
	Vector3 backButtonPos;
	Vector3 tournamentPos;
	Vector3 privatePos;
	bool initialized = false;
	
	/// <summary>
	/// Runs before any tween has moved the buttons, so the stored rest positions are not offscreen
	/// offsets.
	/// </summary>
	void Init(){
		backButtonPos = BackButton.transform.localPosition;
		tournamentPos = Tournament.transform.localPosition;
		privatePos = Private.transform.localPosition;
		initialized = true;
	}

	public override void Show(){
		if(!initialized) Init();

		// Stopping running tweens keeps an unfinished slide from fighting the new one.
		iTween.Stop(BackButton);
		iTween.Stop(Tournament);
		iTween.Stop(Private);

		BackButton.transform.localPosition = backButtonPos + new Vector3(-800f,0f);
		iTween.MoveTo(BackButton, iTween.Hash("position", backButtonPos, "time", 0.5f, "islocal", true));
		Tournament.transform.localPosition = tournamentPos + new Vector3(-800f,0f);
		iTween.MoveTo(Tournament, iTween.Hash("position", tournamentPos, "time", 0.5f, "islocal", true));
		// Private enters from the opposite side, at +800 on x.
		Private.transform.localPosition = privatePos + new Vector3(800f,0f);
		iTween.MoveTo(Private, iTween.Hash("position", privatePos, "time", 0.5f, "islocal", true));
	}
	
	public override void Hide(){
		if(!initialized) Init();

		iTween.Stop(BackButton);
		iTween.Stop(Tournament);
		iTween.Stop(Private);

		// Snapping to rest first makes every exit start at rest, e.g. Tournament slides from
		// tournamentPos to tournamentPos minus 800 on x.
		ResetPosition();
		iTween.MoveTo(BackButton, iTween.Hash("position", backButtonPos + new Vector3(-800f,0f), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Tournament, iTween.Hash("position", tournamentPos + new Vector3(-800f,0f), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Private, iTween.Hash("position", privatePos + new Vector3(800f,0f), "time", 0.5f, "islocal", true));
	}

	void ResetPosition(){
		BackButton.transform.localPosition = backButtonPos;
		Tournament.transform.localPosition = tournamentPos;
		Private.transform.localPosition = privatePos;
	}
}

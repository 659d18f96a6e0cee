/*
 * Slides the back button, the display and the buttons of a battle input panel on and off screen
 * with iTween. Each part enters from 800 units off toward its own side (left, up, down) over 0.5
 * seconds and leaves the same way. All offsets are measured from home positions cached on the
 * first Show or Hide.
 */
using UnityEngine;

public class BattleInput : BattleMiniPanel {

	[SerializeField]
	private GameObject BackButton;

	[SerializeField]
	private GameObject Display;

	[SerializeField]
	private GameObject Buttons;


	private Vector3 backButtonPos;
	private Vector3 displayPos;
	private Vector3 buttonsPos;
	private bool initialized = false;

	/// <summary>
	/// Must run before any offset is applied, or an off-screen position would be cached as home.
	/// </summary>
	private void Init () {
		backButtonPos = BackButton.transform.localPosition;
		displayPos = Display.transform.localPosition;
		buttonsPos = Buttons.transform.localPosition;
		initialized = true;
	}

	public override void Show()
	{
		if (!initialized) { Init(); }

		// Stopping running tweens first keeps an unfinished Show or Hide from still moving a part
		// while the new tween starts.
		iTween.Stop(BackButton);
		iTween.Stop(Display);
		iTween.Stop(Buttons);

		BackButton.transform.localPosition = backButtonPos + new Vector3(-800, 0);
		iTween.MoveTo(BackButton, iTween.Hash("position", backButtonPos, "time", 0.5f, "islocal", true));

		Display.transform.localPosition = displayPos + new Vector3(0, 800);
		iTween.MoveTo(Display, iTween.Hash("position", displayPos, "time", 0.5f, "islocal", true));


		Buttons.transform.localPosition = buttonsPos + new Vector3(0, -800);
		iTween.MoveTo(Buttons, iTween.Hash("position", buttonsPos, "time", 0.5f, "islocal", true));
	}

	public override void Hide()
	{
		if (!initialized) { Init(); }

		iTween.Stop(BackButton);
		iTween.Stop(Display);
		iTween.Stop(Buttons);

		ResetPosition();

		iTween.MoveTo(BackButton, iTween.Hash("position", backButtonPos + new Vector3(-800, 0), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Display, iTween.Hash("position", displayPos + new Vector3(0, 800), "time", 0.5f, "islocal", true));
		iTween.MoveTo(Buttons, iTween.Hash("position", buttonsPos + new Vector3(0, -800), "time", 0.5f, "islocal", true));
	}

	private void ResetPosition() {
		BackButton.transform.localPosition = backButtonPos;
		Display.transform.localPosition = displayPos;
		Buttons.transform.localPosition = buttonsPos;
	}

}

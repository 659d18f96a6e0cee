/*
 * Shows a speech cut-in whose bubble slides in, shakes for three seconds, then shrinks away before
 * the object destroys itself. Setup fills in the text, the callback and the target background
 * colour, and collapses the speaker and bubble. Start then moves the object in from the right
 * anchor while the background tint fades toward the target colour. OnCompleteApper enters Idle,
 * where Update shakes the bubble until the countdown ends. The final scale tween destroys the
 * object, and OnDestroy then runs the callback once.
 */
using UnityEngine;
using System;

/// <summary>
/// あの人科学者カットイン
/// </summary>
public class TalkManCutIn : MonoBehaviour
{
	[SerializeField]
	TextMesh message = null;
	[SerializeField]
	GameObject bg = null;
	[SerializeField]
	GameObject bgPlane = null;
	[SerializeField]
	tk2dBaseSprite fukidashi = null;
	[SerializeField]
	tk2dBaseSprite talkMan = null;

	System.Action onComplete;

	float counter = 0;

	Vector3 fukidashiBasePos = Vector3.zero;
	Vector2 bgScroll = new Vector2(0, 0);
	Color bgEndColor = Color.white;

	enum TalkPhase
	{
		Appear,
		Idle,
		Remove
	}
	TalkPhase step;

	public void Setup(string message, Color bgColor, System.Action onComplete)
	{
		this.message.text = message;
		this.onComplete = onComplete;
		bgEndColor = bgColor;

		// 大きさキメる
		bg.transform.localScale = new Vector3(100, bg.transform.localScale.y, bg.transform.localScale.z);

		// 表示
		talkMan.transform.localScale = new Vector3(1, 0, 1);
		// The bubble is collapsed on both axes and the speaker only on y; both grow back to full
		// size in OnCompleteApper.
		fukidashi.transform.localScale = new Vector3(0, 0, 1);

		// Resting position for the per-frame shake.
		fukidashiBasePos = fukidashi.transform.localPosition;
	}

	// Use this for initialization
	void Start()
	{
		// お供え画面の右外の位置
		this.transform.position = GameUI.Instance.Anchors.Right.transform.position;
		// Starts at the right anchor and eases to the local origin in 0.5 seconds, then calls
		// OnCompleteApper.
		iTween.MoveTo(this.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "OnCompleteApper"));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "OnUpdateBGColor"));
	}
	
	// Update is called once per frame
	void Update()
	{

		switch (step)
		{
		case TalkPhase.Appear:
			break;
		case TalkPhase.Idle:
			{
				counter -= Time.deltaTime;
				if (counter <= 0)
				{
					step = TalkPhase.Remove;
					// Remove is set first, so this tween is started only once.
					iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1, 0, 1), "time", 0.5f, "oncomplete", "OnCompleteRemove"));
				}

				var shakeWidth = 5f;
				// Jitters up to 5 units each way on x and y around the resting spot, every frame.
				fukidashi.transform.localPosition = fukidashiBasePos + new Vector3(UnityEngine.Random.Range(-shakeWidth, shakeWidth), UnityEngine.Random.Range(-shakeWidth, shakeWidth), 0);

				break;
			}
		case TalkPhase.Remove:
			break;
		}

        // 背景モヤはゆっくりスクロール
        bgScroll.x -= Time.deltaTime * 4;
        // Keeps the offset in [0, 1): -0.3 becomes -0.3 - (-1) = 0.7.
        bgScroll.x = bgScroll.x - Mathf.FloorToInt(bgScroll.x);
        bgPlane.renderer.material.mainTextureOffset = bgScroll;
	}

	void OnUpdateBGColor(float value)
	{
		// The tint goes from half-transparent white toward the colour given to Setup.
		bgPlane.renderer.material.SetColor("_TintColor", Color.Lerp(new Color(1, 1, 1, 0.5f), bgEndColor, value));
	}

	// 表示完了
	public void OnCompleteApper()
	{
		step = TalkPhase.Idle;

		iTween.ScaleTo(talkMan.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo(fukidashi.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

		// Three seconds of shaking before Update starts the removal.
		counter = 3f;
	}

	// 削除完了
	public void OnCompleteRemove()
	{
		Destroy(this.gameObject);
	}

	void OnDestroy()
	{
		// Cleared after invoking, so the callback runs at most once.
		if (onComplete != null)
		{
			onComplete.Invoke();
			onComplete = null;
		}
	}

}

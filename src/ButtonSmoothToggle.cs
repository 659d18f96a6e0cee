/*
 * A toggle that cross-fades its ButtonOn and ButtonOff children while moving and scaling itself.
 * Awake records the offset between the two children and stacks ButtonOff onto ButtonOn. Each
 * Toggle change then runs an iTween value between 0 and 1 into UpdateHandler, which blends
 * position, scale, alpha and visibility.
 */
using UnityEngine;

public class ButtonSmoothToggle : ButtonToggle
{
	private Vector3 m_orgPosition;

	private Vector3 m_orgScale;

	private Vector3 m_diffPosition;

	private Vector3 m_diffScale;

	public void Awake()
	{
		this.m_orgPosition = base.transform.localPosition;
		this.m_orgScale = base.transform.localScale;
		this.m_diffPosition = this.ButtonOff.transform.localPosition - this.ButtonOn.transform.localPosition;
		// This is an absolute target scale, not a difference: Off (2,2,1) and On (1,1,1) give
		// (2,2,1), and UpdateHandler lerps m_orgScale toward it.
		this.m_diffScale = Vector3.one + this.ButtonOff.transform.localScale - this.ButtonOn.transform.localScale;
		// Once the children are stacked, the recorded offset is carried by moving this whole
		// object instead.
		this.ButtonOff.transform.localPosition = this.ButtonOn.transform.localPosition;
		this.ButtonOff.transform.localScale = this.ButtonOn.transform.localScale;
	}

	public override bool Toggle
	{
		set
		{
			// Setting the same value returns early, so no tween starts and no message is sent.
			if (this.m_toggle == value)
			{
				return;
			}
			this.m_toggle = value;
			this.StateChange(null);
		}
	}

	protected override void StateChange(GameObject sender = null)
	{
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			(!this.Toggle) ? 1 : 0,
			"to",
			(!this.Toggle) ? 0 : 1,
			"time",
			0.2f,
			"onupdate",
			"UpdateHandler"
		}));
		// The Toggle setter passes a null sender, so without a Receiver that path sends no
		// message.
		if (this.Receiver)
		{
			this.Receiver.SendMessage(this.Method, this.Toggle);
		}
		else if (sender)
		{
			sender.SendMessage(this.Method, base.gameObject);
		}
	}

	public void UpdateHandler(float value)
	{
		Vector3 localPosition = Vector3.Lerp(this.m_orgPosition, this.m_orgPosition + this.m_diffPosition, value);
		Vector3 localScale = Vector3.Lerp(this.m_orgScale, this.m_diffScale, value);
		base.gameObject.transform.localPosition = localPosition;
		base.gameObject.transform.localScale = localScale;
		this.ButtonOn.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f - value);
		this.ButtonOff.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, value);
		// At 0 only ButtonOn is active and at 1 only ButtonOff; in between both are shown and fade
		// against each other.
		this.ButtonOn.SetActive(value < 1f);
		this.ButtonOff.SetActive(value > 0f);
	}
}

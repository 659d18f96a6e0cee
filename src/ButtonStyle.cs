/*
 * Asset describing how a button reacts to press state. A sound on press, a scale change and a
 * position change are each gated by their own Enable flag. Scale can snap or tween through iTween,
 * and position always snaps. The unpressed branch serves both release and enable changes.
 */
using System;
using UnityEngine;

public class ButtonStyle : ScriptableObject
{
	[Serializable]
	public class ScaleData
	{
		public Vector3 NormalScale;

		public ButtonStyle.ButtonScaleTween NormalScaleTween;

		public Vector3 PressedScale;

		public ButtonStyle.ButtonScaleTween PressedScaleTween;
	}

	[Serializable]
	public class ButtonScaleTween
	{
		public bool Enable;

		public float time;

		public iTween.EaseType easeType;
	}

	[Serializable]
	public class PositionData
	{
		public Vector3 NormalPosition;

		public Vector3 PressedPosition;
	}

	[Serializable]
	public class SoundData
	{
		public string PressedSound;
	}

	public bool EnableImage;

	public bool EnableScale;

	public ButtonStyle.ScaleData Scale;

	public bool EnablePosition;

	public ButtonStyle.PositionData Position;

	public bool EnableSound;

	public ButtonStyle.SoundData Sound;

	public void SetButtonState(GameObject button, bool enable, bool pressed)
	{
		// The sound plays on press only, not on release or when the enabled state changes.
		if (this.EnableSound && pressed)
		{
			Singleton<SoundManager>.Instance.PlaySE(this.Sound.PressedSound, -1f, 0f, false);
		}
		if (this.EnableScale)
		{
			if (pressed)
			{
				if (this.Scale.PressedScaleTween.Enable)
				{
					// Running tweens on the button are stopped first, so a release tween cannot
					// keep fighting a new press tween.
					iTween.Stop(button);
					// ValueTo interpolates the Vector3 and sends it each frame by name to SetScale
					// on the button's components, which matches ButtonBase.SetScale(Vector3).
					iTween.ValueTo(button, iTween.Hash(new object[]
					{
						"from",
						button.transform.localScale,
						"to",
						this.Scale.PressedScale,
						"time",
						this.Scale.PressedScaleTween.time,
						"easetype",
						this.Scale.PressedScaleTween.easeType,
						"onupdate",
						"SetScale"
					}));
				}
				else
				{
					button.transform.localScale = this.Scale.PressedScale;
				}
			}
			else if (this.Scale.NormalScaleTween.Enable)
			{
				iTween.Stop(button);
				iTween.ValueTo(button, iTween.Hash(new object[]
				{
					"from",
					button.transform.localScale,
					"to",
					this.Scale.NormalScale,
					"time",
					this.Scale.NormalScaleTween.time,
					"easetype",
					this.Scale.NormalScaleTween.easeType,
					"onupdate",
					"SetScale"
				}));
			}
			else
			{
				button.transform.localScale = this.Scale.NormalScale;
			}
		}
		if (this.EnablePosition)
		{
			button.transform.localPosition = ((!pressed) ? this.Position.NormalPosition : this.Position.PressedPosition);
		}
	}
}

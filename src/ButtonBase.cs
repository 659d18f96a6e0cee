/*
 * Abstract base for buttons that need a Collider. It turns press and release input from Control
 * into visual state through an optional ButtonStyle, applied to Base or, when Base is unset or
 * destroyed, to this object.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public abstract class ButtonBase : Control
{
	/// <summary>
	/// Only assigned in OnClick, so a subclass that overrides OnClick without calling base never
	/// updates it.
	/// </summary>
	public static ButtonBase LastClickButton { get; private set; }

	public GameObject Base;

	public bool DisablePanelClick;

	public ButtonStyle Style;

	public TextMesh[] Names;

	public string ButtonName
	{
		set
		{
			foreach (TextMesh textMesh in this.Names)
			{
				TextMeshUtility.SetText(textMesh, value, string.Empty);
			}
		}
	}

	private void Awake()
	{
	}

	public override void OnPressed(Vector2 pos)
	{
		if (this.IsEnable())
		{
			this.SetButtonState(true, true);
		}
	}

	public override void OnRelease(Vector2 pos)
	{
		if (this.IsEnable())
		{
			this.SetButtonState(true, false);
		}
	}

	public override void OnMove(Vector2 beginPosition, Vector2 position)
	{
	}

	public override void SetEnable(bool value)
	{
		// The style is reset to unpressed before the flag is stored, so disabling mid-press also
		// drops the pressed look.
		this.SetButtonState(value, false);
		base.SetEnable(value);
	}

	public virtual void OnClick(GameObject sender)
	{
		ButtonBase.LastClickButton = this;
	}

	protected virtual void SetButtonState(bool enable, bool pressed)
	{
		if (this.Style != null)
		{
			// Unity's implicit bool check on Base treats a destroyed object the same as null.
			this.Style.SetButtonState((!this.Base) ? base.gameObject : this.Base, enable, pressed);
		}
	}

	public void SetScale(Vector3 value)
	{
		base.transform.localScale = value;
	}
}

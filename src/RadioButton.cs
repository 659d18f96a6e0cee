/*
 * Radio-style toggle: a click is ignored while Toggle is set, otherwise the base click runs and
 * OnActive reports this button; StateChange shows ButtonOn or ButtonOff to match Toggle and plays
 * the matching animation on Base, or on this object if Base is null.
 */
using UnityEngine;

public class RadioButton : ButtonToggle 
{
	/// <summary>
	/// This is an event to trigger when this button becomes active.
	/// </summary>
	public System.Action<RadioButton> OnActive;
    
	public override void OnClick(GameObject sender)
	{
        // Returning early means clicking an already active button neither turns it off nor raises
        // OnActive again.
        if (Toggle)
        {
            return;
        }

		base.OnClick (sender);

		if (OnActive != null)
		{
			OnActive(this);	
		}
	}
    
    protected override void StateChange(GameObject sender = null)
    {
        if(ButtonOn != null)
        {
            ButtonOn.SetActive(Toggle);
        }

        if(ButtonOff != null)
        {
            ButtonOff.SetActive(!Toggle);
        }

        if(OnAnimation != null && Toggle)
        {
            OnAnimation.Play(Base ?? this.gameObject);
        }

        if(OffAnimation != null && !Toggle)
        {
            OffAnimation.Play(Base ?? this.gameObject);
        }
    }
}

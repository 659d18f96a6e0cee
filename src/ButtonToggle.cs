/*
 * Implements an on/off button. Each click flips the stored state unless canToggle is false, and
 * tells a parent ButtonToggleGroup when the state turns on. StateChange then shows ButtonOn or
 * ButtonOff, plays the matching animation and sends Method. Setting Toggle from code applies the
 * same StateChange without raising click events or notifying the group. The visual pressed state
 * is handed to Style and not handled here.
 */
using UnityEngine;
using System;

/**************************************************************************//**
 * @ingroup UI
 *
 * Toggleable button.
 *//***************************************************************************/

public class ButtonToggle : ButtonBase
{
    //--------------------------------------------------------------------------
    #region Variables

    /** When toggling state, play these animations. Each instance can have 2 unique animations */
    public UIAnimationParameter OnAnimation;
    public UIAnimationParameter OffAnimation;

    /** If set, then invoke 'Method' on that game object. */
    public GameObject Receiver;
    public string	  Method;

    public GameObject ButtonOn;
    public GameObject ButtonOff;

    /// <summary>
    /// Serialized initial state; changing the field alone runs no StateChange, since only the
    /// Toggle setter and OnClick apply it.
    /// </summary>
    [SerializeField]
    protected bool	   m_toggle;
	/// <summary>
	/// When false, clicks still raise OnClicked and OnLogUIHelp but neither flip the state nor
	/// apply it.
	/// </summary>
	private bool m_canToggle = true;

	public bool canToggle
	{
		get { return m_canToggle; }
		set { m_canToggle = value; }
	}

    public bool IsCommand;

    #endregion


    //--------------------------------------------------------------------------
    #region Events

    public event Action OnClicked = () => { };
    public event Action OnLogUIHelp = () => { };

    #endregion


    //--------------------------------------------------------------------------
    #region Properties

    /**********************************************************************//**
     * @memberof ButtonToggle
     * 
     * @brief Property for initializing toggle and triggering state change.
     *
     * @param value true/false.
     *//**********************************************************************/
    public virtual bool Toggle
    {
        get { return m_toggle; }

        set
        {
            // Assigning the current value does nothing. A real change applies the visuals and
            // sends Receiver's message but skips the group, and with no sender the sender branch
            // is skipped.
            if (m_toggle == value)
                return;

            m_toggle = value;
            StateChange();
        }
    }
    #endregion

    //--------------------------------------------------------------------------
    #region Button

    public void Start()
    {
    }

    public void RequestToggle(object sender)
    {
        // The sender argument is discarded; passing null means StateChange cannot use its sender
        // branch.
        OnClick(null);
    }


    /**********************************************************************//**
     * @memberof ButtonToggle
     * 
     * @brief Perform the actual toggling.
     * 
     * @see Button
     *//**********************************************************************/
    public override void OnClick(GameObject sender)
    {
        base.OnClick(sender);

        // Raised before the flip, so handlers that read Toggle see the old state.
        if (IsCommand)
            OnClicked();

        OnLogUIHelp();

        if (!canToggle)
            return;

        // Flips the field directly, bypassing the setter, so StateChange is called explicitly
        // below with the sender.
        m_toggle = !m_toggle;

        if (m_toggle == true)
        {
            // Only an off-to-on flip consults the group; the lookup also matches a group on this
            // object.
            ButtonToggleGroup group = GetComponentInParent<ButtonToggleGroup>();
            if (group) group.OnOpen(this);
        }

        StateChange(sender);
    }


    #endregion

    //--------------------------------------------------------------------------
    #region Virtual Functions

    /**********************************************************************//**
    * @memberof ButtonToggle
    * 
    * @brief Apply the current toggle state.
    * 
    * @see Button
    *//**********************************************************************/
    protected virtual void StateChange(GameObject sender = null)
    {
        if (ButtonOn != null) ButtonOn.SetActive(Toggle);
        if (ButtonOff != null) ButtonOff.SetActive(!Toggle);

        if (OnAnimation != null && Toggle)
            OnAnimation.Play(Base ?? gameObject);

        if (OffAnimation != null && !Toggle)
            OffAnimation.Play(Base ?? gameObject);

        // Command buttons send nothing here; they were notified through OnClicked in OnClick.
        if (IsCommand)
        {
        }
        else if (Receiver)
        {
            // Receiver gets the new bool, e.g. true after switching on, while a sender gets this
            // GameObject instead.
            if (!string.IsNullOrEmpty(Method))
                Receiver.SendMessage(Method, Toggle);
        }
        else if (sender)
        {
            if (!string.IsNullOrEmpty(Method))
                sender.SendMessage(Method, gameObject);
        }
    }

    /**********************************************************************//**
     * @memberof ButtonToggle
     * 
     * @brief Forward the button state to the style.
     * 
     * @see Button
     *//**********************************************************************/
    protected override void SetButtonState(bool enable, bool pressed)
    {
        // Replaces the base behaviour without calling it; with no Style the state change has no
        // effect.
        if (Style != null)
            Style.SetButtonState(gameObject, enable, pressed);
    }

    #endregion
}

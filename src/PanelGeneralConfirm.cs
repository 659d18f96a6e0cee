/*
 * Shows a confirmation panel with a message and up to three outcomes: OK, a second OK and Cancel.
 * Awake blanks both button labels, and setting a button label also turns off that button's sprite
 * object. Ok, Ok2 and Cancel all go through callback. Unless dontHideAutomatically is set,
 * callback hides the panel first and raises the chosen event only once PanelHided fires.
 */
using System;
using UnityEngine;
using Core;
using President.Views;
using President.ViewModels;

public class PanelGeneralConfirm : Panel
{
    /// <summary>
    /// Each event starts with an empty handler, so callback can invoke it with no null check even
    /// when nobody has subscribed.
    /// </summary>
    public event Action OnOk = () => { };
    public event Action OnOk2 = () => { };
    public event Action OnCancel = () => { };

    [SerializeField]
    protected TextMesh m_message;
    [SerializeField]
    protected TextMeshHelper m_okButtonText;
    [SerializeField]
    protected GameObject m_okButtonSprite;
    [SerializeField]
    protected TextMeshHelper m_ok2ButtonText;
    [SerializeField]
    protected GameObject m_ok2ButtonSprite;

    /// <summary>
    /// When true, the buttons raise their event at once and leave the panel showing.
    /// </summary>
    public bool dontHideAutomatically { get; set; }

    public string message
    {
        set
        {
            TextMeshUtility.SetText(m_message, value, string.Empty);
        }
    }

    public void Awake()
    {
        if (m_okButtonText)
        {
            this.m_okButtonText.SetText(string.Empty, string.Empty);
        }
        if (m_ok2ButtonText)
        {
            this.m_ok2ButtonText.SetText(string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Both references are checked before use, so a button with no label or no sprite assigned in
    /// the inspector is still allowed.
    /// </summary>
    public string buttonMessageOk
    {
        set
        {
            if (m_okButtonText)
            {
                this.m_okButtonText.SetText(value, string.Empty);
            }
            if (m_okButtonSprite)
            {
                this.m_okButtonSprite.SetActive(false);
            }
        }
    }

    public string buttonMessageOk2
    {
        set
        {
            if (m_ok2ButtonText)
            {
                this.m_ok2ButtonText.SetText(value, string.Empty);
            }
            if (m_ok2ButtonSprite)
            {
                this.m_ok2ButtonSprite.SetActive(false);
            }
        }
    }

    protected void Ok()
    {
        callback(this.OnOk);
    }

    protected void Ok2()
    {
        callback(this.OnOk2);
    }

    protected void Cancel()
    {
        callback(this.OnCancel);
    }

    protected void callback(Action act)
    {
        if (!dontHideAutomatically)
        {
            // Runs once: an action that leaves the state hides the panel again, whose PanelHided must not run it again.
            Action once = null;
            // once is declared as null first so the lambda can refer to itself when unsubscribing;
            // it removes itself before calling act, so a later hide does not run act again.
            once = () => { this.PanelHided -= once; act(); };
            this.PanelHided += once;
            this.Hide();
        }
        else
        {
            act();
        }
    }
}

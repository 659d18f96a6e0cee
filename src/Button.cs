/*
 * Dispatches a click either to injected callbacks or, through Unity SendMessage, to a receiver
 * object. It also drives the button's enabled, disabled and pressed child objects and its tint.
 * Awake caches child sprites, text meshes and the mesh renderers that carry no sprite, and
 * SetColor later tints all three sets, so it relies on Awake having run. OnClick chooses between
 * the callback and the message path from IsCommand, and SetSelect reuses OnClick to fire on
 * selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**************************************************************************//**
 * @ingroup UI
 *
 * Button control.
 *
 * When clicked, send the receiving component the specified 'Method'.
 *  If 'Receiver' is not set, then 'Method' will be sent to the sender.
 *  If 'Method' is not set, the button's name will be sent instead.
 *  If neither 'Receiver' nor 'Method' is set, nothing is sent.
 *
 * When 'IsCommand' is enabled, instead of invoking a method, it invokes
 *  the injected handler.
 *
 * It's also possible to inject the event handler of a button. Injected event
 *  have higher priority than Method.
 *  
 *//***************************************************************************/

public class Button : ButtonBase
{
    //--------------------------------------------------------------------------
    #region Events

    public event Action OnClicked {
        // Subscribers are combined into clickHandler, which only runs when IsCommand is set; a
        // later InjectHandler(Action) replaces the whole chain and drops them.
        add {
            clickHandler += value;
        }
        remove {
            clickHandler -= value;
        }
    }

    #endregion

    //--------------------------------------------------------------------------
    #region Variables
    
    public GameObject Receiver;
    public string	  Method;

    public GameObject ButtonEnable;
    public GameObject ButtonDisable;
    public GameObject ButtonPressed;

    public bool IsCommand;

    tk2dBaseSprite[] sprites;
    TextMesh[] texts;
    List<MeshRenderer> meshRenderers = new List<MeshRenderer>();
    bool selected;
    /// <summary>
    /// Starts as an empty delegate so OnClick can invoke it when nothing has subscribed.
    /// </summary>
    Action clickHandler = () => { };

    #endregion


    //--------------------------------------------------------------------------

    #region Mono

    void Awake()
    {
        // Init TK renderers
        sprites = GetComponentsInChildren<tk2dBaseSprite>();
        texts = GetComponentsInChildren<TextMesh>();
        var tempRenderers = GetComponentsInChildren<MeshRenderer>();
        foreach(var tensorRenderer in tempRenderers)
        {
            // Renderers on sprite objects are skipped here, so SetColor tints those through
            // sprite.color and not through material colors.
            if (tensorRenderer.GetComponent<tk2dBaseSprite>() != null) continue;
            meshRenderers.Add(tensorRenderer);
        }
    }

	// Use this for initialization
	void Start ()
    {
	}

    #endregion

    //--------------------------------------------------------------------------

    #region Public Functions

    public override void OnClick(GameObject sender)
    {
        base.OnClick(sender);
        if (IsCommand)
        {
            clickHandler();
        }
        else
        {
            // With neither set there is no target and no message name, so nothing is sent.
            if (Receiver == null && string.IsNullOrEmpty(Method))
                return;

            var voteReceiver = (Receiver == null) ? sender : Receiver;
            // Example: with Method empty, a button named Play sends Play to Receiver, or to the
            // sender when Receiver is null; GetParameter(null) passes this Button as the argument.
            var message = !string.IsNullOrEmpty(Method)? Method : gameObject.name;
            voteReceiver.SendMessage(message, GetParameter(null));
        }
    }

    public void InjectHandler(Action callback)
    {
        clickHandler = callback;
        IsCommand = true;
    }

    /// <summary>
    /// Leaves IsCommand untouched, so after an earlier InjectHandler(Action) the callback still
    /// wins and these values are ignored.
    /// </summary>
    public void InjectHandler(GameObject target, string message)
    {
        Receiver = target;
        Method = message;
    }

    public void SetSelect(bool select)
    {
        // Visuals update only on a change of selection. Selecting with a Receiver set also fires
        // OnClick(null), so the message goes to Receiver and never to a null sender.
        if (select != selected)
        {
            SetButtonState(IsEnable(), select);

            if(select && Receiver != null)
            {
                OnClick(null);
            }
        }
        selected = select;
    }

    #endregion

    //--------------------------------------------------------------------------

    #region Virtual Functions
    
    protected virtual object GetParameter(string parameter)
    {
        if (string.IsNullOrEmpty(parameter))
            return this;
        else
            return parameter;
    }

    protected override void SetButtonState(bool enable, bool pressed)
    {
        // When a ButtonPressed object exists and pressed is true, the enable and disable objects
        // are both hidden and only ButtonPressed shows; otherwise they show according to enable.
        if (ButtonEnable != null) ButtonEnable.SetActive((ButtonPressed && pressed == true) ? false : enable);
        if (ButtonDisable != null) ButtonDisable.SetActive((ButtonPressed && pressed == true) ? false : !enable);
        if (ButtonPressed != null) ButtonPressed.SetActive(pressed);
        
        base.SetButtonState(enable, pressed);
    }


    public Color GetColor()
    {
        var sprite = sprites.Length <= 0 ? null : sprites[0];
        // Reports the first cached sprite's color, or white when there are none.
        return sprite ? sprite.color : Color.white;
    }

    public void SetColor(Color color)
    {
        foreach (var sprite in sprites)
        {
            sprite.color = color;
        }
        
        foreach(var meshRenderer in meshRenderers)
        {
            foreach (var material in meshRenderer.materials)
            {
                material.SetColor("_Color", color);
                // The tint channel gets half the color on every component, alpha included: white
                // (1,1,1,1) becomes (0.5,0.5,0.5,0.5).
                material.SetColor("_TintColor", color * 0.5f);
            }
        }
        
        foreach(var label in texts)
        {
            // Labels with a TextMeshHelper are colored through it; plain labels named __outline
            // keep their own color.
            if (label.GetComponent<TextMeshHelper>())
            {
                label.GetComponent<TextMeshHelper>().SetColor(color);
            }
            else
            {
                if (label.name == "__outline")
                    continue;

                label.color = color;
            }
        }
    }

    #endregion
    public void DestoryButton()
    {
        Destroy(gameObject);
    }
}

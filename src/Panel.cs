/*
 * Drives a panel's show and hide lifecycle. Show marks the panel Showing, locks this panel and the
 * global locker, and plays the Show tween group and ShowAnimation in a coroutine; OnForeComplete
 * then marks it Showed, fires the showed hooks and releases both locks. Hide(temporary) follows
 * the matching path through StartHide and OnBackComplete: it restores Foreground colours, invokes
 * CloseAction, and destroys the GameObject unless the hide is temporary or DontDestroy was called.
 * Colours saved on the first show and on each temporary hide let SetGlobalColor tint sprites and
 * text relative to those stored values.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President;
using President.Views;
using President.Tweening;

public class Panel : PanelBase
{
    public enum PanelStatus
    {
        Invisible,
        Stay,
        Showing,
        Showed,
        Hideing,
        Hided,
        Appearing
    }

    public enum Layer
    {
        NORMAL,
        FRONTMOST
    }

    public Layer layer;

    public PanelAnimation ShowAnimation;

    public PanelAnimation HideAnimation;

    public tk2dBaseSprite Background;
    public tk2dBaseSprite Foreground;

    public Action<Panel, bool> StartCloseAction;
    public Action<Panel, bool> CloseAction;

    public event Action PanelShowed = () => { };
    public event Action PanelHided = () => { };
    public event Action PanelShowing = () => { };
    public event Action PanelDiscard = () => { };

    public President.Views.WindowColorSwitcher ColorManager;

    /// <summary>
    /// Set to true by OnPanelShowed and reset by every Hide call; showChecker reads it.
    /// </summary>
    public bool m_showedTiming;

    public bool isDontRebootable { get; protected set; }

    /// <summary>
    /// Unity's bool conversion makes this false once the object is destroyed. It also becomes false
    /// as soon as a non-temporary Hide starts, before the destroy happens.
    /// </summary>
    public bool isAvailable { get { return this && !m_willDestroy; } }
    private bool m_willDestroy = false;

    /// <summary>
    /// The attribute lookup uses reflection, so its result is cached here on the first needBlur
    /// read.
    /// </summary>
    private bool? m_hasDontBlurAttr = null;
    public bool needBlur
    {
        get
        {
            if (!m_hasDontBlurAttr.HasValue)
            {
                m_hasDontBlurAttr = GetType().GetAttribute<President.Views.DontUseBlurAttribute>() != null;
            }
            // A panel that is hiding never asks for blur, even without the attribute.
            return !m_hasDontBlurAttr.Value && Status != PanelStatus.Hideing;
        }
    }

    protected static Logger logger = new Logger("ui.panel");

    public PanelStatus Status = PanelStatus.Invisible;

    /// <summary>
    /// Colours are captured once on the first show. After that, only a temporary hide captures them
    /// again, in StartHide.
    /// </summary>
    bool IsFirstShow = true;

    public void DontDestroy()
    {
        m_dontDestroy = true;
    }

    protected virtual void OnPanelShowing()
    {
        PanelShowing();
    }

    protected virtual void OnPanelShowed()
    {
        PanelShowed();
        m_showedTiming = true;
    }

    public bool showChecker()
    {
        return m_showedTiming;
    }

    protected virtual void OnPanelHideing(bool temporary)
    {
    }

    protected virtual void OnPanelHided(bool temporary)
    {
        PanelHided();
        // PanelDiscard and Discard run only on a permanent hide, and always after PanelHided.
        if (!temporary)
        {
            PanelDiscard();
            Discard();
        }
    }

    protected virtual void Discard()
    {
    }

    public virtual void Show()
    {
        Status = PanelStatus.Showing;
        OnPanelShowing();
        StartShow();
    }

    public void HideTemporary()
    {
        Hide(true);
    }

    public virtual void Hide()
    {
        Hide(false);
    }

    /// <summary>
    /// m_willDestroy is set before the activity check. On an inactive object, a permanent Hide
    /// marks the panel unavailable but changes no status, plays no animation and destroys nothing.
    /// </summary>
    public virtual void Hide(bool temporary)
    {
        m_showedTiming = false;
        if (!temporary)
        {
            m_willDestroy = true;
        }
        if (gameObject.activeInHierarchy)
        {
            Status = PanelStatus.Hideing;
            OnPanelHideing(temporary);
            StartHide(temporary);
        }
    }

    protected virtual void StartShow()
    {
        // These locks stay held until OnForeComplete releases them, so Update ignores input while
        // the show animation plays.
        LockExtensions.Lock(this);
        BehaviourExtensions.LockerController(this).Lock(GlobalLock);

        this.PlayTween(President.Tweening.Groups.Show);
        if (IsFirstShow)
        {
            SaveColor();
            IsFirstShow = false;
        }
        // The Background is turned off at every show.
        if (Background)
        {
            Background.gameObject.SetActive(false);
        }
        StartCoroutine(new President.Views.PanelAnimationApplier(this, this.ShowAnimation, OnForeComplete).Play());
    }

    protected void OnDisable()
    {
    }

    protected virtual void StartHide(bool temporary)
    {
        LockExtensions.Lock(this);
        BehaviourExtensions.LockerController(this).Lock(GlobalLock);

        this.PlayTween(President.Tweening.Groups.Hide);

        if (temporary)
        {
            SaveColor();
        }

        OnStartBack(temporary);
        // The lambda captures temporary, so the completion callback knows which kind of hide
        // finished.
        StartCoroutine(new President.Views.PanelAnimationApplier(this, this.HideAnimation, () =>
        {
            OnBackComplete(temporary);
        }).Play());

    }

    /// <summary>
    /// Keyed by component instance. The second colour is used only by tk2dTextMesh for color2; the
    /// other component types store Color.white there.
    /// </summary>
    Dictionary<object, STuple<Color, Color>> SavedColors = new Dictionary<object, STuple<Color, Color>>();

    private void SaveColor()
    {
        SavedColors.Clear();

        this.EachSpriteComponent<President.IHasColor>(c =>
        {
            SavedColors[c] = STuple.Create(c.color, Color.white);
        });
        this.EachSpriteComponent<tk2dBaseSprite>(c =>
        {
            SavedColors[c] = STuple.Create(c.color, Color.white);
        });
        this.EachSpriteComponent<tk2dTextMesh>(c =>
        {
            SavedColors[c] = STuple.Create(c.color, c.color2);
        });
        this.EachSpriteComponent<TextMesh>(c =>
        {
            SavedColors[c] = STuple.Create(c.color, Color.white);
        });
    }

    /// <summary>
    /// Multiplies the saved colour by the tint, channel by channel. For example, saved (1, 0.5,
    /// 0.5, 1) times (0.5, 0.5, 0.5, 1) gives (0.5, 0.25, 0.25, 1). Components that were never
    /// saved keep defaultColor, which callers pass as the current colour.
    /// </summary>
    private Color ApplyColor(Color defaultColor, object c, Color color, bool useSecond = false)
    {
        if (SavedColors.ContainsKey(c))
        {
            var saved = SavedColors[c];
            var saved_color = useSecond ? saved.second : saved.first;

            return saved_color * color;
        }
        return defaultColor;
    }

    private void EachSpriteComponent<T>(Transform root, Action<T> callback)
    {
        // The true argument includes inactive children, so hidden parts of the panel are saved and
        // tinted too.
        foreach (var t in
         root.
         GetComponentsInChildren(typeof(T), true).
         Cast<T>()
         ) callback(t);
    }

    private void EachSpriteComponent<T>(Action<T> callback)
    {
        // With no Foreground there is nothing to save, so SavedColors stays as it was.
        if (!Foreground)
        {
            return;
        }
        foreach (var t in
         Foreground.
         GetComponentsInChildren(typeof(T), true).
         Cast<T>()
         ) callback(t);
    }

    /// <summary>
    /// Walks the given target rather than Foreground. Each result comes from the saved colour, not
    /// the current one, so repeated calls do not compound the tint.
    /// </summary>
    public void SetGlobalColor(Transform target, Color color)
    {
        this.EachSpriteComponent<President.IHasColor>(target, c =>
        {
            c.color = ApplyColor(c.color, c, color);
        });
        this.EachSpriteComponent<tk2dBaseSprite>(target, c =>
        {
            c.color = ApplyColor(c.color, c, color);
        });
        this.EachSpriteComponent<tk2dTextMesh>(target, c =>
        {
            c.color2 = ApplyColor(c.color2, c, color, true);
            c.color = ApplyColor(c.color, c, color);
        });
        this.EachSpriteComponent<TextMesh>(target, c =>
        {
            c.color = ApplyColor(c.color, c, color);
        });
    }

    public void OnForeComplete()
    {
        Status = PanelStatus.Showed;

        OnPanelShowed();

        LockExtensions.Unlock(this);
        BehaviourExtensions.LockerController(this).Unlock(GlobalLock);
    }

    public virtual void OnStartBack(bool temporary)
    {
        if (StartCloseAction != null)
        {
            StartCloseAction(this, temporary);
        }
    }

    public virtual void OnBackComplete(bool temporary)
    {
        // Applying white returns every saved component to its saved colour, since multiplying by
        // white changes nothing. When a ColorManager is assigned, it handles the colour instead.
        if (Foreground)
        {
            if (ColorManager)
            {
                ColorManager.color = Color.white;
            }
            else
            {
                SetGlobalColor(Foreground.transform, Color.white);
            }
        }

        Status = PanelStatus.Hided;

        if (CloseAction != null)
        {
            CloseAction(this, temporary);
        }

        OnPanelHided(temporary);

        LockExtensions.Unlock(this);
        BehaviourExtensions.LockerController(this).Unlock(GlobalLock);

        if (!m_dontDestroy && !temporary)
        {
            // Unity defers Destroy to the end of the frame, so the remaining lines still run.
            Destroy(gameObject);
        }

        // The coroutine runs on PanelManager, so it keeps running after this panel's GameObject is
        // destroyed.
        PanelManager.Instance.StartCoroutine(Animate());
    }

    bool m_dontDestroy;


    /// <summary>
    /// Holds GameUIElement.AnimatingLock for 0.2 seconds after each hide completes.
    /// </summary>
    IEnumerator Animate()
    {
        GameUIElement.AnimatingLock.Lock();

        yield return new WaitForSeconds(0.2f);

        GameUIElement.AnimatingLock.Unlock();
    }
}

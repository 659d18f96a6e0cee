/*
 * Routes the first touch, or the left mouse button, to the Control, ScrollControl and ButtonBase
 * components under this panel. Each Update skips input while the global locker or this panel's
 * locker is held, and merges touch and mouse into one TouchPhase and position. On press it
 * raycasts for the nearest Control. While held it passes movement to the pressed objects, or
 * starts scroll controls if there are none. On release it sends the release, scroll-finish and
 * click callbacks. m_touchStartObjects holds the objects in the current gesture, and static frame
 * stamps let other code ask whether the UI handled or clicked anything this frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using President;
using President.Views;

public class PanelBase : MonoBehaviour, ILockable
{
    /// <summary>
    /// The explicit interface member exposes the public locker field to LockExtensions and other
    /// ILockable users.
    /// </summary>
    Locker ILockable.locker { get { return locker; } }
    public Locker locker = new Locker();

    public Camera GUICamera;

    List<Transform> m_touchStartObjects;
    Vector2 m_pressedPosition;
    int m_pressedFrame;

    /// <summary>
    /// This is a squared pixel distance, so 2500 means 50 pixels. HoldFrame counts frames. A value
    /// of zero or less turns either check off.
    /// </summary>
    public int HoldRangeSqr = 2500;
    public int HoldFrame = 1000;

    /// <summary>
    /// When true, scroll controls are also hit-tested on the press itself, not only on a held frame
    /// with nothing pressed.
    /// </summary>
    public bool ForceImmediateScroll = false;

    private bool m_unlockImmediateScroll = false;

    public PanelBase()
    {
        // GetType returns the most derived type, so each subclass labels its locker with its own
        // name.
        locker.SetLabel(GetType().ToString());
    }

    /// <summary>
    /// These stamps are shared by all panels. They are compared with Time.frameCount, so each flag
    /// expires on its own once the frame ends.
    /// </summary>
    static int s_lastProcessedFrame;
    static int s_lastClickedFrame;
    static private LayerMask RaycastMask
    {
        get
        {
            return (1 << LayerMask.NameToLayer("GameUI"))
                | (1 << LayerMask.NameToLayer("GUI3DOverlay"))
                | (1 << LayerMask.NameToLayer("NewsStudio"))
                ;
        }
    }

    public static Locker GlobalLock { get { return PanelManager.Instance.GlobalLock; } }


    static void Process()
    {
        s_lastProcessedFrame = Time.frameCount;
    }

    public void Click()
    {
        s_lastClickedFrame = Time.frameCount;
    }

    /// <summary>
    /// Clears the shared processed stamp for every panel, but only this panel's gesture list.
    /// </summary>
    public void ProcessClear()
    {
        s_lastProcessedFrame = 0;
        m_touchStartObjects.Clear();
    }

    public static bool isUiProcessed
    {
        get
        {
            return s_lastProcessedFrame == Time.frameCount;
        }
    }

    public static bool isUiClicked
    {
        get
        {
            return s_lastClickedFrame == Time.frameCount;
        }
    }

    static Control m_lastControl;
    public static bool isMobMessageButton
    {
        get
        {
            // m_lastControl is static. It is set at each press, null when nothing was hit, and
            // cleared at release, so this reflects the last panel that handled a press.
            return m_lastControl != null && m_lastControl.tag == "MobMessageButton";
        }
    }

    virtual protected void Start()
    {
        m_touchStartObjects = new List<Transform>();

        // Also gives any tk2dCameraAnchor without a camera the same GUI camera.
        if (GUICamera == null)
        {
            GUICamera = DisplayManager.Instance.UICamera;
        }
        foreach (var anchor in GetComponentsInChildren<tk2dCameraAnchor>(true))
        {
            if (anchor.AnchorCamera == null)
            {
                anchor.AnchorCamera = GUICamera;
            }
        }
    }

    virtual protected void Update()
    {
        if (GlobalLock.isLocked)
        {
            return;
        }
        if (LockExtensions.IsLocked(this))
        {
            return;
        }
        TouchPhase state = TouchPhase.Stationary;
        Vector2 position = Vector2.zero;



        if (Input.touchCount > 0)
        {
            UnityEngine.Touch touch = Input.GetTouch(0);
            state = touch.phase;
            position = Input.GetTouch(0).position;
        }
        // The mouse is checked after touch, so a left-button event replaces the touch state for
        // this frame.
        if (Input.GetMouseButtonDown(0))
        {
            state = TouchPhase.Began;
            position = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            state = TouchPhase.Ended;
            position = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            state = TouchPhase.Moved;
            position = Input.mousePosition;
        }

        // This runs before the state is handled, so a frame with a gesture already in progress,
        // including its release frame, counts as processed.
        if (m_touchStartObjects.Count > 0)
        {
            Process();
        }

        if (state == TouchPhase.Began)
        {
            m_touchStartObjects.Clear();

            m_pressedPosition = position;
            m_pressedFrame = Time.frameCount;
            BeginControl(position);
            if (ForceImmediateScroll)
            {
                BeginScrollControl(position);
            }

            if (m_touchStartObjects.Count > 0)
            {
                Process();
            }
        }
        else if (state == TouchPhase.Ended || state == TouchPhase.Canceled)
        {
            EndControl(position);
            m_touchStartObjects.Clear();
        }
        else if ((state == TouchPhase.Stationary || state == TouchPhase.Moved) && (Input.touchCount > 0 || Input.GetMouseButton(0)))
        {
            // With HoldFrame 1000, a press held for more than 1000 frames releases its Controls.
            if (Time.frameCount - m_pressedFrame > HoldFrame && HoldFrame > 0)
            {
                ReleaseControl(position);
            }

            // With HoldRangeSqr 2500, a move of (30, 40) gives exactly 2500, which is not greater,
            // so the press stays. A move of (30, 41) gives 2581, so the Controls are released.
            var v = (m_pressedPosition - position);
            if (v.sqrMagnitude >
                HoldRangeSqr && HoldRangeSqr > 0)
            {
                ReleaseControl(position);
            }

            // If a release emptied the list, BeginScrollControl runs in the same frame. A drag
            // past the range therefore hands over from a button to a scroll control.
            if (m_touchStartObjects.Count > 0)
            {
                MoveControl(position);
            }
            else
            {
                BeginScrollControl(position);
            }
        }
    }

    /// <summary>
    /// Only hits on this panel's own transform or its descendants that carry a Control count; the
    /// one nearest the camera wins. It is recorded even when disabled, so later callbacks check
    /// IsEnable again.
    /// </summary>
    private void BeginControl(Vector2 position)
    {
        Ray ray = GUICamera.ScreenPointToRay(position);
        var hits = Physics.RaycastAll(ray, float.MaxValue, RaycastMask);

        float nearest = float.MaxValue;
        Control nearestControl = null;
        foreach (var hitInfo in hits)
        {
            if (hitInfo.transform.IsChildOf(transform))
            {
                var controlObject = hitInfo.transform.GetComponent<Control>();
                if (controlObject != null)
                {
                    if (hitInfo.distance < nearest)
                    {
                        nearest = hitInfo.distance;
                        nearestControl = controlObject;
                    }
                }
            }
        }

        if (nearestControl != null)
        {
            m_touchStartObjects.Add(nearestControl.transform);
            if (nearestControl.IsEnable())
            {
                nearestControl.OnPressed(position);
            }
        }


        m_lastControl = nearestControl;
    }

    /// <summary>
    /// Unlike BeginControl, every ScrollControl hit is added, not just the nearest. With nothing
    /// hit, the list stays empty and the raycast repeats on the next held frame.
    /// </summary>
    private void BeginScrollControl(Vector2 position)
    {
        Ray ray = GUICamera.ScreenPointToRay(position);
        var hits = Physics.RaycastAll(ray, float.MaxValue, RaycastMask);
        foreach (var hitInfo in hits)
        {
            if (hitInfo.transform.IsChildOf(transform))
            {
                var controlObject = hitInfo.transform.GetComponent<ScrollControl>();
                if (controlObject != null)
                {
                    m_touchStartObjects.Add(hitInfo.transform);
                    if (controlObject.IsEnable())
                    {
                        controlObject.OnScrollStart(position);
                    }
                }

            }
        }
    }

    /// <summary>
    /// An object may carry a Control, a ScrollControl and a ButtonBase, and each is handled on its
    /// own. ScrollControls receive the press position and the release position.
    /// </summary>
    private void EndControl(Vector2 position)
    {
        foreach (Transform touchStartObject in m_touchStartObjects)
        {
            Control controlObject = touchStartObject.SafeGetComponent<Control>();
            if (controlObject != null)
            {
                if (controlObject.IsEnable())
                {
                    controlObject.OnRelease(position);
                }
            }
            ScrollControl scrollControl = touchStartObject.SafeGetComponent<ScrollControl>();
            if (scrollControl != null)
            {
                if (scrollControl.IsEnable())
                {
                    scrollControl.OnScrollFinish(m_pressedPosition, position);
                }
            }
            ButtonBase button = touchStartObject.SafeGetComponent<ButtonBase>();
            if (button != null)
            {
                if (button.IsEnable())
                {
                    button.OnClick(gameObject);
                    // Without DisablePanelClick, the button also stamps this frame as clicked for
                    // isUiClicked.
                    if (!button.DisablePanelClick)
                    {
                        Click();
                    }
                }
            }
        }

        m_lastControl = null;
    }

    private void MoveControl(Vector2 position)
    {
        foreach (Transform touchStartObject in m_touchStartObjects)
        {
            Control controlObject = touchStartObject.SafeGetComponent<Control>();
            if (controlObject != null)
            {
                // OnMove is called whether or not the Control is enabled, while OnScrolling
                // requires IsEnable.
                controlObject.OnMove(m_pressedPosition, position);
            }
            ScrollControl scrollControl = touchStartObject.SafeGetComponent<ScrollControl>();
            if (scrollControl != null)
            {
                if (scrollControl.IsEnable())
                {
                    scrollControl.OnScrolling(m_pressedPosition, position);
                }
            }
        }
    }

    /// <summary>
    /// Matches are collected first and removed afterwards, because removing from a List while
    /// enumerating it throws InvalidOperationException. Only entries that carry a Control are
    /// removed.
    /// </summary>
    private void ReleaseControl(Vector2 position)
    {
        var releases = new List<Transform>();
        foreach (Control controlObject in m_touchStartObjects.Select(obj => obj.SafeGetComponent<Control>()).Where(control => control != null))
        {
            if (controlObject.IsEnable())
            {
                controlObject.OnRelease(position);
            }
            releases.Add(controlObject.transform);
        }
        foreach (var restoreObject in releases)
        {
            m_touchStartObjects.Remove(restoreObject);
        }
    }
}

/*
 * Drives the single orthographic camera over the city grid: panning, zooming, shaking and
 * screenshots. Move and Zoom apply input deltas and also feed m_speed and m_zoomSpeed, which
 * Update replays as decaying inertia when enableReverb is set and which GetRate reports to the
 * framerate controller. Every position or zoom change passes through ClampValues. It first limits
 * the orthographic size, then keeps the view inside m_region, then inside the four-sided outline
 * built by SetArea. Tweened moves and zooms call the immediate overloads on each step, so clamping
 * applies throughout. Awake disables the camera until Acquire is called.
 */
namespace President.Grid
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using President.GeometryUtils;
    using President.Models;
    using President.Tweening;
    using President.Models.Defs;

    public class GridCamera : SingletonBehaviour<GridCamera>, IFramerateRequester
    {
        private Transform m_myTransform;

        public GridCameraBlurController blur;


        [SerializeField]
        protected float m_pinchMax;

        [SerializeField]
        protected float m_pinchMin;

        [SerializeField]
        protected ScreenEffectController screenEffectController;

        /// <summary>
        /// Handlers added through OnRender, kept in subscription order so OnPreRender calls them in
        /// that order; removing one takes out its first matching entry.
        /// </summary>
        private LinkedList<Action> m_onRenderHandlers = new LinkedList<Action>();
        [SerializeField]
        private AnimationCurve m_shakeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        /// <summary>
        /// Both shake timers start equal, so Update plays no curve shake until Shake resets
        /// m_shakeCurrentTime to zero.
        /// </summary>
        private float m_shakeDuration = 0.5f;
        private float m_shakeCurrentTime = 0.5f;
        [SerializeField]
        protected float m_topMargine = 175f;
        [SerializeField]
        protected float m_sideMargine = 300f;
        [SerializeField]
        protected float m_bottomMargine = 150f;

        /// <summary>
        /// Replaced in Awake by the orthographic size the camera has in the scene.
        /// </summary>
        private float m_defaultOrthoSize = 200f;

        /// <summary>
        /// Rest position that the shake offsets are added to and that is restored when the curve
        /// shake ends; ShakeRandom also records it.
        /// </summary>
        private Vector3 m_shakeStartPosition;

        /// <summary>
        /// World-space bounds that ClampValues keeps the view inside; SetArea replaces this
        /// default.
        /// </summary>
        private Rect m_region = new Rect(-1700, -900, 0xd48, 1800f);
        /// <summary>
        /// Four segments set by SetArea that bound the camera position; while null, ClampValues
        /// skips that check.
        /// </summary>
        private LineSegment2[] m_lines;

        /// <summary>
        /// Offsets added to the upper and lower zoom limits while a pinch zoom is in progress,
        /// letting the size overshoot; with these defaults the range becomes min - 35 to max + 200.
        /// </summary>
        public float pinchMaxZooming = 200f;

        public float pinchMinZooming = -35f;

        /// <summary>
        /// Context of the last looping zoom, kept so StopZoomLoop can stop it.
        /// </summary>
        TweeningContext<float> m_playingZoomLoop;

        /// <summary>
        /// Pan velocity in world units per frame; Move blends it toward each delta and Update
        /// decays it.
        /// </summary>
        Vector2 m_speed;

        float m_zoomSpeed;

        /// <summary>
        /// Current zoom, which equals the orthographic size because ConvertZoomValue returns its
        /// input unchanged.
        /// </summary>
        float m_zoomValue;

        public event Action OnRender
        {
            add
            {
                m_onRenderHandlers.AddLast(value);
            }
            remove
            {
                m_onRenderHandlers.Remove(value);
            }
        }

        /// <summary>
        /// Asks for the active framerate while either the pan or the zoom velocity is above 0.001,
        /// and for sleep otherwise.
        /// </summary>
        FramerateController.State IFramerateRequester.GetRate()
        {
            if ((m_speed.magnitude > 0.001f) || (Mathf.Abs(m_zoomSpeed) > 0.001f))
            {
                return FramerateController.State.ACTIVE;
            }
            return FramerateController.State.SLEEP;
        }

        /// <summary>
        /// Upper zoom limit; a nonzero pinchMaxExtra can only lower it, e.g. m_pinchMax 400 with
        /// pinchMaxExtra 300 gives 300, while pinchMaxExtra 500 leaves 400.
        /// </summary>
        public float pinchMax
        {
            get
            {
                return !pinchMaxExtra.Equals(0f) ? Mathf.Min(m_pinchMax, pinchMaxExtra) : m_pinchMax;
            }
        }

        public float PinchMin
        {
            get
            {
                return m_pinchMin;
            }
        }

        public ScreenEffectController ScreenEffect
        {
            get
            {
                return screenEffectController;
            }
            set
            {
                this.screenEffectController = value;
            }
        }

        protected float bottomMargine
        {
            get { return this.m_bottomMargine; }
        }
        /// <summary>
        /// Adjusts the area only for the player's own single-play city or a friend view when the
        /// user's areaId is 1; in every other case it is returned unchanged.
        /// </summary>
        protected RectArea AddMargine(RectArea area)
        {
            if (Session.current.isMyCityAndSinglePlay || Session.current.isFriendView)
            {
                if (Session.current.user.areaId == 1)
                {
                    // x moves by -10 and width by +10, each clamped to 0..50, while y and height
                    // are kept; e.g. x 30 and width 45 give x 20 and width 50, and x 5 gives 0.
                    int px = Mathf.Clamp(area.x - 10, 0, 50);
                    int py = Mathf.Clamp(area.width + 10, 0, 50);
                    return new RectArea(px, area.y, py, area.height);
                }
            }
            return area;
        }

        public float pinchMaxExtra {get; set; }
        public float DefaultOrthoSize
        {
            get
            {
                return this.m_defaultOrthoSize;
            }
        }

        public float zoomValue
        {
            get
            {
                return m_zoomValue;
            }
            set
            {
                m_zoomValue = value;

                // Writes straight to the camera without clamping; callers run ClampValues
                // afterwards.
                camera.orthographicSize = ConvertZoomValue(m_zoomValue);
            }
        }


        /// <summary>
        /// Turns rendering on; Awake leaves the camera disabled until this is called.
        /// </summary>
        public void Acquire()
        {
            camera.enabled = true;
        }

      

        /// <summary>
        /// Caches the transform used by shake and tween code and takes the scene's orthographic
        /// size as the default.
        /// </summary>
        protected  void Awake()
        {
            m_myTransform = transform;
            blur = this.GetComponent<GridCameraBlurController> ();
            m_defaultOrthoSize = camera.orthographicSize;
            camera.enabled = false;
            // Registers only if a FramerateController instance already exists when this Awake
            // runs.
            if (SingletonBehaviour<FramerateController>.Instance != null)
            {
                SingletonBehaviour<FramerateController>.Instance.Register(this);
            }
        }

        /// <summary>
        /// Builds the pan limits from a grid rectangle. The corners are converted to world space;
        /// m_region becomes their span widened by the side, top and bottom margins, and m_lines
        /// becomes a four-sided outline around them.
        /// </summary>
        public void SetArea(RectArea area)
        {
            area = AddMargine(area);

            var upperLeft = GridFacade.GridToWorld(new Vector3(area.maxX + 0.5f, area.y));
            var lowerLeft = GridFacade.GridToWorld(new Vector3(area.x, area.y));
            var lowerRight = GridFacade.GridToWorld(new Vector3(area.maxX + 1, area.maxY));
            var upperRight = GridFacade.GridToWorld(new Vector3(area.x + 0.5f, area.maxY));

            // x spans lowerLeft.x to lowerRight.x plus m_sideMargine on both sides; y starts
            // bottomMargine below upperRight.y and reaches m_topMargine above upperLeft.y.
            m_region = new Rect(lowerLeft.x - this.m_sideMargine, upperRight.y - (this.bottomMargine), (lowerRight.x - lowerLeft.x) + (this.m_sideMargine * 2f), ((upperLeft.y - upperRight.y) + (this.m_topMargine + (this.bottomMargine))));
            // Outline vertices: the top point is at x 0, 175 above upperLeft; the side points are
            // 100 outside the left and right corners at height 100; the bottom point is 100 right
            // of upperRight.
            var center = new Vector2(0f, upperLeft.y + 175f);
            var left = new Vector2(lowerLeft.x - 100f, 100f);
            var right = new Vector2(lowerRight.x + 100f, 100f);
            var bottom = new Vector2(upperRight.x + 100f, upperRight.y);
            // Segments run center, left, bottom, right and back to center, and ClampValues tests
            // them in that order.
            this.m_lines = new LineSegment2[] { new LineSegment2(center, left), new LineSegment2(left, bottom), new LineSegment2(bottom, right), new LineSegment2(right, center) };
        }

        public Boolean enableReverb { get; set; }

        /// <summary>
        /// Uses the render texture size while the camera draws into one, as during screenshots, and
        /// the screen size otherwise.
        /// </summary>
        public Vector2 GetScreenSize()
        {
            if (camera != null && camera.targetTexture != null)
            {
                return new Vector2(camera.targetTexture.width, camera.targetTexture.height);
            }
            else
            {
                return new Vector2(Screen.width, Screen.height);
            }
        }

        /// <summary>
        /// Grid cell under the point halfway across and three eighths up the screen, e.g. y 405 on
        /// a 1080-pixel-high screen, rather than the exact screen center.
        /// </summary>
        public Vector2 centerPos
        {
            get { return (Vector2)GridFacade.WorldToGrid(ScreenToWorld(new Vector2(Screen.width / 2f, Screen.height * 3 / 8f))); }
        }

        public float size
        {
            get { return camera.orthographicSize; }
        }
        
        public void SetMask(LayerMask mask)
        {
            camera.cullingMask = mask.value;
        }

        /// <summary>
        /// Starts the curve shake that Update plays for the given number of seconds; the rest
        /// position is captured on the shake's first Update frame.
        /// </summary>
        public void Shake(float time){
            this.m_shakeCurrentTime = 0f;
            this.m_shakeDuration = time;
        }

        /// <summary>
        /// Records the rest position, then lets iTween shake the object by power on x and y; iTween
        /// sends ShakeRandomAfter to the object when it finishes.
        /// </summary>
        public void ShakeRandom(float time, float power)
        {
            m_shakeStartPosition = m_myTransform.localPosition;
            iTween.ShakePosition(gameObject, iTween.Hash(
                "x", power,
                "y", power,
                "time", time,
                "oncomplete", "ShakeRandomAfter"));
        }

        /// <summary>
        /// Pans by a world delta and blends the pan velocity halfway toward it before clamping,
        /// e.g. speed (0,0) with delta (10,0) gives (5,0).
        /// </summary>
        public void Move(Vector2 pos)
        {
            base.transform.localPosition += new Vector3(pos.x, pos.y, 0f);
            m_speed = Vector2.Lerp(m_speed, pos, 0.5f);
            ClampValues();
        }

        /// <summary>
        /// Scales the direction by orthographic size / 100 so a pan covers the same share of the
        /// screen at any zoom: at size 200, (1,0) moves 2 units.
        /// </summary>
        public void MoveDirection(Vector2 direction)
        {
            Move(direction * camera.orthographicSize / 100);
        }

        /// <summary>
        /// Tweens from the current world position; each step calls MoveTo(Vector2) with the Lerp
        /// between start and target, so every step is clamped and a limit can stop the camera short
        /// of pos.
        /// </summary>
        public void MoveTo(Vector2 pos, float duration, TweeningContext.Method method)
        {
            Vector2 startPos = m_myTransform.position;
            TweenExtensions.Tween01 (this, duration, x => MoveTo (Vector2.Lerp (startPos, pos, x)), method);
        }

        public void MoveTo(Vector2 pos, float duration, TweeningContext.Method method, Action<TweeningContext<float>> oncomplete)
        {
            Vector2 startPos = m_myTransform.position;
            TweenExtensions.Tween01 (this, duration, x => MoveTo (Vector2.Lerp (startPos, pos, x)), method, oncomplete);
        }

        /// <summary>
        /// Keeps the current z and then clamps, so the final position can differ from pos.
        /// </summary>
        public void MoveTo(Vector2 pos)
        {
            m_myTransform.localPosition = new Vector3(pos.x, pos.y, base.transform.position.z);
            ClampValues();
        }

        public void StopZoomLoop()
        {
            m_playingZoomLoop.Stop();
        }

        public void MoveToGrid(Vector2 pos, float duration, TweeningContext.Method method)
        {
            MoveTo((Vector2)GridFacade.GridToWorld(pos), duration, method);
        }

        public void MoveToGrid(Vector2 pos)
        {
            MoveTo((Vector2)GridFacade.GridToWorld(pos));
        }

        public void MoveTo(Building building, float duration, TweeningContext.Method method)
        {
            MoveTo((Vector2)GridFacade.GridToWorld(building.model.pos), duration, method);
        }

        public void MoveTo(Building building)
        {
            MoveTo((Vector2)GridFacade.GridToWorld(building.model.pos));
        }
        
        /// <summary>
        /// When the tween completes, the building is passed to GridInput's SelectSafeBuilding.
        /// </summary>
        public void MoveAndSelectBuilding(Building building, float duration, TweeningContext.Method method)
        {
            MoveTo((Vector2)GridFacade.GridToWorld(building.model.pos), duration, method, x => GridInput.Instance.SelectSafeBuilding(building));
        }

        /// <summary>
        /// Pans by the smallest shift that brings viewarea's edges into the visible world
        /// rectangle, then tweens the view center by that shift.
        /// </summary>
        public void MoveTo(Rect viewarea, float duration, TweeningContext.Method method)
        {
            Vector3 lowerLeft = ScreenToWorld(Vector2.zero);
            Vector3 upperRight = ScreenToWorld(new Vector2((float) Screen.width, (float) Screen.height));
            float top = upperRight.y;
            float right = upperRight.x;
            float left = lowerLeft.x;
            float bottom = lowerLeft.y;
            Vector2 shift = Vector2.zero;
            // Only one vertical side is corrected, bottom first: with the view's bottom at 0 and
            // viewarea.yMin at -50, shift.y becomes -50 and the top is not checked; x works the
            // same way with left first.
            if (bottom > viewarea.yMin)
            {
                shift.y = viewarea.yMin - bottom;
            }
            else if (top < viewarea.yMax)
            {
                shift.y = viewarea.yMax - top;
            }
            if (left > viewarea.xMin)
            {
                shift.x = viewarea.xMin - left;
            }
            else if (right < viewarea.xMax)
            {
                shift.x = viewarea.xMax - right;
            }
	        // The shift is added to the current view center, so a viewarea already inside the view
	        // causes no movement.
	        Vector3 center = ScreenToWorld(new Vector2(Screen.width / 2f, Screen.height / 2f)) + shift;
	        MoveTo((Vector2) center, duration, method);
        }

        private float ConvertZoomValue(float value)
        {
            return value;
        }

        /// <summary>
        /// Adds a zoom delta, blends zoom velocity halfway toward it as Move does for panning, then
        /// clamps.
        /// </summary>
        public void Zoom(float value)
        {
            zoomValue += value;
            m_zoomSpeed = Mathf.Lerp(m_zoomSpeed, value, 0.5f);
            ClampValues();
        }

        public void ZoomTo(float value)
        {
            zoomValue = value;
            ClampValues();
        }

        public void ZoomTo(float value, float duration)
        {
            float start = zoomValue;
            TweenExtensions.Tween01(this, duration, x => ZoomTo(Mathf.Lerp(start, value, x)), Methods.easeOutSine);
        }

        public void ZoomTo(float value, float duration, TweeningContext.Method method)
        {
            float start = zoomValue;
            TweenExtensions.Tween01(this, duration, x => ZoomTo(Mathf.Lerp(start, value, x)), method);
        }

        /// <summary>
        /// Looping variant; its context replaces any earlier one in m_playingZoomLoop.
        /// </summary>
        public void ZoomTo(float value, float duration, TweeningContext.Method method, LoopMode loop)
        {
            float start = zoomValue;
            m_playingZoomLoop = TweenExtensions.Tween01(this, duration, x=>ZoomTo(Mathf.Lerp(start, value, x)), method, loop);
        }
       
        /// <summary>
        /// Converts pixels to viewport fractions using Screen dimensions rather than GetScreenSize,
        /// so it refers to the screen and not to a target texture.
        /// </summary>
        public Vector2 ScreenToWorld(Vector2 screen)
        {
            return (Vector2)camera.ViewportToWorldPoint((Vector2)(new Vector2(screen.x / Screen.width, screen.y / Screen.height)));
        }

        public Vector2 WorldToScreen(Vector3 world)
        {
            Vector3 a = base.camera.WorldToViewportPoint(world);
            return new Vector2((a.x * Screen.width), (a.y * Screen.height));
        }

        /// <summary>
        /// Zoom is clamped first because the viewport corners read below depend on the orthographic
        /// size.
        /// </summary>
        private void ClampValues()
        {


            // The normal limits are m_pinchMin..pinchMax; during a pinch or a zoom coroutine they
            // widen by pinchMinZooming and pinchMaxZooming.
            zoomValue = ((GridInput.Instance.state != GridInput.Status.ZOOMING) && (!GridInput.Instance.isZoomCoroutine)) ? Mathf.Clamp(zoomValue, m_pinchMin, pinchMax) : Mathf.Clamp(zoomValue, m_pinchMin + pinchMinZooming, pinchMax + pinchMaxZooming);

            Vector3 localPosition = ((Component)this.camera).transform.localPosition;
            Vector3 b = camera.ViewportToWorldPoint(Vector2.zero);

            // Lower-left correction: with m_region.xMin -1700 and the view's left edge at -1750,
            // the camera moves +50; a view already inside adds 0.
            localPosition.x += Mathf.Max(0f, m_region.xMin - b.x);
            localPosition.y += Mathf.Max(0f, m_region.yMin - b.y);

            // The upper-right corner pushes back only where that edge passes xMax or yMax.
            b = camera.ViewportToWorldPoint(Vector2.one);
            localPosition.x += Mathf.Min(0f, m_region.xMax - b.x);
            localPosition.y += Mathf.Min(0f, m_region.yMax - b.y);

            ((Component)camera).transform.localPosition = localPosition;

            // Each outline segment is then tested in turn; a position on its right side is
            // replaced by Nearest on that segment, and later segments test the corrected point.
            if (m_lines != null)
            {
                if (m_lines[0].IsRight(localPosition))
                {
                    localPosition = m_lines[0].Nearest(localPosition);
                }
                if (m_lines[1].IsRight(localPosition))
                {
                    localPosition = m_lines[1].Nearest(localPosition);
                }
                if (m_lines[2].IsRight(localPosition))
                {
                    localPosition = m_lines[2].Nearest(localPosition);
                }
                if (m_lines[3].IsRight(localPosition))
                {
                    localPosition = m_lines[3].Nearest(localPosition);
                }
                // Restores the camera's z after the segment corrections.
                localPosition.z = (camera.transform.localPosition).z;
            }
            ((Component) camera).transform.localPosition = localPosition;
        }

        /// <summary>
        /// Zoom as a fraction of the normal range: min 100, max 400 and zoom 250 give 0.5; the
        /// overshoot allowed during a pinch gives values below 0 or above 1.
        /// </summary>
        public float GetPinchZoomRate()
        {
            return (zoomValue - m_pinchMin) / (pinchMax - m_pinchMin);
        }

        protected void Update()
        {
            // Velocity is applied only with enableReverb, but the decay below runs either way, so
            // turning it on later does not replay old speed.
            if (enableReverb)
            {
                ((Component)this.camera).transform.localPosition += new Vector3(m_speed.x, m_speed.y, 0f);
                zoomValue += m_zoomSpeed;
                ClampValues();
            }
            // Each frame keeps 76%: 10 becomes 7.6, then 5.776, and after enough frames it falls
            // under GetRate's 0.001 threshold.
            m_speed *= 0.76f;
            m_zoomSpeed *= 0.76f;

            if (m_shakeDuration > m_shakeCurrentTime)
            {
                // The shake's first frame records the rest position, so a shake started mid-pan
                // uses where the camera is at that moment.
                if (m_shakeCurrentTime.Equals(0f))
                {
                    m_shakeStartPosition = m_myTransform.localPosition;
                }
                var nextPosition = m_shakeCurve.Evaluate(m_shakeCurrentTime / m_shakeDuration);
                m_myTransform.localPosition = m_shakeStartPosition + Vector3.up * nextPosition;
                m_shakeCurrentTime += Time.deltaTime;
                // Snaps back to the rest position when time runs out, removing the last curve
                // offset.
                if (m_shakeCurrentTime >= m_shakeDuration)
                {
                    m_myTransform.localPosition = this.m_shakeStartPosition;
                }
            }
        }

        /// <summary>
        /// Runs the OnRender handlers just before this camera renders.
        /// </summary>
        protected void OnPreRender()
        {
            for(var tmp = m_onRenderHandlers.First; tmp != null; tmp = tmp.Next) {
                tmp.Value();
            }
        }

        /// <summary>
        /// Returns PNG bytes of one frame rendered off-screen; the temporary textures are destroyed
        /// before returning.
        /// </summary>
        [Obsolete]
        public byte[] TakeScreenShot()
        {
            var w = Screen.width;
            var h = Screen.height;
            RenderTexture rt = new RenderTexture(w, h, 24);
            camera.targetTexture = rt;
            Texture2D texture = new Texture2D(w, h, TextureFormat.RGB24, false);
            camera.Render();
            // ReadPixels copies from the active render texture, so it is set after rendering and
            // before reading.
            RenderTexture.active = rt;

            texture.ReadPixels(new Rect(0, 0, w, h), 0, 0);
            camera.targetTexture = null;
            RenderTexture.active = null;

            Destroy(rt);
            var bytes = texture.EncodeToPNG();
            Destroy(texture);
            return bytes;
        }

        /// <summary>
        /// Renders one frame into a temporary screen-sized render texture and copies it into a new
        /// Texture2D, which the caller owns and must destroy.
        /// </summary>
        public Texture2D TakeScreensShotTexture2D()
        {
            var w = Screen.width;
            var h = Screen.height;
            RenderTexture rt = new RenderTexture(w, h, 24);
            camera.targetTexture = rt;
            Texture2D texture = new Texture2D(w, h, TextureFormat.RGB24, false);
            camera.Render();
            RenderTexture.active = rt;

            texture.ReadPixels(new Rect(0, 0, w, h), 0, 0);
            // Apply uploads the pixels that were read so the texture can be drawn.
            texture.Apply();
            camera.targetTexture = null;
            RenderTexture.active = null;

            Destroy(rt);
            return texture;
        }
    }
}

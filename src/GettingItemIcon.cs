/*
 * Flies an item icon from a grid or UI position to a goal marker, then pulses the marker.
 * SetupGrid and SetupUI turn the start point into UI camera space and hand it to SetupImpl, which
 * reads GoalMarker, so SetMarker has to come first. Rare icons with a valid marker travel by
 * iTween along a curved path to a focus point, grow a halo, then through OnCompleteFocus and
 * MoveToEnd fly on to the marker. Other icons either fall under simulated gravity and bounce twice
 * before MoveToStrage, or call MoveToStrage straight away with a one-second delay. OnCompleteMove
 * hides the icon, pulses the marker's parent and then destroys the icon.
 */
using UnityEngine;
using System;
using System.Linq;

public class GettingItemIcon : MonoBehaviour {
	public GameObject Sprite { get { return sprite; } }
	public GameObject Halo { get { return halo; } }
	public GameObject Kirakira { get { return kirakira; } }
	[SerializeField]
	protected President.TransformMarkerRetriever GoalMarker;
	[SerializeField]
	protected GameObject sprite;
	[SerializeField]
	protected string SoundName;
	[SerializeField]
	protected tk2dTextMesh num;
	[SerializeField]
	protected GameObject halo;
	[SerializeField]
	protected GameObject kirakira;
	[SerializeField]
	protected GameObject getAnimation;
	[SerializeField]
	protected ParticleSystem star;

	protected Transform m_goalMaker;
	private float m_rotZ;
	private float m_omegaZ;
	private Vector3 m_startPos = Vector3.zero;
	private Vector3 m_velocity = Vector3.up;
	private Vector3 m_endPos = Vector3.zero;
	private bool m_isSetup;
	private bool m_isRare;
	private bool m_isSRare;
	private bool m_isGet;
	private int m_boundCount;
	public void SetMarker(President.TransformMarkerRetriever marker) {
		GoalMarker = marker;
	}
	
	public void SetupGrid(President.Grid.GridCamera gridCamera, Vector3 pos, int count, bool isRare, bool isGet, bool isSRare) {
		// The local z of -150 is set first so screenPos can copy this depth below.
		transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
		Vector2 p = gridCamera.WorldToScreen(pos);
		Vector3 screenPos = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(p);
		screenPos.z = transform.position.z;
		// Grid setup always uses the falling and bouncing motion for non-rare icons.
		SetupImpl(screenPos, count, isRare, false, isGet, isSRare);
	}
	public void SetupUI(Camera startCamera, Vector3 pos, int count, bool isRare, bool isSRare, bool activateBoundAnim = false) {
		transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
		// With no start camera, pos is read as a point of the UI camera itself.
		Vector3 p = startCamera == null ? President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.WorldToScreenPoint(pos) : startCamera.WorldToScreenPoint(pos);
		Vector3 screenPos = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(p);
		screenPos.z = transform.position.z;
		// activateBoundAnim true makes isUI false, so a non-rare UI icon bounces like a grid icon;
		// isGet is always false here.
		SetupImpl(screenPos, count, isRare, !activateBoundAnim, false, isSRare);
	}

	private Vector3 GetFocusPos() {
		// Focus point sits at the horizontal center, 65 percent up the UI camera's view.
		Vector3 p = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.65f, 0.0f));
		p.z = transform.position.z;
		return p;
	}

	private void SetupImpl(Vector3 screenPos, int count, bool isRare, bool isUI, bool isGet, bool isSRare) {
		m_isRare = isRare;
		m_isSRare = isSRare;
		m_isGet = isGet;
		m_startPos = screenPos;
		transform.position = screenPos;
		sprite.SetActive(true);
		kirakira.SetActive(true);
		// The count label shows only for counts above 1.
		if(count > 1) {
			num.gameObject.SetActive(true);
			num.text = count.ToString();
		} else {
			num.gameObject.SetActive(false);
		}
		// With an invalid marker, m_endPos stays at zero and m_goalMaker stays null, which also
		// makes Update use the physics branch.
		if(GoalMarker.isValid) {
			m_endPos = GoalMarker.transform.position;
			m_endPos.z = transform.position.z;
			m_goalMaker = GoalMarker.transform;
		}
		if(isRare && GoalMarker.isValid) {
			halo.SetActive(true);
			halo.transform.localScale = Vector3.zero;
			Singleton<SoundManager>.Instance.PlaySE(SoundName, -1.0f, 0.0f, false);
			Vector3 focusPos = GetFocusPos();
			// Control points lean sideways before rising: from (0,0) to a focus at (100,200), mp1
			// is (50,20) and mp2 is (90,100).
			Vector3 mp1 = new Vector3(Mathf.Lerp(screenPos.x, focusPos.x, 0.5f), Mathf.Lerp(screenPos.y, focusPos.y, 0.1f), transform.position.z);
			Vector3 mp2 = new Vector3(Mathf.Lerp(screenPos.x, focusPos.x, 0.9f), Mathf.Lerp(screenPos.y, focusPos.y, 0.5f), transform.position.z);
			Vector3[] path = new Vector3[]{screenPos, mp1, mp2, focusPos};
			iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 1.25f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "OnCompleteFocus"));
			// Starts at zero scale and pops up to full size with overshoot while the path runs.
			transform.localScale = Vector3.zero;
			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		} else {
			halo.SetActive(false);
			if(!isUI) {
				// Launch velocity points up, tilted by up to 10 degrees either way, with a speed
				// of 400 to 600 units per second.
				m_velocity = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-10.0f, 10.0f)) * m_velocity * UnityEngine.Random.Range(400.0f, 600.0f);
				// Spins at -360 degrees per second until the first bounce.
				m_omegaZ = -360.0f;
			} else {
				MoveToStrage(1.0f);
			}
		}
		m_isSetup = true;
	}

	protected void Update() {
		if(!m_isSetup) {
			return;
		}
		// Rare icons with a valid marker are moved only by iTween.
		if(m_isRare && m_goalMaker != null) {
		} else {
			// After the second bounce the icon is left to the iTween started by MoveToStrage.
			if(m_boundCount == 2) {
				return;
			}
			// Gravity here is 980 units per second squared.
			m_velocity += new Vector3(0.0f, -9.8f, 0.0f) * 100.0f * Time.deltaTime;
			transform.position += m_velocity * Time.deltaTime;
			m_rotZ += m_omegaZ * Time.deltaTime;
			Sprite.transform.rotation = Quaternion.Euler(0.0f, 0.0f, m_rotZ);
			Vector3 v = transform.position;
			// The start height acts as the floor: the icon is put back onto it and rebounds at 0.8
			// of its speed. The first bounce stops the spin, and the second starts the flight to
			// the marker with no delay.
			if(v.y < m_startPos.y) {
				transform.position = new Vector3(transform.position.x, m_startPos.y, transform.position.z);
				m_velocity.y *= -0.8f;
				if(m_boundCount == 0) {
					m_omegaZ = 0.0f;
					m_rotZ = 0.0f;
					Sprite.transform.rotation = Quaternion.identity;
				} else if(m_boundCount == 1) {
					MoveToStrage(0.0f);
				}
				m_boundCount += 1;
			}
		}
	}

	private void MoveToStrage(float delay) {
		// Move and shrink to half size use the same time, delay and easing, so they end together
		// and OnCompleteMove fires once.
		iTween.MoveTo(gameObject, iTween.Hash("position", m_endPos, "time", 0.5f, "delay", delay, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "OnCompleteMove"));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 0.5f, "time", 0.5f, "delay", delay, "easetype", iTween.EaseType.easeInCubic));
	}

	protected void OnCompleteMove() {
		Singleton<SoundManager>.Instance.PlaySE(SoundName, -1.0f, 0.0f, false);
		sprite.SetActive(false);
		num.gameObject.SetActive(false);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuint, "onupdate", "OnUpdateStrageScale", "oncomplete", "OnCompleteStrageScale"));
	}

	protected void OnUpdateStrageScale(float value) {
		if(m_goalMaker != null) {
			// Marker parent scale is 1 - 0.4 sin(2πv): 0.6 at v 0.25, 1.4 at v 0.75, and back to 1
			// at v 1.
			m_goalMaker.parent.transform.localScale = Vector3.one * (1.0f - 0.4f * Mathf.Sin(2.0f * Mathf.PI * value));
		}
	}

	protected void OnCompleteStrageScale() {
		if(m_goalMaker != null) {
			// Restores the exact scale in case the last tween update stopped short of 1.
			m_goalMaker.parent.transform.localScale = Vector3.one;
		}
		Destroy(gameObject);
	}

	protected void OnDestroyWithoutGoalMaker() {
		Destroy(gameObject);
	}

	protected void OnCompleteFocus() {
		// Runs when the rare icon reaches the focus point; the halo grows to double size.
		Singleton<SoundManager>.Instance.PlaySE("056_e_build_ex", -1.0f, 0.0f, false);
		iTween.ScaleTo(halo, iTween.Hash("scale", new Vector3(2.0f, 2.0f, 1.0f), "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
		if(m_isSRare) {
			if(star != null) {
				star.gameObject.SetActive(true);
			}
			// Super-rare icons swell to 1.5 with elastic easing over 1.5 s, then shrink back to 1
			// in 0.2 s, and only then call MoveToEnd.
			iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 1.5f, "onupdate", "OnUpdateScale", "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic));
			iTween.ValueTo(gameObject, iTween.Hash("delay", 1.5f, "from", 1.5f, "to", 1.0f, "time", 0.2f, "easetype", iTween.EaseType.linear, "onupdate", "OnUpdateScale", "oncomplete", "MoveToEnd"));
		}
		else {
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "OnUpdateFocusScale"));
			// Other rare icons pulse slightly while MoveToEnd starts now; its 0.5 s delay lets the
			// pulse mostly play first.
			MoveToEnd();
		}
	}

	protected void MoveToEnd() {
		if(m_isGet) {
			getAnimation.SetActive(true);
		}
		// Reads the marker position again so the path ends where the marker is now; GoalMarker
		// must still be valid here.
		m_endPos = GoalMarker.transform.position;
		m_endPos.z = transform.position.z;
		Vector3 focusPos = GetFocusPos();
		Vector3 mp1 = new Vector3(Mathf.Lerp(focusPos.x, m_endPos.x, 0.5f), Mathf.Lerp(focusPos.y, m_endPos.y, 0.1f), transform.position.z);
		Vector3 mp2 = new Vector3(Mathf.Lerp(focusPos.x, m_endPos.x, 0.9f), Mathf.Lerp(focusPos.y, m_endPos.y, 0.5f), transform.position.z);
		Vector3[] path = new Vector3[]{focusPos, mp1, mp2, m_endPos};
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 2.0f, "delay", 0.5f, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "OnCompleteMove"));
		// Move, scale and halo shrink share a 2 s time and 0.5 s delay, so all three finish
		// together.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 2.0f, "delay", 0.5f, "easetype", iTween.EaseType.easeInCubic, "onupdate", "OnUpdateRareScale"));
		iTween.ScaleTo(halo, iTween.Hash("scale", Vector3.zero, "time", 2.0f, "delay", 0.5f, "easetype", iTween.EaseType.easeInCubic));
	}

	protected void OnUpdateScale(float value) {
		transform.localScale = Vector3.one * value;
	}

	protected void OnUpdateFocusScale(float value) {
		// Peaks at 1.1 when value is 0.5 and returns to 1 at value 1.
		transform.localScale = Vector3.one * (1.0f + Mathf.Sin(value * 180.0f * Mathf.Deg2Rad) * 0.1f);
	}

	protected void OnUpdateRareScale(float value) {
		// Scale goes from 1 up to 1.2 halfway and down to 0.5 on arrival, the same end size as
		// MoveToStrage.
		AnimationCurve curve = new AnimationCurve();
		curve.AddKey(0.0f, 1.0f);
		curve.AddKey(0.5f, 1.2f);
		curve.AddKey(1.0f, 0.5f);
		transform.localScale = Vector3.one * curve.Evaluate(value);
	}
}

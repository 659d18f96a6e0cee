/*
 * Slides a trash box in from an offscreen anchor offset while garbage is flying toward it or a
 * catch animation is playing, and slides it back out when both are done. RequestThrowGarbage
 * launches a ThrowGarbage at the box's starting position. On arrival it emits particles, plays a
 * sound, destroys the garbage and runs a squash animation through iTween messages. Update stops
 * all six named tweens before starting a new show or hide set. It also tilts the box toward the
 * first listed garbage once that garbage is past half its flight.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrashBox : MonoBehaviour {
	[SerializeField]
	private	tk2dSprite sprite;
	[SerializeField]
	private	tk2dSprite lid;
	[SerializeField]
	private ParticleSystem effect;
	
	private	tk2dCameraAnchor anchor;
	private	float anchorX;

	private bool isAction;
	private	bool isDispOn;
	/// <summary>
	/// Garbage in flight; a nonzero count keeps the box shown.
	/// </summary>
	private List<ThrowGarbage> garbages = new List<ThrowGarbage>();
	private Vector3	basePositon = Vector3.zero;
	private	float invisibleAnchorX = 300;
	private	Vector3 lidBasePositon = Vector3.zero;
	bool IsDisp { get { return garbages.Count > 0 || isAction; } }

	void Awake() {
		basePositon = transform.position;
		anchor = GetComponent<tk2dCameraAnchor>();
		// The anchor offset set in the scene is the hidden position, and the shown position is 100
		// pixels less.
		invisibleAnchorX = anchor.AnchorOffsetPixels.x;
		anchorX = invisibleAnchorX - 100;
		anchor.AnchorOffsetPixels = new Vector2(invisibleAnchorX, anchor.AnchorOffsetPixels.y);
		lid.transform.localScale = Vector3.zero;
		lidBasePositon = lid.transform.localPosition;
	}

	public void RequestThrowGarbage(ThrowGarbage obj) {
		garbages.Add(obj);
		// The target is the box position recorded in Awake, not its current position.
		obj.Setup(basePositon, () => {
			effect.Emit(30);
			garbages.Remove(obj);
			Destroy(obj.gameObject);

			isAction = true;
			Singleton<SoundManager>.Instance.PlaySE("025_e_depot_item");
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "onupdate", "OnUpdateCatch", "oncomplete", "OnCompleteCatch"));
		});
	}
	
	void OnUpdateCatch(float value) {
		// Value 0 gives scale (1.2, 0.8), and 1 returns it to (1, 1).
		transform.localScale = new Vector3(1+(1f-value)*0.2f, 1-(1f-value)*0.2f, 1);
	}

	void OnCompleteCatch() {
		isAction = false;
	}

	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {

		if (IsDisp) {
			// isDispOn holds the last state, so tweens start only on a change, not every frame.
			if (!isDispOn) {
				isDispOn = true;
				iTween.StopByName(this.gameObject , "AppearMove");
				iTween.StopByName(lid.gameObject , "AppearScale");
				iTween.StopByName(lid.gameObject , "AppearLidMove");
				iTween.StopByName(this.gameObject , "RemoveMove");
				iTween.StopByName(lid.gameObject , "RemoveScale");
				iTween.StopByName(lid.gameObject , "RemoveLidMove");

				iTween.ValueTo(gameObject , iTween.Hash("name" , "AppearMove" , "from" , anchor.AnchorOffsetPixels.x , "to" , anchorX , "time" , 0.5f , "easetype" , iTween.EaseType.easeOutQuad , "onupdate" , "OnUpdateMove"));
				// On appearing, the lid scales to zero while rising 50 units.
				iTween.ScaleTo(lid.gameObject , iTween.Hash("name" , "AppearScale" , "scale" , Vector3.zero , "time" , 0.5f , "easetype" , iTween.EaseType.easeInQuad));
				iTween.MoveTo(lid.gameObject , iTween.Hash("name" , "AppearLidMove" , "position" , lidBasePositon + Vector3.up * 50 , "islocal" , true ,  "time" , 0.3f , "easetype" , iTween.EaseType.easeOutQuad));
			}
		} else {
			if (isDispOn) {
				isDispOn = false;
				iTween.StopByName(this.gameObject , "AppearMove");
				iTween.StopByName(lid.gameObject , "AppearScale");
				iTween.StopByName(lid.gameObject , "AppearLidMove");
				iTween.StopByName(this.gameObject , "RemoveMove");
				iTween.StopByName(lid.gameObject , "RemoveScale");
				iTween.StopByName(lid.gameObject , "RemoveLidMove");
				iTween.ValueTo(gameObject , iTween.Hash("name" , "RemoveMove" , "from" , anchor.AnchorOffsetPixels.x , "to" , invisibleAnchorX , "time" , 0.5f , "easetype" , iTween.EaseType.easeInQuad , "onupdate" , "OnUpdateMove"));
				iTween.ScaleTo(lid.gameObject , iTween.Hash("name" , "RemoveScale" , "scale" , Vector3.one , "time" , 0.25f));
				// On hiding, the lid is placed 50 units up, then scaled back in and dropped to its
				// base position.
				lid.transform.localPosition = lidBasePositon + Vector3.up * 50;
				iTween.MoveTo(lid.gameObject , iTween.Hash("name" , "RemoveLidMove" , "position" , lidBasePositon , "islocal" , true , "time" , 0.3f , "easetype" , iTween.EaseType.easeInBack));
			}
		}

		var deg = 0f;
		if (garbages.Count > 0 && garbages[0].TimeRate > 0.5f) {
			var pos = garbages[0].transform.position;
			var delta = pos - transform.position;
			if (delta.sqrMagnitude > 0) {
				// Atan2(-dx, dy) is the angle from the box's up axis toward the garbage, clamped
				// to ±45 degrees; garbage straight above gives 0.
				deg = Mathf.Clamp(Mathf.Atan2(-delta.x, delta.y) * Mathf.Rad2Deg, -45, 45);
			}
		}
		// Each frame closes 20 percent of the gap to the target tilt, easing back to upright when
		// no garbage qualifies.
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0f, 0f, deg), 0.2f);
	}

	void OnUpdateMove(float value) {
		anchor.AnchorOffsetPixels = new Vector2(value, anchor.AnchorOffsetPixels.y);
	}
}

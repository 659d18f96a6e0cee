/*
 * Drives a progress bar that counts down as something gets resolved. Each late update shows the
 * resolved percentage as text and refreshes the bar, while an icon swinging back and forth marks
 * the kind of incident.
 */
using UnityEngine;

public class PanicBar : MonoBehaviour {
	[SerializeField] private ProgressBar m_progress;
	[SerializeField] private GameObject m_progressObject;
	[SerializeField] private GameObject m_iconRoot;
	[SerializeField] private tk2dSprite[] m_iconSprites;
	[SerializeField] private tk2dTextMesh m_message;


	public ProgressBar progress {
		get { return m_progress; }
	}

	void Awake () {
		// Rocks the icon between its rotation and -5 degrees on z, one second each way, for as
		// long as it exists.
		iTween.RotateTo(m_iconRoot.gameObject, iTween.Hash(
			"z", -5f,
			"time", 1f,
 			"easetype", iTween.EaseType.easeInOutQuad,
 			"looptype", iTween.LoopType.pingPong
 		));
	}

	public void Complete () {
		m_progress.gameObject.SetActive(false);
	}

	public void Reset () {
		m_progress.gameObject.SetActive(true);
	}

	void LateUpdate () {
		// The bar holds what is left, so the share resolved is one minus the ratio; with a ratio
		// of 0.25 the label reads 75%.
		float percent = 1f - (float)(m_progress.Current / m_progress.Total);
		int v = (int) (percent * 100f);

		m_message.text = "解決率" + v.ToString() + "%";

		m_progress.UpdateProgress();
	}

	public void SetType (President.Models.Defs.HappeningType type) {
		
		foreach (tk2dSprite sprite in m_iconSprites) {
			sprite.gameObject.SetActive(false);
		}

		// Fire, disease and crime map to icons 0, 1 and 2; every other type uses icon 3, so the
		// array needs at least four entries.
		if (type == President.Models.Defs.HappeningType.FIRE)
			m_iconSprites[0].gameObject.SetActive(true);
		else if (type == President.Models.Defs.HappeningType.DISEASE)
			m_iconSprites[1].gameObject.SetActive(true);
		else if (type == President.Models.Defs.HappeningType.CRIME)
			m_iconSprites[2].gameObject.SetActive(true);
		else
			m_iconSprites[3].gameObject.SetActive(true);

	}
}

/*
 * Shows a picture book item window in one of two modes, set by SetUp before Start. NORMAL
 * subscribes Close to the view model's close request. SPECIAL hides the close button and plays a
 * delayed reveal of either the new icon or a medal. Each reveal coroutine waits half a second,
 * turns on the blossom effects at the revealed object, tweens it in from scale 20 and 180 degrees
 * of rotation, and then punches the whole window's scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President;
using President.Views;
using President.ViewModels;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelPictureBookItemWindow : Panel
{
	public enum OpenType
	{
		NORMAL,
		SPECIAL,
	}

	[SerializeField]
	private GameObject m_newIcon;

	[SerializeField]
	private GameObject m_bronzeMedal;

	[SerializeField]
	private GameObject m_silverMedal;

	[SerializeField]
	private GameObject m_goldMedal;

	[SerializeField]
	private GameObject m_blossomShower;

	[SerializeField]
	private GameObject m_blossomExplosion;

	[SerializeField]
	private GameObject m_closeButton;

	private PictureBookItemWindowViewModel m_viewModel;

	private OpenType m_showingType;

	private void Close()
	{
		// Unsubscribing here means later close requests no longer reach this panel.
		m_viewModel.OnRequestClose -= Close;
		Hide();
	}

	/// <summary>
	/// This must run before Start reads m_showingType; if it is never called, the type stays
	/// NORMAL, the enum default.
	/// </summary>
	public void SetUp(OpenType type)
	{
		m_showingType = type;
	}

	protected override void Start()
	{
		base.Start();
		global::President.Binders.BindingContext context = GetComponent<global::President.Binders.BindingContext>();
		m_viewModel = (PictureBookItemWindowViewModel)context.viewModel;

		if (m_showingType == OpenType.SPECIAL) {
			int amount = m_viewModel.amount;
			int reward_flag = m_viewModel.rewardCount;
			m_closeButton.SetActive(false);

			// An amount of 1 counts as a first catch and gets the new icon reveal; any other
			// amount gets a medal.
			if (amount == 1) {
				m_newIcon.SetActive(false);
				StartCoroutine (AnimateFirstCatch ());
			} else {
				GameObject medal;
				// rewardCount picks the medal: 1 gives bronze, 2 gives silver, and any other
				// value, including 0, gives gold.
				switch (reward_flag) {
				case 1:
					medal = m_bronzeMedal;
					break;
				case 2:
					medal = m_silverMedal;
					break;
				default:
					medal = m_goldMedal;
					break;
				}
				// The medal is hidden now so the coroutine can show it after its delay.
				medal.SetActive(false);
				StartCoroutine (AnimateGetMedal (medal));
			}
		} else {
			m_viewModel.OnRequestClose += Close;
		}
	}

	private IEnumerator AnimateFirstCatch()
	{
		// アニメーション表示が0.5秒以降になるように
		yield return new WaitForSeconds (0.5f);
		m_blossomShower.SetActive (true);
		m_blossomExplosion.transform.position = m_newIcon.transform.position;
		m_blossomExplosion.SetActive (true);
		m_newIcon.SetActive (true);
		iTween.ScaleFrom (m_newIcon, iTween.Hash ("scale", new Vector3 (20, 20, 20), "easeType", iTween.EaseType.linear, "time", 0.5f));
		iTween.RotateFrom (m_newIcon, iTween.Hash ("rotation", new Vector3 (0, 0, 180), "easeType", iTween.EaseType.linear, "time", 0.5f));
		iTween.PunchScale (gameObject, iTween.Hash ("amount", new Vector3 (0.2f, 0.2f, 0), "time", 1.0f, "delay", 0.5f));
	}

	private IEnumerator AnimateGetMedal(GameObject medal)
	{
		// アニメーション表示が0.5秒以降になるように
		yield return new WaitForSeconds (0.5f);
		medal.SetActive (true);
		m_blossomShower.SetActive (true);
		m_blossomExplosion.transform.position = medal.transform.position;
		m_blossomExplosion.SetActive (true);
		iTween.ScaleFrom (medal, iTween.Hash ("scale", new Vector3 (20, 20, 20), "easeType", iTween.EaseType.linear, "time", 0.5f));
		iTween.RotateFrom (medal, iTween.Hash ("rotation", new Vector3 (0, 0, 180), "easeType", iTween.EaseType.linear, "time", 0.5f));
		iTween.PunchScale (gameObject, iTween.Hash ("amount", new Vector3 (0.2f, 0.2f, 0), "time", 1.0f, "delay", 0.5f));
	}
}

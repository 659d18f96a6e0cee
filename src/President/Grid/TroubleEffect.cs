/*
 * Displays a happening's state over the grid. A progress bar taken from an instantiated PanicBar
 * is driven by SetMaxHP and SetHP. The message and remaining-time texts are cached as strings, so
 * each text mesh is rewritten only when its string changes. DamageEffect clones the message text
 * as a floating percentage that grows, rises, fades through iTween and is destroyed after two
 * seconds.
 */
using System;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	public class TroubleEffect : MonoBehaviour
	{
		[SerializeField]
		tk2dTextMesh TextMessage;
		[SerializeField]
		TextMesh TextTimeLeft;
		[SerializeField]
		GameObject m_ProgressPrefab;

		public PanicBar Panic { get { return m_panic; } }

		PanicBar m_panic;
		ProgressBar m_progress;
		DateTime nextStateTime;
		string	m_lastMessage;
		string	m_lastTimeStr;

		void Awake()
		{
			// Only the panic bar's progress bar is reparented under this object. It fills
			// inversely and has zero speed.
			m_panic = UnityUtils.Instantiate<PanicBar>(m_ProgressPrefab);
			m_progress = m_panic.progress;
			m_progress.transform.parent = transform;
			m_progress.transform.localPosition = new Vector3(0f, 0f, -50f);
			m_progress.transform.localRotation = Quaternion.identity;
			m_progress.inverse = true;
			m_progress.Speed = 0f;
			TextMessage.gameObject.SetActive(false);
			TextTimeLeft.gameObject.SetActive(false);
		}

		public void SetMaxHP(int max)
		{
			m_progress.Total = max;
		}

		public void SetHP(int current)
		{
			m_progress.Current = current;
		}

		public void UseMessages(bool value)
		{
		}

		public void SetType(Models.Defs.HappeningType type)
		{
			m_panic.SetType(type);
		}

		public void SetMessage(string message)
		{
			if(m_lastMessage != message)
			{
				TextMeshUtility.SetText(TextMessage, message, string.Empty);
				m_lastMessage = message;
			}
		}

		public void SetTime(DateTime nextTime)
		{
			nextStateTime = nextTime;
			UpdateTimeLeft();
		}

		public void DamageEffect(float damagePercent)
		{
			// Clones the message text object. The source was deactivated in Awake, which is why
			// the clone is activated next.
			var troubleDamageFont = UnityUtils.Instantiate<TroubleDamageFont>(TextMessage.gameObject);
			var gameObject = troubleDamageFont.gameObject;
			gameObject.SetActive(true);
			gameObject.transform.parent = transform;

			//iTween scale animation
			gameObject.transform.localScale = Vector3.zero;

			gameObject.transform.localPosition = new Vector3(0f, 0f, -100f);
			// For example, 12.345 is shown as "12.3%".
			troubleDamageFont.SetText(string.Format("{0:0.0}%", damagePercent));

			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 2, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			iTween.MoveTo(gameObject, iTween.Hash("y", 30f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
			// The fade calls OnUpdateErase by name from 1.0 to 1.5 seconds, so it ends before the
			// object is destroyed at 2 seconds.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "delay", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad, "onupdate", "OnUpdateErase"));
			Destroy(gameObject, 2f);
		}

		public void SetStatus(bool hasHappening)
		{
			m_progress.gameObject.SetActive(hasHappening);
		}

		void UpdateTimeLeft()
		{
			// Remaining time is measured against TimeProvider.time and refreshed only when SetTime
			// is called.
			var timeSpan = nextStateTime - TimeProvider.time;
			var str = LanguageHelper.FormatTimeSpan(timeSpan, 3);
			if(m_lastTimeStr != str)
			{
				TextMeshUtility.SetText(TextTimeLeft, LanguageHelper.FormatTimeSpan(timeSpan, 3), string.Empty);
				m_lastTimeStr = str;
			}
		}
	}
}

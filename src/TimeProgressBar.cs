/*
 * Shows a duration progress bar. The type setter activates the icon whose index equals the enum
 * value. SetProgressBar passes total and elapsed seconds to the bar and writes the remaining time
 * to every label.
 */
using System;
using UnityEngine;
using President.Views;

/// <summary>
/// 工期を表示するプログレスバー
/// </summary>
public class TimeProgressBar : MonoBehaviour 
{
	/// <summary>
	/// Values are used as indices into m_progressIcon, so enum order must match the icon array.
	/// </summary>
	public enum ProgresType //MEMO: 直接参照してるので注意
	{
		BUILD = 0,
		RECOVER = 1,
		SEND_BUYOUT = 2,
		RECV_BUYOUT = 3,

		TIME = 4,
		NONE = 5,
	}
	
	[SerializeField]
	protected ProgressBar m_progressBar;
	[SerializeField]
	protected tk2dTextMesh[] m_labels;
	[SerializeField]
	protected tk2dSprite[] m_progressIcon;
	private ProgresType m_type = ProgresType.NONE;

	public ProgresType type 
	{
		get { return m_type; }
		set {
			// Returns early when the type is unchanged, so icons are toggled only on an actual
			// change. The initial type is NONE.
			if (m_type == value) return;
			m_type = value;

			//スプライトが生成済みなら 有効反映
			for (int i=0;i< m_progressIcon.Length;++i){
				var sprite = m_progressIcon[i];
				if (sprite != null){
					sprite.gameObject.SetActive(i==(int)value);
				}
			}
		}
	}

	public void SetProgressBar(TimeSpan totalTime, TimeSpan currentTime)
	{
		m_progressBar.Total = totalTime.TotalSeconds;
		m_progressBar.Current = currentTime.TotalSeconds;
		m_progressBar.UpdateProgress();
		
		// Remaining time is total minus elapsed. A 60-minute total with 45 minutes elapsed shows
		// 15 minutes.
		string timeText = TimeFormatter.FormatTimeSpanForGameUI(totalTime - currentTime);
		foreach (var label in m_labels)
		{
			TextMeshUtility.SetText(label, timeText, string.Empty);
		}
	}
}

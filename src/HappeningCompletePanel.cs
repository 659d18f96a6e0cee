/*
 * Fills an end-of-happening panel. It sets the logo and picture textures, then rebuilds one reward
 * row per reward from a hidden template, and each row may carry a bonus label. Every Setup call
 * first destroys what the previous call made, so the panel can be reused.
 */
using System.Collections.Generic;
using UnityEngine;
using President;
using President.Models;

/// <summary>
/// The end of a happening (or a hunt): its title logo, its picture, and one row per reward with
/// the bonus that came on top of it.
/// </summary>
public class HappeningCompletePanel : BasicPanel
{
	[SerializeField]
	private Renderer m_titleLogo;

	[SerializeField]
	private Renderer m_image;

	[SerializeField]
	private LevelUpReword m_rewardTemplate;

	[SerializeField]
	private TextMesh m_bonusTemplate;

	private readonly List<GameObject> m_rows = new List<GameObject>();

	public void Setup(List<Reward> rewards, List<int> bonus, AssetHolder titleLogo, Texture2D image)
	{
		if (m_titleLogo != null && titleLogo != null)
		{
			m_titleLogo.material.mainTexture = titleLogo.asset as Texture2D;
		}
		if (m_image != null)
		{
			m_image.material.mainTexture = image;
		}
		m_rows.ForEach(Destroy);
		m_rows.Clear();
		if (m_rewardTemplate == null || rewards == null)
		{
			return;
		}
		for (var i = 0; i < rewards.Count; i++)
		{
			var row = Instantiate(m_rewardTemplate);
			row.transform.parent = m_rewardTemplate.transform.parent;
			// Rows stack 60 units below the template, so the third reward (i = 2) sits 120 units
			// down.
			row.transform.localPosition = m_rewardTemplate.transform.localPosition + Vector3.down * 60f * i;
			row.Setup(rewards[i]);
			// Assigning transform.parent keeps the world scale, so localScale is reset once the
			// row is parented.
			row.transform.localScale = Vector3.one;
			row.gameObject.SetActive(true);
			m_rows.Add(row.gameObject);
			// Bonuses are matched to rewards by index. Rows past the end of the bonus list, or
			// with a bonus of zero or less, get no label.
			if (m_bonusTemplate != null && bonus != null && i < bonus.Count && bonus[i] > 0)
			{
				var text = Instantiate(m_bonusTemplate);
				text.transform.parent = row.transform;
				text.transform.localPosition = m_bonusTemplate.transform.localPosition;
				text.SetText("+" + bonus[i]);
				m_rows.Add(text.gameObject);
			}
		}
		m_rewardTemplate.gameObject.SetActive(false);
	}
}

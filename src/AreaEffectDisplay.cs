/*
 * Shows one area effect at a time from parallel lists of types and values, as a signed label plus
 * the icon matching the type. Show resets the index and draws the first entry. With more than one
 * entry, a coroutine waits one second and shows the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AreaEffectDisplay : MonoBehaviour {
	/// <summary>
	/// The enum order must match m_icons, because a type's integer value selects its icon.
	/// </summary>
	public enum Type 
	{
		PEOPLE_UP,
		PEOPLE_DOWN,
		COIN,
		SUPPORT_PEOPLE,
		ELECTRICITY,
		WATER,
		ITEM
	}

	[SerializeField]
	protected GameObject[] m_icons;
	[SerializeField]
	protected tk2dTextMesh m_label;

	private List< Type > m_types;
	private List< int > m_values;
	private int m_index;
	private President.Models.Defs.ItemDef m_item;

	public void Show(List< Type > type, List< int > val, President.Models.Defs.ItemDef def)
	{
		StopAllCoroutines();
		m_types = type;
		m_values = val;
		m_index = 0;
		m_item = def;

		ShowEffect();
		if (type.Count > 1)
		{
			StartCoroutine(EffectUpdate());
		}
	}
		
	public IEnumerator EffectUpdate()
	{
		yield return new WaitForSeconds(1);
		// The index wraps to 0 after the last entry. m_values must be at least as long as m_types.
		m_index = (m_index + 1)%m_types.Count;
		ShowEffect();
	}

	public void ShowEffect()
	{
		int val = m_values[m_index];
		Type type = m_types[m_index];

		Color color = val <= 0 ? new Color(0.6745098f, 0f, 0f, 0f) : new Color(0f, 0.22745098f, 0f, 0f);
		m_label.renderer.material.color = color;

		// Formats 5 as "+5", -3 as "-3" and 0 as "+0". Coin, water and electricity values then get
		// a "%" suffix.
		m_label.text = val.ToString("+0;-0");
		m_label.color = val >= 0 ? Color.green : Color.red;
		switch(type)
		{
		case Type.COIN:
		case Type.WATER:
		case Type.ELECTRICITY:
			m_label.text += "%";
			break;
		}

		for (int i = 0; i < m_icons.Length; ++i)
		{
			m_icons[i].SetActive(i == (int)type);
		}

		// Only ITEM entries take their icon from the ItemDef passed to Show.
		if (type == Type.ITEM)
		{
			var icon = m_icons[(int)type].GetComponentInChildren<tk2dSprite>();
			President.tk2dSpriteExtensions.SetSprite(icon, m_item.icon);
		}
	}
}

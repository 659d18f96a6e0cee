using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of items stacked downward under this object, each made from a prefab.
/// </summary>
public class DropDownList : MonoBehaviour
{
	[SerializeField]
	private float m_itemHeight = 60f;

	private List<GameObject> m_items = new List<GameObject>();

	public T Add<T>(GameObject prefab) where T : Component
	{
		var item = Instantiate(prefab);
		item.transform.parent = transform;
		item.transform.localPosition = new Vector3(0f, -m_itemHeight * m_items.Count, 0f);
		item.transform.localScale = Vector3.one;
		item.SetActive(true);
		m_items.Add(item);
		return item.GetComponent<T>();
	}

	public void Clear()
	{
		foreach (var item in m_items)
		{
			Destroy(item);
		}
		m_items.Clear();
	}
}

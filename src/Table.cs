/*
 * Lays out instantiated child objects in a grid of fixed-size cells under this object's transform.
 * Add creates an element from a prefab, appends it, marks the layout dirty and calls Reposition,
 * which recomputes every element's local position from its index. Changes from the setters only
 * show after the next Add.
 */
using UnityEngine;
using System.Collections.Generic;
using President;

public class Table : MonoBehaviour {

	[SerializeField]
	private int m_elementWidth;
	private int m_lastElementWidth;

	[SerializeField]
	private int m_elementHeight;
	private int m_lastElementHeight;

	/// <summary>
	/// Cells per row when vertical, or per column when horizontal.
	/// </summary>
	[SerializeField]
	private int m_numColumns = 2;

	[SerializeField]
	private bool m_vertical = true;

	[SerializeField]
	private bool m_reverse;

	[SerializeField]
	private bool m_centering;

	// 要素リスト.
	private List<GameObject> m_list = new List<GameObject>();
	private	bool			m_isDirty;

	//===========================================.
	// <summary>
	// リストを返す.
	// </summary>
	//===========================================.
	public List<GameObject> List { get { return m_list; } }

	//===========================================.
	// <summary>
	// 要素の高さを返す
	// </summary>
	//===========================================.
	public int ElementHeight { get { return m_elementHeight; } }

	//===========================================.
	// <summary>
	// 外部追加用.
	// </summary>
	// <param name="prefab">Prefab.</param>
	//===========================================.
	public T Add<T> (GameObject prefab) where T : Component
	{
		var			obj		= Instantiate(prefab);
		// Parenting first matters because Reposition writes localPosition relative to this
		// transform.
		obj.transform.parent	= transform;
		m_list.Add(obj);
		m_isDirty	= true;
		Reposition();
		return obj.GetComponent<T>();
	}

	//===========================================.
	// <summary>
	// クリア
	// </summary>
	//===========================================.
	public void Clear()
	{
		// Uses a Clear overload taking a callback that destroys an element's GameObject; no layout
		// runs here.
		m_list.Clear(x => {
			Destroy(x.gameObject);
		});
	}

	//===========================================.
	// <summary>
	// 列数を設定する.
	// </summary>
	//===========================================.
	public void SetColumnLength(int length) {
		m_numColumns = length;
	}

	//============================================.
	// <summary>
	// セットする
	// </summary>
	// <param name="width">Width.</param>
	//============================================.
	public void SetElementWidth(int width) 
	{
		m_elementWidth = width;
	}

	//===================================================.
	// 再配置.
	//===================================================.
	private void Reposition() {
		// ダーティフラグ.
		if (!m_isDirty) 
			return;
		var currentPos 					= Vector2.zero;
		// センタリング.
		if (m_centering && m_list.Count > 1) {
			// Centers the occupied span on the origin. For example, 3 elements, 2 columns, width
			// 100, vertical: the offset is 100*(2-1)*0.5 = 50, so the columns sit at -50 and 50.
			currentPos.x = m_elementWidth * (m_vertical ? Mathf.Min(m_list.Count, m_numColumns) - 1 : m_numColumns - 1) * 0.5f;
			currentPos.y = m_elementHeight * (m_vertical ? m_numColumns - 1 : Mathf.Min(m_list.Count, m_numColumns) - 1) * 0.5f;
		}
		if (!m_reverse) {
			for(int i = 0; i < m_list.Count; i++) {
				float x	= m_elementWidth * (m_vertical ? (i % m_numColumns) : (i / m_numColumns)) - currentPos.x;
				// -i / m_numColumns truncates toward zero. With 2 columns, index 3 gives -1, one
				// row below the first.
				float y	= m_elementHeight * (m_vertical ? (-i / m_numColumns) : (i % m_numColumns)) - currentPos.y;
				m_list[i].transform.localPosition = new Vector3(x, y, 0);
			}
		}
		else {
			for(int i = 0; i < m_list.Count; i++) {
				float x	= m_elementWidth * (m_vertical ? (i % m_numColumns) : (i / m_numColumns)) - currentPos.x;
				float y	= m_elementHeight * (m_vertical ? (-i / m_numColumns) : (i % m_numColumns)) - currentPos.y;
				// Slot i goes to the element counted from the end with its coordinates negated, so
				// the last element takes the first slot, mirrored through the origin.
				var idx = m_list.Count - 1 - i;
				m_list[idx].transform.localPosition = new Vector3(-x, -y, 0);
			}
		}
	}
}

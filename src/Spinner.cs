using System.Linq;
using UnityEngine;
using President.Tweening;

/// <summary>
/// A row of items (children of its content, each with a SpinnerItem) scrolled so that one item
/// index stands at the spinner's origin. Scrolling stops at scrollLimit. When a scroll that is
/// not immediate comes to rest, Method is sent to Receiver with the index chosen.
/// </summary>
public class Spinner : MonoBehaviour
{
	[SerializeField]
	private Transform m_content;

	[SerializeField]
	private Vector3 m_spacing = new Vector3(100f, 0f, 0f);

	[SerializeField]
	private float m_duration = 0.2f;

	private TweeningContext<float> m_scrolling;

	public int scrollLimit = int.MaxValue;

	public GameObject Receiver;

	public string Method;

	public int index { get; private set; }

	public Transform content
	{
		get { return m_content != null ? m_content : transform; }
	}

	public Vector3 spacing
	{
		get { return m_spacing; }
	}

	public int GetItemCount()
	{
		return content.GetComponentsInChildren<SpinnerItem>(true).Count(x => x.transform.parent == content);
	}

	public void ScrollTo(int target, bool immediate)
	{
		index = Mathf.Clamp(target, 0, Mathf.Max(0, scrollLimit));
		var from = content.localPosition;
		var to = -m_spacing * index;
		if (m_scrolling != null)
		{
			m_scrolling.Stop();
			m_scrolling = null;
		}
		if (immediate || !isActiveAndEnabled)
		{
			content.localPosition = to;
			return;
		}
		m_scrolling = this.Tween01(m_duration, x => content.localPosition = Vector3.Lerp(from, to, x), Methods.easeOutQuad, x =>
		{
			if (Receiver != null && !string.IsNullOrEmpty(Method)) Receiver.SendMessage(Method, index);
		});
	}
}

/// <summary>
/// One item of a Spinner, with its place in the row.
/// </summary>
public class SpinnerItem : MonoBehaviour
{
	public int index;
}

/// <summary>
/// Where and how large an item stands at one place of a spinner.
/// </summary>
public struct SpinnerPosProperty
{
	public Vector3 position;
	public Vector3 scale;
}

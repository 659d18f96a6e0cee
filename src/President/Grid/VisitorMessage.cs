using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// A visitor's speech balloon: the visitor's name and message above the visitor, for
	/// m_showTime seconds. It stays on the visitor once shown, so the next message reuses it.
	/// </summary>
	public class VisitorMessage : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_balloon;

		[SerializeField]
		private tk2dTextMesh m_nameText;

		[SerializeField]
		private tk2dTextMesh m_messageText;

		[SerializeField]
		private Vector3 m_offset = new Vector3(0f, 60f, -100f);

		[SerializeField]
		private float m_showTime = 5f;

		private float m_hideAt;

		public void ShowMessage(Transform target, string name, string message)
		{
			transform.parent = target;
			transform.localPosition = m_offset;
			m_nameText.text = name;
			m_messageText.text = message;
			m_balloon.SetActive(true);
			m_hideAt = Time.time + m_showTime;
		}

		void Update()
		{
			if (m_balloon.activeSelf && Time.time >= m_hideAt)
			{
				m_balloon.SetActive(false);
			}
		}
	}
}

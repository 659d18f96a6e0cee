using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The trail drawn behind a moving part of a skill effect. It tells the frame it last drew on
	/// (0 before the first) and is busy while it is drawing.
	/// </summary>
	public class CapsuleTrailMesh : MonoBehaviour
	{
		private int m_lastUpdateFrame;

		void LateUpdate()
		{
			m_lastUpdateFrame = Time.frameCount;
		}

		public int GetLastUpdateFrame()
		{
			return m_lastUpdateFrame;
		}

		public bool Busy()
		{
			return isActiveAndEnabled;
		}
	}
}

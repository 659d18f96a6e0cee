/*
 * Moves this transform's local position to a Vector3 read from m_targetPath. It jumps there at
 * once when m_duration is exactly zero; otherwise it tweens linearly from the current position.
 * m_curPos remembers the last target so that an unchanged value starts no new tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Tweening;

namespace President.Binders {

	public class LocalPositionBinder : Binder 
	{
		[SerializeField] string m_targetPath;
		[SerializeField] protected float m_duration;
		
		private Transform m_transform;
		private Vector3 m_curPos;

		public override IEnumerable<string> GetTargets ()
		{
			yield return m_targetPath;
		}
		protected override void AwakeImpl ()
		{
			m_transform = transform;
			m_curPos = m_transform.localPosition;
		}

		public void Set(string path)
		{
			m_targetPath = path;
		}
	
		public override void Refresh ()
		{
			Vector3 trans = GetValue<Vector3>(m_targetPath);
			if (m_duration.Equals(0f)) {
				m_transform.UpdateLocalPosition(trans);
			}else {
				if (m_curPos != trans) {
					// The tween starts from the actual local position, not from m_curPos.
					Vector3 start = transform.localPosition;
					this.Tween01(m_duration, x => transform.localPosition = Vector3.Lerp(start, trans, x), Methods.linear);
				}
			}
			// Recorded even while a tween is still running, so a repeated Refresh with the same
			// target does not restart it.
			m_curPos = trans;
		}
	}
}

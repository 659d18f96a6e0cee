/*
 * Auto-repeat button. A press fires one click through base.OnClick, and while held, each move
 * event fires another click once the interval has elapsed, shrinking the interval every time.
 */
using UnityEngine;

namespace Controls
{
	public class ButtonRepeat : Button
	{
		[SerializeField]
		protected float m_defaultInterval = 1f;

		private float m_interval;

		private float m_last;

		public override void OnPressed(Vector2 pos)
		{
			base.OnClick(null);
			// realtimeSinceStartup ignores Time.timeScale, so repeats keep their timing while the
			// game is paused.
			this.m_last = Time.realtimeSinceStartup;
			this.m_interval = this.m_defaultInterval;
		}

		public override void OnMove(Vector2 beginPosition, Vector2 position)
		{
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			float elapsed = realtimeSinceStartup - this.m_last;
			if (this.m_interval > elapsed)
			{
				return;
			}
			base.OnClick(null);
			this.m_last = realtimeSinceStartup;
			// With the default of 1 second, the gaps run 1, 0.8, 0.64 seconds and so on.
			this.m_interval *= 0.8f;
		}

		/// <summary>
		/// The empty override means clicks come only from the base.OnClick calls in OnPressed and
		/// OnMove.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
		}
	}
}

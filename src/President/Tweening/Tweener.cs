using UnityEngine;

namespace President.Tweening
{
	/// <summary>
	/// A component that tweens something of its object from 0 to 1 when played (on Start, and
	/// again on each Play). Subclasses say what a value means in Apply.
	/// </summary>
	public abstract class Tweener : MonoBehaviour
	{
		[SerializeField]
		private float m_duration = 0.3f;

		[SerializeField]
		private float m_delay;

		[SerializeField]
		private EaseType m_easeType = EaseType.linear;

		[SerializeField]
		private bool m_playOnStart = true;

		[SerializeField]
		private Groups m_group = Groups.Default;

		/// <summary>
		/// The group whose PlayTween plays this tweener.
		/// </summary>
		public Groups group { get { return m_group; } }

		private TweeningContext<float> m_context;

		protected abstract void Apply(float val01);

		protected virtual void OnStartPlay()
		{
		}

		protected virtual void Start()
		{
			if (m_playOnStart)
			{
				Play();
			}
		}

		/// <summary>
		/// Plays from the start, stopping a play still running.
		/// </summary>
		public void Play()
		{
			if (m_context != null)
			{
				m_context.Stop();
			}
			OnStartPlay();
			Apply(0f);
			m_context = this.Tween01().Duration(m_duration).Delay(m_delay).Curve(m_easeType.ToMethod()).OnUpdate(Apply).Invoke();
		}
	}
}

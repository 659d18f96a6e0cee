/*
 * Spins this object about its local Y axis from horizontal drags, with the speed fading each
 * frame. A short drag counts as a tap, which plays one of m_animation on a child Animator and
 * raises OnTapped.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Collider))]
public class ModelRotater : ScrollControl
{
	[SerializeField]
	private string[] m_animation;

	private Vector2 m_lastMovePos;
	private float m_speed;
	private float m_scrollStartTime;

	public event Action OnTapped = () => {};

    private void Awake()
    {
    }

    public override void OnScrollStart(Vector2 beginPosition)
    {
		m_lastMovePos = beginPosition;
	}

	public override void OnScrollFinish(Vector2 beginPosition, Vector2 position)
	{
		var animator = gameObject.GetComponentInChildren<Animator>();

		var dist = Vector2.Distance(beginPosition, position);
		// The positions are screen positions, so a total movement under 30 pixels counts as a tap
		// rather than a spin.
		if (dist < 30)
		{
			animator.Play(UnityUtils.Choose(m_animation), 0, 0f);
			OnTapped();
		}
	}

    public virtual void Update()
    {
		transform.Rotate(new Vector3(0f, 1f, 0.0f), m_speed);
		// The damping is per frame, so 10 becomes 9 and then 8.1, and the spin fades faster at
		// higher frame rates.
		m_speed *= 0.9f;
	}

	public override void OnScrolling(Vector2 beginPosition, Vector2 position)
	{
		// Speed is the x change since the last call, in degrees per frame. Moving from x 200 to
		// 180 gives 20, so dragging left gives a positive speed.
		m_speed = m_lastMovePos.x - position.x;
		m_lastMovePos = position;
    }

    public override void ScrollTo(int index, bool immediate)
    {
    }

}

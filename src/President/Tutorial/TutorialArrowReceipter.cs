/*
 * Base for objects an arrow can point at. Each one registers with the tutorial controller on
 * Start. On destroy it first detaches any arrow it holds, tells the controller, and then
 * unregisters. Subclasses decide which instructions they accept and whether the arrow shows. The
 * serialized offset, angle and scale shape where TutorialArrow sits, and the selected gizmo draws
 * that placement in the editor.
 */
using UnityEngine;

using President;


using President.Tutorial.Defs;


namespace President.Tutorial {
	public abstract class TutorialArrowReceipter : MonoBehaviour {

		[SerializeField] Vector3 m_offset;
        [SerializeField] float  m_angle;
		[SerializeField] float  m_scale = 1f;
		TutorialArrow m_arrow;

		public Vector3  offset { get { return m_offset; } }
        public float  angle { get { return m_angle; } }
        public float  scale { get { return m_scale; } }		

        public abstract bool  ShouldShow();
        public abstract bool  Match(ArrowInstruction inst);

		void  Start()
		{
			// Does nothing when no controller exists.
			if (SingletonBehaviour< TutorialController >.hasInstance)
				SingletonBehaviour< TutorialController >.Instance.Register(this);
		}
		
		void  OnDestroy()
		{
			if (SingletonBehaviour< TutorialController >.hasInstance)
			{
				if (m_arrow)
				{
					m_arrow.Unreceipted();
					SingletonBehaviour< TutorialController >.Instance.Unreceipt(m_arrow);
					m_arrow = null;
				}

				SingletonBehaviour< TutorialController >.Instance.Unregister(this);
			}
		}
		
		public void  Receipt(TutorialArrow arrow)
		{
			arrow.Receipted(this);
			m_arrow = arrow;
		}

		void  OnDrawGizmosSelected()
	    {
	        // The cube and the downward line are 20 and 40 units long, times the scale.
	        Gizmos.matrix = transform.localToWorldMatrix * Matrix4x4.TRS( m_offset, Quaternion.AngleAxis( m_angle, Vector3.forward ), Vector3.one );
	        Gizmos.DrawCube(Vector3.zero, Vector3.one * m_scale * 20);
	        Gizmos.DrawLine(Vector3.zero, Vector3.down * m_scale * 40);
	    }
	}
}

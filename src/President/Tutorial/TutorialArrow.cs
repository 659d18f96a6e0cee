/*
 * Places one tutorial arrow on whichever receipter has taken it. Setup stores the instruction.
 * Receipted moves the arrow onto the receipter's layer, or onto layer 22 for store-item and UI
 * receipters, and activates it; Unreceipted hides and detaches it. Each LateUpdate sets position,
 * rotation and scale from the receipter's transform, offset, angle and scale and from the
 * instruction's offset. The sprite shows only while the receipter exists, is active in the
 * hierarchy and asks to be shown.
 */
using UnityEngine;

using President.Grid;


using President.Tutorial.Defs;


namespace President.Tutorial {
	public class TutorialArrow : MonoBehaviour {
		
		[SerializeField] GameObject m_sprite;

		ArrowInstruction m_inst;
		TutorialArrowReceipter m_receipter;

		public  ArrowInstruction  inst { get { return m_inst; } }
		public  bool  receipted { get { return m_receipter != null; } }
		
		// =======================================
		
		void  Awake()
		{
			// Starts hidden until a receipter takes it.
			gameObject.SetActive(false);
		}
		
		public void  Setup(ArrowInstruction inst)
		{
			m_inst = inst;
		}
		
		public void  Receipted(TutorialArrowReceipter receipter)
		{
			if (receipter is StoreItemArrowReceipter ||
			    receipter is UIArrowReceipter)
			{
				gameObject.SetLayerRecursively(22);
			}
			else
			{
			    gameObject.SetLayerRecursively(receipter.gameObject.layer);
			}

			gameObject.SetActive(true);
			m_receipter = receipter;
		}
		
		public void  Unreceipted()
		{
			gameObject.SetActive(false);
			m_receipter = null;
		}

		void  LateUpdate()
		{
			if (m_receipter)
			{
				if (m_receipter is BuildingArrowReceipter)
				{
					Vector3 pos = m_receipter.transform.TransformPoint(m_receipter.offset) + inst.offset;
					// Building and grid arrows are flattened to z 0.
					transform.position = new Vector3(pos.x, pos.y, 0);
				}
				else if (m_receipter is GridArrowReceipter)
				{
					ArrowOnGridInstruction arrowGridInst = (inst as ArrowOnGridInstruction);

					// Grid arrows are placed from the instruction's grid cell converted to world
					// space, not from the receipter's transform.
					Vector3 pos = GridFacade.GridToWorld(arrowGridInst.pos) + inst.offset + m_receipter.offset;

					transform.position = new Vector3(pos.x, pos.y, 0f);
				}
				else
				{
					transform.position = m_receipter.transform.TransformPoint(m_receipter.offset) + inst.offset;
				}

                transform.localRotation = m_receipter.transform.rotation * Quaternion.AngleAxis(m_receipter.angle, Vector3.forward);
                transform.localScale = m_receipter.transform.lossyScale * m_receipter.scale;
			}

            m_sprite.SetActiveWeak(ShouldShow());
		}

		bool  ShouldShow()
        {
			// Unity's bool test on the receipter also treats a destroyed object as absent.
			if (!m_receipter || !m_receipter.gameObject.activeInHierarchy)
				return false;

            return m_receipter.ShouldShow();
        }
	}
}

/*
 * Puts the bound GameObject under this transform at its origin with unit scale, moves it to the
 * game UI layer, and plays "idle" on its Visitor animator.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Grid;

namespace President.Binders
{
	public class ObjectBinder : Binder
	{
		#region Serialize Fields

		[SerializeField] string m_targetPath;

		#endregion

		#region implemnts Binder abstract

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		public override void Refresh()
		{
			var value = GetValue<GameObject>(m_targetPath);
			// A null value leaves the current child as it is.
			if(value == null)
			{
				return;
			}

			value.transform.parent = transform;
            value.transform.localScale = Vector3.one;
			value.transform.localPosition = Vector3.zero;
            value.SetLayerRecursively(LayerManager.GameUI);
			// The object must carry a Visitor component for this call to work.
			value.GetComponent<Visitor>().animator.Play("idle");
		}

		#endregion
	}
}

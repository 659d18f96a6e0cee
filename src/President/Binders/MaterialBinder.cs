/*
 * Assigns a bound Material to this object's renderer on each Refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
	public class MaterialBinder : Binder
	{
		#region SerializeField
		[SerializeField]
		private string m_targetPath;
		#endregion

		#region Overrides to MonoBehaviourScript
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		#endregion
		
		public override void Refresh()
		{
			var material = GetValue<Material>( m_targetPath );
			// Setting sharedMaterial swaps the asset reference without creating a per-renderer
			// material instance.
			renderer.sharedMaterial = material;
		}
	}
}

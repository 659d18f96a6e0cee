/*
 * Turns this object's Renderer on or off from a bound boolean, with an option to invert it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
	public class RendererVisibleBinder : Binder
	{
		#region Private Member
		
		private Renderer m_renderer;
		
		#endregion
		
		#region Serialize Fields
		
		[SerializeField]protected string m_targetPath;
		[SerializeField] protected bool m_reverse;
		
		#endregion
		#region implemnts Binder abstract
		
		protected override void AwakeImpl()
		{
			m_renderer = GetComponent<Renderer>();
		}
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		
		
		/// <summary>
		/// Lets code set the bound path and the inversion instead of the serialized fields.
		/// </summary>
		public void Set(string path, bool reverse)
		{
			m_targetPath = path;
			m_reverse = reverse;
		}
		
		public override void Refresh()
		{
			var value = GetValue<bool>(m_targetPath);
			// XOR with m_reverse: true shows the renderer unless m_reverse is set, which flips the
			// result.
			m_renderer.enabled = value ^ m_reverse;
		}
		
		#endregion
	}
}

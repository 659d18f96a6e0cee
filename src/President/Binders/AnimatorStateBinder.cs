/*
 * Reads an integer from the binding context at a configurable path and writes it into an Animator
 * integer parameter named by m_stateName.
 */
namespace President.Binders
{
	using UnityEngine;
	using System.Collections.Generic;
	
	public class AnimatorStateBinder : Binder
	{
		[SerializeField]
		private string m_targetPath;
		
		[SerializeField]
		private string m_stateName;
		
		private Animator animator;
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		
		protected override void AwakeImpl()
		{
			this.animator = this.GetComponent<Animator>();
		}
		
		public void Set(string path)
		{
			m_targetPath = path;
		}
		
		public override void Refresh()
		{
			var value = GetValue<int>(m_targetPath);
			// The value is always read, but it is only applied when an Animator was found in
			// AwakeImpl and the object is active in the hierarchy.
			if (this.animator && gameObject.activeInHierarchy)
			{
				animator.SetInteger(m_stateName, value);
			}
		}
	}
}

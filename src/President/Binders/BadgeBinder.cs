/*
 * Shows a numeric badge for an integer path and hides its background at zero or below. It drives
 * Animator parameters: an "Updated" trigger when the value rises and a "Checked" flag when a
 * second check value rises. The previous values are kept in fields so those increases can be
 * detected.
 */
namespace President.Binders
{
	using UnityEngine;
	using System.Collections.Generic;
	
	public class BadgeBinder : Binder
	{
		[SerializeField]
		protected string m_targetPath;
		
		[SerializeField]
		protected string m_checkTargetPath;
		
		[SerializeField]
		protected string m_format = "{0}";
		
		[SerializeField]
		protected tk2dBaseSprite m_background;
		
		public Color m_color = Color.red;
		
		private tk2dTextMesh m_text;
		
		private int m_value;
		
		private int m_check;
		
		private Animator m_animator;
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		
		protected override void AwakeImpl()
		{
			m_text = GetComponentInChildren<tk2dTextMesh>();
			m_animator = GetComponent<Animator>();
		}
		
		public override void Refresh()
		{
			// Inactive badges skip the read entirely, so a rise that happens while hidden is
			// compared with the last value seen while active.
			if (!gameObject.activeInHierarchy) {
				return;
			}
			var value = GetValue<int>(m_targetPath);
			
			var value_check = GetValue<int>(m_checkTargetPath);
			
			// This early return leaves m_value and m_check unchanged, so with a stored 3, a drop
			// to 0 and then a 2, the check 2 > 3 fails and no "Updated" trigger fires.
			if (value <= 0) {
				this.m_background.gameObject.SetActive(false);
				return;
			}
			
			this.m_background.gameObject.SetActive(true);
			if (value > m_value)
			{
				m_animator.SetTrigger("Updated");
				m_animator.SetBool("Checked",false);
			}
			if(value_check > m_check) {
				m_animator.SetBool("Checked",true);
			}
			
			m_value = value;
			m_check = value_check;
			m_animator.SetInteger("Value", m_value);
			m_text.SetText(string.Format(m_format, m_value), string.Empty);
		}
		
		protected void Update()
		{
			// Every frame the background colour is forced back to m_color, which overrides colour
			// changes made elsewhere.
			if (m_background.color != m_color)
			{
				m_background.color = m_color;
			}
		}
	}
}

/*
 * Slides this object between an open and a closed local position whenever a bound boolean changes.
 * Refresh compares the bound value with the stored state and starts a linear tween only when they
 * differ.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Tweening;

namespace President.Binders
{
	public class LocalPositionTweenBinder : Binder
	{
		#region SerializeField
		[SerializeField]
		protected string m_targetPath;
		
		/// <summary>
		/// Initial state from the inspector; a Refresh that reads the same value does nothing.
		/// </summary>
		[SerializeField]
		protected bool m_opened;
		[SerializeField]
		protected float m_duration;
		[SerializeField]
		protected Vector3 m_openPosition;
		[SerializeField]
		protected Vector3 m_closePosition;
		#endregion
		#region Protected variable
		#endregion
		#region MonoBehaviour
		protected override void AwakeImpl()
		{
		}
		#endregion

		#region Overrides to MonoBehaviourScript

		#endregion
		#region iBinder
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		
		public void Set( string path )
		{
			m_targetPath = path;
		}
		
		public override void Refresh()
		{
			var opened = GetValue<bool>( m_targetPath );
			
			if( opened == m_opened )
				return;
			
			m_opened = opened;
			
			// The tween starts from the current position, so a reversal mid-slide continues from
			// where the object is.
			var start = transform.localPosition;
			var end = opened ? m_openPosition : m_closePosition;
			
			this.Tween01( m_duration, x => 
			{       
				transform.localPosition = Vector3.Lerp( start, end, x );
			}, Methods.linear );
		}
		#endregion
	}
}

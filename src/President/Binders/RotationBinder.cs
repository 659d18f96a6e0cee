/*
 * Rotates this transform about Z from a bound number that is first converted to int.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
	public class RotationBinder : Binder
	{
		#region Serialize Fields

		[SerializeField]string m_targetPath;
		[SerializeField]float m_baseValue;
		[SerializeField]float m_degreePerValue;
		
		#endregion

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		protected override void AwakeImpl()
		{
		}

		public override void Refresh()
		{
			int value = (int)GetValue(m_targetPath);
			// Example: a value of 10, base 4 and 2 per degree give 3 degrees. A m_degreePerValue
			// of 0 makes the result non-finite.
			var degree = (value - m_baseValue) / m_degreePerValue;
			transform.localEulerAngles = new Vector3(0, 0, degree);
		}
	}
}

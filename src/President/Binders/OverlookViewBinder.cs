/*
 * Redraws an OverlookView from a bound sequence of positions and colors. Each refresh clears the
 * plot and then plots every point again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
	public class OverlookViewBinder : Binder
	{
		#region Serialize Fields

		[SerializeField]string m_targetPath;

		#endregion

		#region Private Member

		President.Grid.OverlookView m_overlook;

		#endregion

		#region implemnts Binder abstract

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		protected override void AwakeImpl()
		{
			m_overlook = GetComponent<President.Grid.OverlookView>();
		}

		public override void Refresh()
		{
			// A value of any other type gives null through "as", and then nothing is redrawn.
			var value = GetValue(m_targetPath) as IEnumerable<STuple<Vector2, Color>>;
			if(value != null)
			{
				// The manipulator is disposed by using, so it is released even if plotting throws.
				using(var manipulator = m_overlook.Manipulate())
				{
					manipulator.Clear();

					foreach(var p in value)
					{
						manipulator.Plot(p.first, p.second);
					}
				}
			}
		}

		#endregion
	}
}

/*
 * Ground provider that reports NORMAL for every cell and ignores the coordinates, for callers that
 * have no ground information.
 */
using System;
using UnityEngine;

namespace President.Models
{
	public class NullGroundInformationProvider : IGroundInformationProvider
	{
		#region IGroundInformationProvider impliments

        /// <param name="x">Column Index</param>
        /// <param name="y">Row Index</param>
        GroundType IGroundInformationProvider.GetAt(int x, int y)
		{
			return GroundType.NORMAL;
		}

		#endregion
	}
}

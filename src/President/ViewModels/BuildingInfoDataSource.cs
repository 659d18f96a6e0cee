/*
 * Two DataSource subclasses whose Generate overrides return empty sequences for every user.
 */
using System.Collections.Generic;
using President.Grid;
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
	class Resource : DataSource
	{
		/// <summary>
		/// Yields no points, as Support does.
		/// </summary>
		public override IEnumerable<STuple<Vector2, Color>> Generate(UserModel user)
		{
			yield break;
		}
	}

	class Support : DataSource
	{
		/// <summary>
		/// The yield break gives callers an empty enumerable, never null.
		/// </summary>
		public override IEnumerable<STuple<Vector2, Color>> Generate(UserModel user)
		{
			yield break;
		}
	}
}

/*
 * Response holding the user's buildings under the buildings key, exposed read-only.
 */
using UnityEngine;

namespace President.Models
{
	public class UserShowModel
	{
		[SerializableField("buildings")]
		private Buildings m_buildings;

		public Buildings buildings {
			get {
				return m_buildings;
			}
		}
	}
}

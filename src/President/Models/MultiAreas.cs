/*
 * A collection of area models adding nothing beyond CollectionManager.
 */
using President.Grid;
using UnityEngine;

namespace President.Models
{
	public class MultiAreas : CollectionManager<AreaModel>
	{
		public MultiAreas() : base()
		{
		}
	}
}

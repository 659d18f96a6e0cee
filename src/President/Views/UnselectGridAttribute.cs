/*
 * When applied to a panel, clears the grid's current selection, but only if a grid input exists
 * and has something selected.
 */
using UnityEngine;

namespace President.Views
{

	public class UnselectGridAttribute : PanelAttribute
	{

		public UnselectGridAttribute() { }

		public override void Apply(Panel panel)
		{
			if (SingletonBehaviour<Grid.GridInput>.Instance != null && SingletonBehaviour<Grid.GridInput>.Instance.selected)
			{
				SingletonBehaviour<Grid.GridInput>.Instance.Unselect();
			}
		}

	}

}

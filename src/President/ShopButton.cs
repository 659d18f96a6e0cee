/*
 * On each click of the Button on this object, reports one ViewPageCondition step to the current
 * user's missions, when that user has missions.
 */
using UnityEngine;

namespace President
{
	public class ShopButton : SingletonBehaviour<ShopButton>
	{
		/// <summary>
		/// Called on Awake.
		/// </summary>
		void Awake()
		{
			GetComponent<Button>().OnClicked += () =>
			{
				if (Grid.GridFacade.Instance.currentUser.missions != null)
				{
					Grid.GridFacade.Instance.currentUser.missions.CheckCondition<global::President.Models.ViewPageCondition>(null, 1);
				}
			};
		}
	}
}

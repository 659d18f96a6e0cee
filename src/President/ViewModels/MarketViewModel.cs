using UnityEngine;
using Building = President.Models.BuildingModel;
using ItemModel = President.Models.ItemModel;


namespace President.ViewModels
{
	public class MarketViewModel : BasicViewModel
	{
		public  MarketViewModel( Models.UserModel user, Building build ) {}
	}
}

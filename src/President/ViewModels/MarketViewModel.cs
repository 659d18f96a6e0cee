using UnityEngine;
using Model = President.Models.Model;
using Level = President.Models.LevelModel;
using City = President.Models.CityModel;
using Building = President.Models.BuildingModel;
using ItemModel = President.Models.ItemModel;
using DeliveryItemModel = President.Models.Defs.DeliveryItemModel;
using MiningItemModel = President.Models.MiningItemModel;
using GoldExchange = President.Models.Defs.GoldExchangeItemOptionDef;
using SpriteRepresentation = President.SpriteRepresentation;
using ItemThrowing = President.Models.Items.ItemThrowing;


namespace President.ViewModels
{
	public class MarketViewModel : BasicViewModel
	{
		public  MarketViewModel( Models.UserModel user, Building build ) {}
	}
}

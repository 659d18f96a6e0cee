/*
 * Builds the text and figures that describe a building for info panels from any
 * IHasBuildingParameter, taking the definition from its building parameter. A private
 * classification gives each building one category, and the numeric itemType, the description text
 * and some formatted figures follow from it. Set can be called again to rebind to other data.
 * Passing null clears the definition, so properties that check it return empty text or null. The
 * remaining properties read coin, electricity, water, people and level figures straight from the
 * parameter, and OnInfo opens a fuller window for the same data.
 */
using President.Models;
using President.Models.Defs;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Views;

namespace President.ViewModels
{
	public class BuildingDescriptionViewModel : ViewModel
	{	
		protected BuildingDef m_def = null;
		protected IHasBuildingParameter m_parameter = null;
		
		public BuildingDescriptionViewModel(ViewModel vm, IHasBuildingParameter data) : base(vm)
		{
			Set(data);
		}
		
		public void Set(IHasBuildingParameter data)
		{
			// The cached definition is what the null guards below test.
			m_def = data != null ? data.buildingParam.building : null;
			m_parameter = data;
		}
		
#region View

		/// <summary>
		/// itemType exposes this order as an integer, NONE = 0 through OTHER = 8, so reordering
		/// changes what the view receives.
		/// </summary>
		enum Type {
			NONE,
			HOUSE,
			BUSINESS,
			PRODUCE,
			GENERATE,
			PARK,
			ELECTRICITY,
			WATER,
			OTHER,
		}
		
		/// <summary>
		/// Checks run in a fixed precedence: a building that both produces items and supplies
		/// people is classed as PRODUCE.
		/// </summary>
		Type GetType(){
			if (m_def == null) {
				return Type.NONE;
			}
			if (m_parameter.HasProductItem ()) {
				return Type.PRODUCE;
			}
			if (m_parameter.HasGenerateItem ()) {
				return Type.GENERATE;
			}
			if (m_parameter.IsPeopleSupplier()) {
				return Type.HOUSE;
			}
			if (m_parameter.IsCoinSupplier ()) {
				return Type.BUSINESS;
			}
			if (m_parameter.IsElectricitySupplier ()) {
				return Type.ELECTRICITY;
			}
			if(m_parameter.IsWaterSupplier()){
				return Type.WATER;
			}
			// Only non-suppliers reach this; any nonzero people effect, positive or negative,
			// counts as PARK.
			if (m_parameter.GetPeople () != 0) {
				return Type.PARK;
			}
			return Type.OTHER;
		}
		
		public int itemType {
			get {
				return (int)GetType ();
			}
		}
		
		public string name {
			get {
				return m_def != null ? m_def.name : string.Empty;
			}
		}
		
		public string description {
			get {
				// PRODUCE and NONE have no case and fall through to an empty string.
				switch (GetType()) {
				case Type.HOUSE:
					return string.Format (
						GameString.GetString(Message.Common_msg.STORE_INFO_HOUSE_FORMAT),
						m_parameter.GetPeopleCapacity().ToString("N0"));
				case Type.BUSINESS:
					// First value is coin per minute: 600 coins over 30 minutes gives 20.
					return string.Format (
						GameString.GetString(Message.Common_msg.STORE_INFO_BUSINESS_FORMAT),
						(m_parameter.GetIncreaseCoin () / m_parameter.GetIncreaseTime ().TotalMinutes).ToInt (),
						m_parameter.GetIncreaseCoin ().ToString("N0"));
				case Type.GENERATE:
					// GENERATE was chosen because HasGenerateItem held, so the item is read
					// without a null check here.
					var generateItem = m_parameter.GetGenerateItem ();
					return string.Format (
						GameString.GetString(Message.Common_msg.STORE_INFO_PRODUCT_FORMAT),
						TimeFormatter.FormatTimeSpanForBuildingCategoryInfo (generateItem.time),
						generateItem.count.ToString("N0"));
				case Type.PARK:
					return people;
				case Type.ELECTRICITY:
					return string.Format (
						GameString.GetString(Message.Common_msg.STORE_INFO_ELECTRIC_FORMAT),
						m_parameter.GetElectricity().ToString("N0"));
				case Type.WATER:
					return string.Format(
						GameString.GetString(Message.Common_msg.STORE_INFO_WATER_FORMAT),
						m_parameter.GetWater().ToString("N0"));
				case Type.OTHER:
					return m_def.description;
				}
				
				return string.Empty;
			}
		}
		
		public string coinPerMin {
			get {
				var time = m_parameter.GetIncreaseTime().TotalMinutes;
				var coin = m_parameter.GetIncreaseCoin();
				// Rounded rather than truncated: 650 coins over 60 minutes gives 10.83, shown as
				// 11.
				return ((int)System.Math.Round(coin / time)).ToString();
			}
		}
		
		public int maxCoin {
			get {
				return m_parameter.GetIncreaseCoin ().ToInt ();
			}
		}
		
		public SpriteRepresentation generateItemIcon {
			get {
				if (m_def == null) {
					return null;
				}
				var generateItem =  m_parameter.GetGenerateItem();
				
				// Null when the building generates nothing, so the view can hide the icon.
				if (generateItem == null) {
					return null;
				}
				return generateItem.item.icon;
			}
		}

		public IEnumerable<SpriteRepresentation> produceItemIcons {
			get {
				return m_parameter.GetProductItems().Select(p => p.item.icon);
			}
		}
		
		public string people {
			get {
				var format = GameString.GetString(Message.Common_msg.BUILDING_IFNO_PEOPLE);
				// Sign is always shown: 1200 becomes "+1,200", -5 becomes "-5", and 0 becomes
				// "±0".
				var people = m_parameter.GetPeople().ToString("+#,0;-#,0;±0");
				
				return string.Format(format, people);
			}
		}
		
		public bool isPositivePeople {
			get {
				// Zero counts as positive here.
				return m_parameter.GetPeople () >= 0;
			}
		}
		
		public int peopleCapacity {
			get {
				return m_parameter.GetPeopleCapacity ();
			}
		}
		
		public string coin {
			get {
				return m_parameter.GetIncreaseCoinPerMin ().ToInt ().ToString ();
			}
		}
		
		public int coinCapacity {
			get {
				return m_parameter.GetIncreaseCoin ().ToInt ();
			}
		}
		
		public int generateNum {
			get {
				// Only the first generated item's count is used; zero when there is none.
				var generateItem = m_parameter.GetGenerateItems().FirstOrDefault();
				
				if (generateItem == null) {
					return 0;
				}
				
				return generateItem.count;
			}
		}

		public int electricity {
			get {
				return m_parameter.GetElectricity ();
			}
		}
		
		public int needElectricity {
			get {
				return m_parameter.GetNeedElectricity ();
			}
		}

		public int water {
			get {
				return m_parameter.GetWater ();
			}
		}
		
		public int needWater {
			get {
				return m_parameter.GetNeedWater ();
			}
		}

		public string needPowerDesc {
			get {
				if (m_def == null) {
					return string.Empty;
				}
				
				return string.Format(
					GameString.GetString(Message.Common_msg.BUILDING_INFO_REQ_ELECTRIC_FORMAT), 
					m_parameter.GetNeedElectricity());
			}
		}
		
		public string needWaterDesc {
			get {
				if (m_def == null) {
					return string.Empty;
				}
				
				return string.Format(
					GameString.GetString(Message.Common_msg.BUILDING_INFO_REQ_WATER_FORMAT), 
					m_parameter.GetNeedWater());
			}
		}
		
		public string level {
			get {
				// For example, level 3 of 5 reads "3/5".
				return string.Format("{0}/{1}", m_parameter.GetLevel(), m_parameter.GetMaxLevel());
			}
		}

		public bool isLevelMax {
			get {
				return m_parameter.GetLevel () == m_parameter.GetMaxLevel ();
			}
		}

#endregion
		
#region Actions
		public void OnInfo()
		{			
			// A new window model is built on each call for the current parameter data.
			var vm = new InfoWindowViewModel(m_parameter);
			PanelManager.Instance.Show<BasicPanel>("InfoWindowPanel", vm);
		}
#endregion
	}
}

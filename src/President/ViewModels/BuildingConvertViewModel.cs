/*
 * Backs the screen that converts stored buildings into rewards. The plus, minus and slider actions
 * change the chosen conversion count, then mark the model dirty so the view refreshes. The reward
 * list comes from the building definition; in multiplayer sessions it drops gold, battle point and
 * metal bar rewards, and that same list drives the item rows, the capacity checks and the rewards
 * handed out. Pressing convert checks item storage and then building storage. Each check either
 * stops with an alert in multiplayer or records the overflow, and only then does a confirmation
 * panel appear whose OK grants the rewards and raises OnConvert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using Singleton = Singleton<ExpStarController>;
using President.Views;

namespace President.ViewModels
{
	public class BuildingConvertViewModel : ViewModel
	{
		StorageBuildingModel m_model = null;
		UserModel m_user = null;
		/// <summary>
		/// Number of buildings to convert, starting at one. The plus button caps it at the stored
		/// count; the slider sets it from its ratio times that count.
		/// </summary>
		int m_convertCount = 1;

		public BuildingConvertViewModel(StorageBuildingModel building, UserModel user)
		{
			m_model = building;
			m_user = user;
		}

		/// <summary>
		/// Receives the building, the chosen count and the overflow rewards; the empty default lets
		/// it be raised without a null check.
		/// </summary>
		public event Action<StorageBuildingModel, int, List<Reward>> OnConvert = (b, i, l) => { };

		List<Reward> convertItems {
			get {
				// In multiplayer, gold, battle point and metal bar rewards are filtered out;
				// otherwise the definition's list is returned as is.
				return Session.current.isMulti ? 
					m_model.building.convertItems
						.Where(item => !(item is GoldReward) && !(item is BattlePointReward) && !item.IsMetalBar())
						.ToList() :
					m_model.building.convertItems;
			}
		}

		public bool isLevelMax {
			get {
				return m_model.building.level == m_model.building.GetMaxLevel();
			}
		}

		public string buildingLevel {
			get {
				return m_model.building.level + "/" + m_model.building.GetMaxLevel();
			}
		}

		public string buildingName {
			get {
				return m_model.building.building.name;
			}
		}

		public SpriteRepresentation buildingSprite {
			get {
				return m_model.building.building.icon;
			}
		}

		public IEnumerable<BuildingConvertItemViewModel> items {
			get {
				// Rows are built anew on each read so they carry the current count; at most four
				// rewards are shown.
				return convertItems
						.Select(m => new BuildingConvertItemViewModel(m, m_convertCount, m_user))
						.Take(4);
			}
		}

		public int buildingCount {
			get {
				return (int)m_model.count;
			}
		}

		public int convertCount {
			get {
				return m_convertCount;
			}
		}

		public float convertCountRatio {
			get {
				// For example, 3 chosen out of 12 stored gives 0.25.
				return (float)convertCount / (float)buildingCount;
			}
		}

#region Actions
		protected void OnClickPlus()
		{
			if (m_convertCount < (int)m_model.count) {
				++m_convertCount;
			}
			SetDirty();
		}

		protected void OnClickMinus()
		{
			if (m_convertCount > 0) {
				--m_convertCount;
			}
			SetDirty();
		}

		protected void OnSlideMove(object value)
		{
			// For example, a slider value of 0.4 with 7 stored buildings gives RoundToInt(2.8) =
			// 3.
			m_convertCount = UnityEngine.Mathf.RoundToInt((float)value * (int)m_model.count);
			SetDirty();
		}

		protected void OnClickConvertButton()
		{
			if (m_convertCount <= 0 || convertItems == null) {
				return;
			}

			var toPresentReward = new List<Reward> ();

			// The item check runs first, and the short-circuit skips the building check when it
			// aborts; both append to the same overflow list.
			if (CheckItemStorageCapacity (toPresentReward) ||
			    CheckBuildingStorageCapacity(toPresentReward)) {
				return;
			}

			ConvertStart (toPresentReward);
		}


		bool CheckBuildingStorageCapacity(List<Reward> toPresentReward) {
			var total = convertItems.Where(m=> m is BuildingReward)
				.Select(m => m.GetAmount (m_user))
				.Sum () * m_convertCount;
			// For example, 95 stored, capacity 100 and 10 incoming gives an overflow of 5.
			var over = m_user.storageBuildings.GetCount () + total - m_user.storageBuildings.capacity;
			if (over > 0) {
				if (Session.current.isMulti) {
					var message = GameString.GetString (Message.Common_msg.STORAGE_ALERT_LIMIT_ERROR);
					GameUI.Instance.ShowAlertDialog (message, () => {});
					return true;
				}
				// Overflow is taken from the last building rewards first, each capped at its own
				// total for the chosen count, until the excess is covered.
				foreach (var convert in convertItems.OfType<BuildingReward>().Reverse()) {
					if (over <= 0)
						break;

					var reward = new BuildingReward ();
					reward.building = convert.building;
					// With over = 5 and a reward of 2 per building at count 4, this takes min(5,
					// 8) = 5.
					reward.value = Math.Min (over, (int)convert.value * m_convertCount);
					toPresentReward.Add (reward);
					over -= reward.value;
				}
			}
			return false;
		}

		bool CheckItemStorageCapacity(List<Reward> toPresentReward) {
			var total = convertItems.Where(m=> m is ItemReward)
				.Select(m => m.GetAmount (m_user))
				.Sum () * m_convertCount;
			var over = m_user.items.GetCount () + total - m_user.items.capacity;
			if (over > 0) {
				if (Session.current.isMulti) {
					var message = GameString.GetString (Message.Common_msg.STORAGE_ALERT_LIMIT_ERROR);
					GameUI.Instance.ShowAlertDialog (message, () => {});
					return true;
				}
				// Same trimming as for buildings: walk item rewards from the end until the excess
				// reaches zero.
				foreach (var convert in convertItems.OfType<ItemReward>().Reverse()) {
					if (over <= 0)
						break;
					
					var reward = new ItemReward ();
					reward.item = convert.item;
					reward.value = Math.Min (over, (int)convert.value * m_convertCount);
					toPresentReward.Add (reward);
					over -= reward.value;
				}
			}
			return false;
		}

		#endregion

		private void ConvertStart(List<Reward> toPresentReward)
		{
			// Nothing is granted until OK is pressed; the overflow list computed earlier is
			// captured for the event.
			PanelManager.Instance.Show<PanelGeneralConfirm>("GeneralConfirmPanel",p=>
			{
				p.message = GameString.GetString(Message.Common_msg.CONFIRM_CONVERT_BUILDING);
				p.OnOk += () =>
				{
					foreach (var item in convertItems)
					{
						Singleton.I.AddReward(GameUI.Instance.GUICamera.transform, item, true);
					}
					OnConvert(m_model, m_convertCount, toPresentReward);
				};
			});
		}
	}
}

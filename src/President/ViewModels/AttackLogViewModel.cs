/*
 * Summarises a list of attack logs. It sums coin and development points across all entries,
 * exposes the first three entries as item view models, and merges every robbed item by item id,
 * paged ten at a time. Replay and revenge requests from an entry are forwarded as OnReplay with
 * the attack id and OnRevenge with the attacker's user id. GoNextPage cycles the merged item pages
 * and marks the view model dirty.
 */
namespace President.ViewModels
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using President.Models;
	using President.Models.Apis.Attack;

	public class AttackLogViewModel : ViewModel
	{
		List<AttackLogModel> m_model;
		List<ItemReward> m_robbedItems;
		private const int ITEM_COUNT_PER_PAGE = 10;
		private int currentPage = 0;
		public event Action<int> OnReplay;
		public event Action<int> OnRevenge;
		public event Command GoNextPage;
		public Command OnOk = new Command(() => { });
		public AttackLogViewModel(List<AttackLogModel> model)
		{
			m_model = model;

			// Only ItemReward entries are merged, so other reward kinds in the logs never reach
			// the robbed list.
			var allItems = model.SelectMany(x => x.items).OfType<ItemReward>();
			var robbedItemsDictionary = new Dictionary<int, ItemReward>();

			foreach (ItemReward itemReward in allItems)
			{
				if (robbedItemsDictionary.ContainsKey(itemReward.item.id) == true)
				{
					var existIItemReward = robbedItemsDictionary[itemReward.item.id];
					existIItemReward.value += itemReward.value;
				}
				else
				{
					// A new ItemReward is stored so that later additions go to this copy. For
					// example, two logs that each hold 3 of item 5 become one entry with a value
					// of 6.
					var newItemReward = new ItemReward();
					newItemReward.item = itemReward.item;
					newItemReward.value = itemReward.value;

					robbedItemsDictionary.Add(itemReward.item.id, newItemReward);
				}
			}

			m_robbedItems = robbedItemsDictionary.Values.ToList();

			GoNextPage += onNextPage;
		}

		// model
		public IEnumerable<AttackLogItemViewModel> logList
		{
			// Only the first three logs are shown. OnReplay and OnRevenge need subscribers before
			// an entry's command fires, because the lambdas invoke them directly.
			get { return m_model.Take(3).Select(m => new AttackLogItemViewModel(m, () => OnReplay(m.userAttackId), () => OnRevenge(m.user.id))); }
		}
		public int coin
		{
			get { return m_model.Select(x => x.coin).Sum(); }
		}
		public int dp
		{
			get { return m_model.Select(x => x.developPoint).Sum(); }
		}
		public Color dpColor
		{
			// The colour is green only when the summed development points are positive.
			get { return dp <= 0 ? Color.white : Color.green; }
		}
		public bool hasMultiplePages
		{
			get { return m_robbedItems.Count > ITEM_COUNT_PER_PAGE; }
		}

		// controll
		private void onNextPage()
		{
			// Uses the same wrap-around paging as a single entry, with ten items per page.
			int lastPageIndex = (m_robbedItems.Count - 1) / ITEM_COUNT_PER_PAGE;

			if (currentPage >= lastPageIndex)
			{
				currentPage = 0;
			}
			else
			{
				currentPage += 1;
			}

			SetDirty();
		}

		public IEnumerable<BattleRewardViewModel> items
		{
			get { return m_robbedItems.Skip(currentPage * ITEM_COUNT_PER_PAGE).Take(ITEM_COUNT_PER_PAGE).Select(x => new BattleRewardViewModel(x, Session.current.user)); }
		}
	}
}

/*
 * Builds the attack result screen from a finish model. It takes the first coin reward and the
 * first development point reward as amounts for the current user, wraps the remaining rewards as
 * AcquiredItemViewModel objects, and turns the star count into three flags. Total damage is read
 * live from the attacker controller, not from the model.
 */
namespace President.ViewModels
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	using President.Models;
	using President.Models.Apis.Attack;
	public class AttackResultViewModel : ViewModel
	{
		AttackFinishModel m_model;
		int m_coin;
		int m_dp;
		List<AcquiredItemViewModel> m_itemList;
		public Command OnOk;
		public AttackResultViewModel(AttackFinishModel model)
		{
			m_model = model;

			// Only the first reward of each kind is counted. When there is none, the amount stays
			// 0.
			var coinReward = model.rewards.Where(i => i is CoinReward).FirstOrDefault();
			if (coinReward != null)
			{
				m_coin = coinReward.GetAmount(Session.current.user);
			}
			var dpReward = model.rewards.Where(i => i is DevelopmentPointReward).FirstOrDefault();
			if (dpReward != null)
			{
				m_dp = dpReward.GetAmount(Session.current.user);
			}
			var itemRewards = model.rewards.Except(coinReward).Except(dpReward);
			m_itemList = itemRewards.Select(i => new AcquiredItemViewModel(i)).ToList();
		}

		/// <summary>
		/// For example, 2 stars enables star 1 and star 2 but not star 3.
		/// </summary>
		public bool enableStar1 { get { return m_model.stars >= 1; } }
		public bool enableStar2 { get { return m_model.stars >= 2; } }
		public bool enableStar3 { get { return m_model.stars >= 3; } }
		public bool over10Items { get { return m_itemList.Count > 10; } }
		public bool hasItems { get { return m_itemList.Any(); } }
		public int totalDamage
		{
			get
			{
				return AttackerController.I.totalDamage;
			}
		}
		public int coin { get { return m_coin; } }

		// 得た物
		public List<AcquiredItemViewModel> itemList { get { return m_itemList; } }
		public int dp { get { return m_dp; } }
		public int zero { get { return 0; } }
	}

	public class AcquiredItemViewModel : ViewModel
	{
		private Reward m_model;

		public AcquiredItemViewModel(Reward model)
		{
			m_model = model;
		}

		public SpriteRepresentation icon
		{
			get { return m_model.GetIcon(); }
		}

		/// <summary>
		/// The amount is computed on every read, against the current session user.
		/// </summary>
		public int count { get { return m_model.GetAmount(Session.current.user); } }
	}
}

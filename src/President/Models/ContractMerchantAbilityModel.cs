/*
 * Area ability of the COLLECT_LOGOUT_COIN_COMMERCE type with an empty area. It is not deletable
 * until InitialInvoke runs. That call collects merchant coin for the session user when any
 * available coin-supplier building has finished collecting, and then marks the ability deletable
 * in either case.
 */
using System;
using System.Linq;
using President.Networking;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[SubClass(AreaAbilityType.COLLECT_LOGOUT_COIN_COMMERCE)]
	public class ContractMerchantAbilityModel : AreaAbilityModel
	{
		/// <summary>
		/// Starts false in every new instance and becomes true only inside InitialInvoke.
		/// </summary>
		protected bool m_isDeletable;

		// ===========================================================

		public ContractMerchantAbilityModel()
		{
		}

		public ContractMerchantAbilityModel(DateTime start, DateTime finish, string hash, UserModel user) : base(start, finish, RectArea.Empty, hash, user)
		{
		}

		public override bool isDeletable {
			get { return m_isDeletable; }
		}

		// ===========================================================

		public override void InitialInvoke()
		{
			if(Session.current.user.buildings.userBuildings[Session.current.user].Available().Any(x => x.IsCoinSupplier() && x.GetCollectStatus() == BuildingModel.CollectStatus.COMPLETE)) {
				CollectMerchantCoinActionExtensions.CollectMerchantCoin(Session.current.user, this);
			}
			m_isDeletable = true;     // 死なないとサーバ側でエラーになる。
		}
	}
}

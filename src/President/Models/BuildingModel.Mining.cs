/*
 * Exposes a building's mining data, drawn from the MiningDef for its definition and the session's
 * MiningModel, and starts mining requests. isMining means a MiningDef exists. The model's depth
 * chooses the level, and fever lasts while the model has not expired. StartMining sends one
 * request at a time: isMiningRequest blocks repeat calls until the server callback clears it. The
 * callback then spends one of the item, resets the mining time, publishes owner rewards when there
 * are any, and emits MINING.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;
using Core;

namespace President.Models
{
	public partial class BuildingModel {
		/// <summary>
		/// 採掘定義情報を取得する
		/// </summary>
		public MiningDef miningDef {
			get {
				return MiningDef.Get(def);
			}
		}

		/// <summary>
		/// 採掘施設のレベル情報を取得する
		/// </summary>
		public MiningLevelDef miningLevel {
			get {
				// Null for non-mining buildings; the level is picked by the current model's depth.
				return this.isMining ? this.miningDef.GetLevel(this.miningModel.depth) : null;
			}
		}

		/// <summary>
		/// 採掘施設か否か
		/// </summary>
		public bool isMining {
			get {
				return this.miningDef != null;
			}
		}

		/// <summary>
		/// 採掘対象物品情報
		/// </summary>
		public List<ItemDef> miningItems {
			get {
				return miningDef.miningItems;
			}
		}

		/// <summary>
		/// 採掘施設の名称情報を返す
		/// </summary>
		public string miningBuildingName {
			get {
				// Needs a mining building, since miningLevel is null otherwise.
				return miningLevel.name;
			}
		}

		/// <summary>
		/// 採掘モデル取得
		/// </summary>
		public MiningModel miningModel {
			get {
				return Session.current.minings.GetFromBuildingModel(this);
			}
		}

		/// <summary>
		/// フィーバー状態か否か
		/// </summary>
		public bool isMiningFever {
			get {
				if (this.miningModel == null)
					return false;
				return this.miningModel.isExpired == false;
			}
		}

		/// <summary>
		/// フィーバー残り時間
		/// </summary>
		public TimeSpan mininingFeverRemainingTime
		{
			get
			{
				// Remaining fever time is end time minus now; it is zero when there is no model or
				// the model has expired.
				return this.isMiningFever ? 
					this.miningModel.endFeverAt - TimeProvider.time :
					TimeSpan.Zero;
			}
		}

		bool isMiningRequest;
		/// <summary>
		/// 採掘開始
		/// </summary>
		public void StartMining(ItemDef item, bool useGold) {
			// Only items in the definition's mining list are accepted; any other item, or a
			// request still pending, makes the call do nothing.
			if(this.miningItems.Contains(item) && !this.isMiningRequest) {
				this.isMiningRequest = true;
				//採掘を開始
				global::Singleton<HttpManager>.Current.Mining(item.id, Session.current.self.id, this.hash, useGold, (res) => {
					this.isMiningRequest = false;
					// The item is removed from the local inventory only after the server answers.
					Session.current.user.items.Sub(Def<ItemDef>.Get(item.id), 1u);
					var model = Session.current.minings.GetFromBuildingModel(this);
					model.SetMiningTime();
					if (!res.ownerRewards.IsNullOrEmpty()) {
						MiningRewardExtensions.MiningRewardPublish(Session.current.user, res, this);
					}
					this.Emit(BuildingModel.EventType.MINING, res);
				});
			}
		}
	}
}

/*
 * Runs a building's active skill that force-cancels buyouts on a given list of buildings. The
 * constructor takes building hashes and looks up each building's latest buyout, recording its hash
 * and, outside team multiplay, its branch version. ExecuteImpl looks up the latest buyout for each
 * hash again at execution time, removes it from the session and reports the cancel through
 * BuyoutForceCanceled. It then starts the caster's cool time and emits SKILL_INVOKE.
 */
using President.Models.Skills;
using System.Collections.Generic;
using System;
using UnityEngine;
using President.Grid;

namespace President.Models {
	/// <summary>
	/// 範囲内の買収不可状態付与.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_forceCancelBuyout)]
	[MultiPlayAction(isRequiredManage:true)]
	public class CancelBuyoutSkillAction : SingleTargetAction<BuildingModel> {

		//buildingハッシュリスト
		[SerializableField("hashList")]
		protected List<string> m_hashList = new List<string>();

		//buyoutハッシュリスト
		[SerializableField("buyoutHashList")]
		protected List<string> m_buyoutHashList = new List<string>();

		//対象建物のversionリスト
		[SerializableField("versionList")]
		protected List<int> m_versionList = new List<int>();

		//対象secondaryVersionリスト
		[SerializableField("secondaryVersionList")]
		protected List<int> m_secondaryVersionList = new List<int>();

		public CancelBuyoutSkillAction() {
		}

		/// <summary>
		/// Both lists are stored as the same list objects the caller passed in.
		/// </summary>
		public CancelBuyoutSkillAction(BuildingModel building, List<string> hashList, List<int> secondaryVersionList)
			: base(building) {
			m_hashList = hashList;
			m_secondaryVersionList = secondaryVersionList;

			foreach (string hash in m_hashList) {
				// Lookups go through Session.current.user's buildings, not a user argument.
				BuildingModel model = Session.current.user.buildings.GetByHash(hash);
				BuyoutBuildingModel buyoutModel = Session.current.buyouts.GetLatestBuyoutModel(model);
				m_buyoutHashList.Add(buyoutModel.hash);

				// In team multiplay no versions are added, so m_versionList can be shorter than
				// m_hashList.
				if (!Session.current.isTeamMulti) {
					m_versionList.Add(buyoutModel.GetBranch(Session.current.user.buildings).version);
				}
			}

			ForceCancelBuyOut skill = building.def.activeSkill as ForceCancelBuyOut;
		}


		public override bool PrepareImpl(UserModel user) {
			return true;
		}

		public override bool ExecuteImpl(UserModel user) {
			List<BuildingModel> targetBuildings = new List<BuildingModel>();
			// Each hash is resolved to its latest buyout anew here; the buyout hashes recorded in
			// the constructor are not consulted.
			foreach (string hash in m_hashList) {
				//対象リストからbuyout集積部を取得し
				BuildingModel targetModel = Session.current.user.buildings.GetByHash(hash);
				// The latest buyout for the building is removed from the session's buyout
				// collection before the cancel is reported.
				BuyoutBuildingModel buyoutModel = Session.current.buyouts.GetLatestBuyoutModel(targetModel);

				//buyout解除
				currentSession.buyouts.Remove(buyoutModel);

				//ユーザーを取った上で、対象のusers全体を変更する（再入力防止のため）
				Users.Ref target = buyoutModel.GetUser(user.buildings);
				// The building passed on is taken from the buyout's targetHash, not from the hash
				// in the list.
				BuildingModel targetBuilding = buyoutModel.targetHash.GetValue(Session.current.user.buildings);

				user.buildings.BuyoutForceCanceled(targetBuilding, target);
				targetBuildings.Add(targetBuilding);
			}
			currentSession.SetDirty();


			// The caster's cool time starts only after every listed buyout has been processed.
			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);
			SkillInvokeContext context = new SkillInvokeContext(building, targetBuildings, () => { /* NOP: 買収不可状態は時間で判定するためここでの操作は不要. */ }, null);
			user.Emit(UserModel.EventType.SKILL_INVOKE, context);
			return true;
		}
	}

	/// <summary>
	/// UserModel action execution.
	/// </summary>
	public static partial class BuildingActionExtention {
		/// <summary>
		/// アクティブスキル：範囲内にある周りの建物を買収不可の状態にする
		/// </summary>
		public static CancelBuyoutSkillAction forceCancelBuyoutBySkill(this IHasUserExecutor user, BuildingModel building, List<string> hashList, List<int> secondaryVersionList) {
			return UserActionExecutions.Execute(user, new CancelBuyoutSkillAction(building, hashList, secondaryVersionList));
		}
	}
}

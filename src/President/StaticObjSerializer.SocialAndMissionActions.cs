/*
 * Fills forty consecutive keys, 120 through 159, of the shared static typeTable with ClassInfo
 * records for social, surprise, mission, happening, item production and building or skill action
 * models. Each record pairs a class with two lambdas. One builds a fresh instance with the
 * parameterless constructor, and the other builds a typed List of that class from an argument x.
 * Code reading the table can therefore create objects and lists of the right concrete type from a
 * number alone. RegisterTypeTable6 covers keys 120 to 139 and RegisterTypeTable7 covers 140 to
 * 159; the two ranges do not overlap, and both methods only write to the table.
 */
using System.Collections.Generic;
using President;
using UnityEngine;
using System.Reflection.Emit;

namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Writes twenty entries, keys 120 to 139, each through the indexer, so a key that already
		/// holds a ClassInfo is replaced rather than kept.
		/// </summary>
		private static void RegisterTypeTable6(){
			// Key 120 maps to SocialMoveVisitorAction. A reader holding 120 calls constructor to
			// get a new SocialMoveVisitorAction and listConstructor(x) to get a
			// List<SocialMoveVisitorAction> built from x, while type gives the same class where a
			// System.Type is needed.
			typeTable[120] = new ClassInfo{constructor=() => {return new Models.SocialMoveVisitorAction();}, listConstructor=(x) => {return new List<Models.SocialMoveVisitorAction>(x);}, type=typeof(Models.SocialMoveVisitorAction)};
			typeTable[121] = new ClassInfo{constructor=() => {return new Models.SocialOpenCapsulAction();}, listConstructor=(x) => {return new List<Models.SocialOpenCapsulAction>(x);}, type=typeof(Models.SocialOpenCapsulAction)};
			typeTable[122] = new ClassInfo{constructor=() => {return new Models.SocialSendMessageAction();}, listConstructor=(x) => {return new List<Models.SocialSendMessageAction>(x);}, type=typeof(Models.SocialSendMessageAction)};
			typeTable[123] = new ClassInfo{constructor=() => {return new Models.SocialThankYouAction();}, listConstructor=(x) => {return new List<Models.SocialThankYouAction>(x);}, type=typeof(Models.SocialThankYouAction)};
			// Keys 124 to 127 hold the four Surprise action classes. The literal key is the only
			// link between a number and its class in this table, so swapping two of these lines
			// swaps which class each key builds.
			typeTable[124] = new ClassInfo{constructor=() => {return new Models.SurpriseCompleteAction();}, listConstructor=(x) => {return new List<Models.SurpriseCompleteAction>(x);}, type=typeof(Models.SurpriseCompleteAction)};
			typeTable[125] = new ClassInfo{constructor=() => {return new Models.SurpriseOpenAction();}, listConstructor=(x) => {return new List<Models.SurpriseOpenAction>(x);}, type=typeof(Models.SurpriseOpenAction)};
			typeTable[126] = new ClassInfo{constructor=() => {return new Models.SurpriseSendAction();}, listConstructor=(x) => {return new List<Models.SurpriseSendAction>(x);}, type=typeof(Models.SurpriseSendAction)};
			typeTable[127] = new ClassInfo{constructor=() => {return new Models.SurpriseTapAction();}, listConstructor=(x) => {return new List<Models.SurpriseTapAction>(x);}, type=typeof(Models.SurpriseTapAction)};
			// Keys 128 to 132 cover the mission action classes. Because each entry is written with
			// its own literal key, adding a class here means choosing an unused key rather than
			// shifting the keys that follow.
			typeTable[128] = new ClassInfo{constructor=() => {return new Models.DeliveryMissionAction();}, listConstructor=(x) => {return new List<Models.DeliveryMissionAction>(x);}, type=typeof(Models.DeliveryMissionAction)};
			typeTable[129] = new ClassInfo{constructor=() => {return new Models.FinishMissionAction();}, listConstructor=(x) => {return new List<Models.FinishMissionAction>(x);}, type=typeof(Models.FinishMissionAction)};
			typeTable[130] = new ClassInfo{constructor=() => {return new Models.StartMissionAction();}, listConstructor=(x) => {return new List<Models.StartMissionAction>(x);}, type=typeof(Models.StartMissionAction)};
			typeTable[131] = new ClassInfo{constructor=() => {return new Models.UpdateLastPeopleAction();}, listConstructor=(x) => {return new List<Models.UpdateLastPeopleAction>(x);}, type=typeof(Models.UpdateLastPeopleAction)};
			typeTable[132] = new ClassInfo{constructor=() => {return new Models.UpdateMissionAction();}, listConstructor=(x) => {return new List<Models.UpdateMissionAction>(x);}, type=typeof(Models.UpdateMissionAction)};
			// Key 133 is CollectMobAction and key 134 is SocialMobRewardNotifyAction; they sit
			// between the mission keys and the MoveHappening keys.
			typeTable[133] = new ClassInfo{constructor=() => {return new Models.CollectMobAction();}, listConstructor=(x) => {return new List<Models.CollectMobAction>(x);}, type=typeof(Models.CollectMobAction)};
			typeTable[134] = new ClassInfo{constructor=() => {return new Models.SocialMobRewardNotifyAction();}, listConstructor=(x) => {return new List<Models.SocialMobRewardNotifyAction>(x);}, type=typeof(Models.SocialMobRewardNotifyAction)};
			// Keys 135 to 139 start the MoveHappening classes, which continue in
			// RegisterTypeTable7 at 140 to 142. The group of eight classes spans both methods, so
			// both must have run before all eight can be looked up.
			typeTable[135] = new ClassInfo{constructor=() => {return new Models.MoveHappeningCompleteAction();}, listConstructor=(x) => {return new List<Models.MoveHappeningCompleteAction>(x);}, type=typeof(Models.MoveHappeningCompleteAction)};
			typeTable[136] = new ClassInfo{constructor=() => {return new Models.MoveHappeningCreateAction();}, listConstructor=(x) => {return new List<Models.MoveHappeningCreateAction>(x);}, type=typeof(Models.MoveHappeningCreateAction)};
			typeTable[137] = new ClassInfo{constructor=() => {return new Models.MoveHappeningDestroyEndAction();}, listConstructor=(x) => {return new List<Models.MoveHappeningDestroyEndAction>(x);}, type=typeof(Models.MoveHappeningDestroyEndAction)};
			typeTable[138] = new ClassInfo{constructor=() => {return new Models.MoveHappeningDestroyStartAction();}, listConstructor=(x) => {return new List<Models.MoveHappeningDestroyStartAction>(x);}, type=typeof(Models.MoveHappeningDestroyStartAction)};
			// Key 139 is the last slot this method fills; the next key, 140, is written by
			// RegisterTypeTable7.
			typeTable[139] = new ClassInfo{constructor=() => {return new Models.MoveHappeningFailedAction();}, listConstructor=(x) => {return new List<Models.MoveHappeningFailedAction>(x);}, type=typeof(Models.MoveHappeningFailedAction)};
		}
		/// <summary>
		/// Writes the next twenty entries, keys 140 to 159, in the same record shape, replacing any
		/// entry already stored under those keys.
		/// </summary>
		private static void RegisterTypeTable7(){
			typeTable[140] = new ClassInfo{constructor=() => {return new Models.MoveHappeningMoveAction();}, listConstructor=(x) => {return new List<Models.MoveHappeningMoveAction>(x);}, type=typeof(Models.MoveHappeningMoveAction)};
			typeTable[141] = new ClassInfo{constructor=() => {return new Models.MoveHappeningMoveDestoryedAction();}, listConstructor=(x) => {return new List<Models.MoveHappeningMoveDestoryedAction>(x);}, type=typeof(Models.MoveHappeningMoveDestoryedAction)};
			typeTable[142] = new ClassInfo{constructor=() => {return new Models.MoveHappeningSupportAction();}, listConstructor=(x) => {return new List<Models.MoveHappeningSupportAction>(x);}, type=typeof(Models.MoveHappeningSupportAction)};
			// Key 143, FinishMiniMissionAction, sits apart from the mission classes at 128 to 132,
			// so mission-related classes do not occupy one contiguous key range.
			typeTable[143] = new ClassInfo{constructor=() => {return new Models.FinishMiniMissionAction();}, listConstructor=(x) => {return new List<Models.FinishMiniMissionAction>(x);}, type=typeof(Models.FinishMiniMissionAction)};
			// Keys 144 to 146 hold three item-collection classes, each with its own factories. A
			// list built through key 145 is a List<CollectItemAction> and not a
			// List<CollectItemOfflineAction>, even though the names are close.
			typeTable[144] = new ClassInfo{constructor=() => {return new Models.CollectItemOfflineAction();}, listConstructor=(x) => {return new List<Models.CollectItemOfflineAction>(x);}, type=typeof(Models.CollectItemOfflineAction)};
			typeTable[145] = new ClassInfo{constructor=() => {return new Models.CollectItemAction();}, listConstructor=(x) => {return new List<Models.CollectItemAction>(x);}, type=typeof(Models.CollectItemAction)};
			typeTable[146] = new ClassInfo{constructor=() => {return new Models.TutorialCollectItemAction();}, listConstructor=(x) => {return new List<Models.TutorialCollectItemAction>(x);}, type=typeof(Models.TutorialCollectItemAction)};
			typeTable[147] = new ClassInfo{constructor=() => {return new Models.FinishProductItemAction();}, listConstructor=(x) => {return new List<Models.FinishProductItemAction>(x);}, type=typeof(Models.FinishProductItemAction)};
			typeTable[148] = new ClassInfo{constructor=() => {return new Models.StartProductItemAction();}, listConstructor=(x) => {return new List<Models.StartProductItemAction>(x);}, type=typeof(Models.StartProductItemAction)};
			// Key 149 builds StartProductItemWithGoldAction, a different class from the
			// StartProductItemAction at 148. The two keys produce different types and cannot stand
			// in for each other.
			typeTable[149] = new ClassInfo{constructor=() => {return new Models.StartProductItemWithGoldAction();}, listConstructor=(x) => {return new List<Models.StartProductItemWithGoldAction>(x);}, type=typeof(Models.StartProductItemWithGoldAction)};
			typeTable[150] = new ClassInfo{constructor=() => {return new Models.UpgradeProductItemAction();}, listConstructor=(x) => {return new List<Models.UpgradeProductItemAction>(x);}, type=typeof(Models.UpgradeProductItemAction)};
			// Keys 151 to 159 hold building-coin, skill and coin-collection action classes and
			// finish this method's range.
			typeTable[151] = new ClassInfo{constructor=() => {return new Models.AreaBuildingBoostCoinAction();}, listConstructor=(x) => {return new List<Models.AreaBuildingBoostCoinAction>(x);}, type=typeof(Models.AreaBuildingBoostCoinAction)};
			typeTable[152] = new ClassInfo{constructor=() => {return new Models.AreaBuildingResetCoinAction();}, listConstructor=(x) => {return new List<Models.AreaBuildingResetCoinAction>(x);}, type=typeof(Models.AreaBuildingResetCoinAction)};
			typeTable[153] = new ClassInfo{constructor=() => {return new Models.AutoCollectOtherSkillAction();}, listConstructor=(x) => {return new List<Models.AutoCollectOtherSkillAction>(x);}, type=typeof(Models.AutoCollectOtherSkillAction)};
			typeTable[154] = new ClassInfo{constructor=() => {return new Models.BoostActiveSkillCoolTimeAction();}, listConstructor=(x) => {return new List<Models.BoostActiveSkillCoolTimeAction>(x);}, type=typeof(Models.BoostActiveSkillCoolTimeAction)};
			typeTable[155] = new ClassInfo{constructor=() => {return new Models.BoostBuildingCompleteTimeAction();}, listConstructor=(x) => {return new List<Models.BoostBuildingCompleteTimeAction>(x);}, type=typeof(Models.BoostBuildingCompleteTimeAction)};
			typeTable[156] = new ClassInfo{constructor=() => {return new Models.CancelBuyoutSkillAction();}, listConstructor=(x) => {return new List<Models.CancelBuyoutSkillAction>(x);}, type=typeof(Models.CancelBuyoutSkillAction)};
			typeTable[157] = new ClassInfo{constructor=() => {return new Models.ChangeBuyoutCoinAction();}, listConstructor=(x) => {return new List<Models.ChangeBuyoutCoinAction>(x);}, type=typeof(Models.ChangeBuyoutCoinAction)};
			typeTable[158] = new ClassInfo{constructor=() => {return new Models.CollectMerchantCoinAction();}, listConstructor=(x) => {return new List<Models.CollectMerchantCoinAction>(x);}, type=typeof(Models.CollectMerchantCoinAction)};
			// Key 159 is the highest key written by either method, so the table must accept keys
			// up to at least 159 for this registration to complete.
			typeTable[159] = new ClassInfo{constructor=() => {return new Models.CollectTaxAction();}, listConstructor=(x) => {return new List<Models.CollectTaxAction>(x);}, type=typeof(Models.CollectTaxAction)};
		}
    }
}

/*
 * Fills two static, type-keyed tables of the partial StaticObjSerializer class with fixed integer
 * values. One group of methods puts 191 tutorial instruction types from President.Tutorial.Defs
 * into typeToId, and gives every one of them the same value, 849. The other group puts asset
 * types, a few support types and game action types into typeToIdDirect. There each type gets its
 * own id, and the ids run without gaps from 1 to 119. None of the methods reads or returns
 * anything, so their whole effect is the state they leave in these two shared fields. Both fields
 * must already hold a table before any of the methods runs, or the first indexer write throws.
 */
namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Registers twenty tutorial types, from ArrowInstruction to BuildingSpriteInstruction, all
		/// under 849. The value is the same for every entry, so reading typeToId back only shows
		/// that a type is in this set, not which one it is. Code that must tell these types apart
		/// has to use the Type key itself. Each write goes through the indexer, so a key that is
		/// already present has its value replaced rather than added twice, and calling the method
		/// again leaves the table as it was.
		/// </summary>
		private static void RegisterTypeToId33()
		{
			// ArrowInstruction and the ArrowOn types below are separate keys. A Type key compared
			// by ordinary equality matches only that exact type, so registering one type here does
			// not cover types derived from it, and each one has to be listed on its own line.
			typeToId[typeof(President.Tutorial.Defs.ArrowInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ArrowOnUIInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ArrowOnStoreCategoryInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ArrowOnStoreItemInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ArrowOnBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ArrowOnSkillBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ArrowOnGridInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ArrowOnBuildingBalloonInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ArrowOnMobInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ClearArrowsInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForDeployAttackerInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.EnterPromotionStateInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.BalloonFalse)] = 849;
			typeToId[typeof(President.Tutorial.Defs.BalloonActive)] = 849;
			typeToId[typeof(President.Tutorial.Defs.BalloonFalseALL)] = 849;
			typeToId[typeof(President.Tutorial.Defs.BalloonActiveALL)] = 849;
			typeToId[typeof(President.Tutorial.Defs.AddBuildTimeInstructions)] = 849;
			typeToId[typeof(President.Tutorial.Defs.AddActiveSkillTimeInstructions)] = 849;
			typeToId[typeof(President.Tutorial.Defs.BuildingEffectInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.BuildingSpriteInstruction)] = 849;
		}

		/// <summary>
		/// Adds twenty more tutorial types, from CameraMoveInstruction to
		/// InvokeEventPanelInstruction, all under 849. Nothing here depends on what
		/// RegisterTypeToId33 wrote, so the tutorial methods can run in any order and still produce
		/// the same table. Even a key repeated across methods would end up with the same 849.
		/// </summary>
		private static void RegisterTypeToId34()
		{
			typeToId[typeof(President.Tutorial.Defs.CameraMoveInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.CameraMoveBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.CameraMoveSkillBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.GridInputSelectFieldInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.CameraShakeInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ViewModeOnInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ViewModeOffInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.CreateCharacterInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SetCharacterMotionInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.DestroyCharacterInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FadeOutPennyInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FadeOutDestroyInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FadeInPennyInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FadeInTalkmanInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ShowCoinEffectInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ShowBattlePointEffectInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ShowGoldPointEffectInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.CheckBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ConnectNearestRoadInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.InvokeEventPanelInstruction)] = 849;
		}

		/// <summary>
		/// Adds FadeInInstruction through UnlockGameUIInstruction, twenty types, under 849. For
		/// example, once this has run, looking up typeof(FinishSessionInstruction) gives 849,
		/// exactly what typeof(FadeInInstruction) or any type from the earlier tutorial methods
		/// gives.
		/// </summary>
		private static void RegisterTypeToId35()
		{
			typeToId[typeof(President.Tutorial.Defs.FadeInInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FadeOutInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FeatureInstruction)] = 849;
			// LockFeatureInstruction and UnlockFeatureInstruction, like the other lock and unlock
			// pairs in these methods, share one value. Whether an instruction locks or unlocks is
			// therefore carried only by its Type key, never by the number.
			typeToId[typeof(President.Tutorial.Defs.LockFeatureInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnlockFeatureInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.LockAllFeatureInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnlockAllFeatureInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.LimitPlotCustomInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FinishSessionInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FocusOnFingerPoint)] = 849;
			typeToId[typeof(President.Tutorial.Defs.HideFingerPoint)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FocusEffectBuilding)] = 849;
			typeToId[typeof(President.Tutorial.Defs.EndFocusEffect)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ForceCompletableInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ForceCollectableInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ForceBuyoutCompletableInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.LockGameUIInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnlockGameUIInstruction)] = 849;
		}

		/// <summary>
		/// Adds twenty types, from LockGameUIInputInstruction to OpenLevelUpInstructions, all under
		/// 849. The plain-named entries such as ChangeUserName or LockPanelUI are keyed exactly
		/// like the Instruction-suffixed ones. A type's name plays no part in whether or how it is
		/// stored.
		/// </summary>
		private static void RegisterTypeToId36()
		{
			typeToId[typeof(President.Tutorial.Defs.LockGameUIInputInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnlockGameUIInputInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.LockGameUIElementInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnlockGameUIElementInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SetPlotGameUIInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnsetPlotGameUIInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ChangeUserName)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ResetUserName)] = 849;
			typeToId[typeof(President.Tutorial.Defs.LockPanelUISingle)] = 849;
			typeToId[typeof(President.Tutorial.Defs.LockPanelUI)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnLockPanelUI)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ShowLevelUpPanel)] = 849;
			typeToId[typeof(President.Tutorial.Defs.GoNextInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.GridFacadeNormalInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForGridFacadeNormalInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForGridFacadePlotInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.CreateHuntCatInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.InputNameInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.StopLevelUpInstructions)] = 849;
			typeToId[typeof(President.Tutorial.Defs.OpenLevelUpInstructions)] = 849;
		}

		/// <summary>
		/// Adds twenty types, from UnLockInfoBtnInstructions to ShowBuildPanelInstruction, under
		/// 849. NothingInstruction is written like any other entry: a type is in the table whatever
		/// its behavior.
		/// </summary>
		private static void RegisterTypeToId37()
		{
			typeToId[typeof(President.Tutorial.Defs.UnLockInfoBtnInstructions)] = 849;
			typeToId[typeof(President.Tutorial.Defs.MessageInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.HideMessageInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.MissionStartInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.MissionFinishInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.MobInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.AddMobInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.RemoveMobInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.MobTapRewardEffectInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForMobBalloon)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForCloseMobBalloon)] = 849;
			typeToId[typeof(President.Tutorial.Defs.NothingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.NpcBuildInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PanelInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForPanelShowInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForPanelHideInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SwitchPanelActiveInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ShowPanelInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ShowMissionPanelInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ShowBuildPanelInstruction)] = 849;
		}

		/// <summary>
		/// Adds HidePanelInstruction through PvpShowMiniMissions, twenty types, under 849. After
		/// the six tutorial methods numbered 33 to 38 have run, typeToId holds 120 tutorial entries
		/// from this file, twenty per method.
		/// </summary>
		private static void RegisterTypeToId38()
		{
			typeToId[typeof(President.Tutorial.Defs.HidePanelInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.CrystalAddInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PriceAddInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ItemAddInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.AddStorePriceInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PopulationAddInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ResetFistforwardPeopleInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PreDownloadInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PreDownloadGachaInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PreDownloadBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PreDownloadBuildingIconInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PromoteInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.LockPromotionInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnlockPromotionInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PseudoAttackLoginInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PseudoLoginInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PvpShowBattleMembers)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PvpAddStorage)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PvpUpdateStorage)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PvpShowMiniMissions)] = 849;
		}

		/// <summary>
		/// Adds twenty types, from SetFieldRangeInstruction to FocusNeedPowerBuilding, under 849.
		/// With the methods before it, this brings the file's tutorial entries to 140.
		/// </summary>
		private static void RegisterTypeToId39()
		{
			typeToId[typeof(President.Tutorial.Defs.SetFieldRangeInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ClearFieldRangeInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SetResourceLineInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ClearAllResourceLinesInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SelectBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnselectBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SelectTemporaryBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SingleLoginInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PlayPartVoiceInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PlayTutorialOtherVoiceInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.PlayTutorialVoiceInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.StopTutorialVoiceInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ReleaseTutorialVoiceInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnGridPositionInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ZoomBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ZoomBuildingDiffInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnTroubleeInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FocusNeedPowerBuilding)] = 849;
		}

		/// <summary>
		/// Adds twenty types, from FocusNeedWaterBuilding to
		/// ScheduleSelectStoreLandItemInstruction, under 849, bringing the tutorial entries to 160.
		/// The Spotlist names are separate keys from the Spotlight ones, and each is looked up by
		/// its exact Type.
		/// </summary>
		private static void RegisterTypeToId40()
		{
			typeToId[typeof(President.Tutorial.Defs.FocusNeedWaterBuilding)] = 849;
			typeToId[typeof(President.Tutorial.Defs.FocusNeedEnergyBuilding)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightGrowingHouse)] = 849;
			typeToId[typeof(President.Tutorial.Defs.UnspotlightInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnNothing)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightMoveInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightAnimateInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnUI)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlistOnStoreBuildingItem)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlistOnStoreLandItem)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnStoreItem)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnStoreItemInfo)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnProduceItem)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightLandStoreItem)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotlightOnMobInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ScheduleSelectStoreBuildingItemInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ScheduleSelectStoreGachaItemInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.HighLightStoreInfoInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ChangeStoreCategoryInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.ScheduleSelectStoreLandItemInstruction)] = 849;
		}

		/// <summary>
		/// Adds twenty types, from ScheduleSelectStoreCategoryInstruction to
		/// WaitForStateInGameInstruction, under 849, bringing the tutorial entries to 180. Every
		/// key is a typeof expression, so these types are resolved when the code is compiled, not
		/// looked up by name while it runs.
		/// </summary>
		private static void RegisterTypeToId41()
		{
			typeToId[typeof(President.Tutorial.Defs.ScheduleSelectStoreCategoryInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.GoldmineInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForCreateGoldmineInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForDeleteGoldmineInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.StartCreateNpcMobInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.StopCreateNpcMobInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.SpotLightSurpriseInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.CheckGoldMineInstrucion)] = 849;
			typeToId[typeof(President.Tutorial.Defs.TimeScaleInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.TroubleInstructions)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitAnyInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForBuildingEvent)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForBuildingsEvent)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForBuyBuildingInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForLoadFriendListInstrcution)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForMultiInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForMultiFinishInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForSecondsInstrcution)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForStateGachaInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForStateInGameInstruction)] = 849;
		}

		/// <summary>
		/// Ends the tutorial group with eleven types instead of twenty, making 9 × 20 + 11 = 191
		/// entries in typeToId from this file. TutorialInstruction and WaitableInstruction are
		/// keyed like the rest. A lookup matches them only with exactly those Type objects, not
		/// with other types listed here.
		/// </summary>
		private static void RegisterTypeToId42()
		{
			typeToId[typeof(President.Tutorial.Defs.WaitForTouchInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForTouchBuilding)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForTouchFactoryBuilding)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForTouchBtnInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForViewModeOnInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitForClickButtonInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitGUIEventInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.MoveAndZoomInstructions)] = 849;
			typeToId[typeof(President.Tutorial.Defs.EndCameraInstructions)] = 849;
			typeToId[typeof(President.Tutorial.Defs.TutorialInstruction)] = 849;
			typeToId[typeof(President.Tutorial.Defs.WaitableInstruction)] = 849;
		}

		/// <summary>
		/// Starts typeToIdDirect. Unlike typeToId, each type here gets its own number, and the
		/// numbers go up by one per line starting at 1. That is why this method holds nineteen
		/// entries (1 to 19) while each later one holds twenty and starts where the previous one
		/// stopped. No entry in this file is given 0, so a lookup result of 0 cannot come from
		/// anything written here.
		/// </summary>
		private static void RegisterTypeToIdDirect0()
		{
			typeToIdDirect[typeof(President.Assets.AssetIndex)] = 1;
			// AssetIndex gets 1 and its nested Entry type gets 2. A nested type is a distinct
			// Type, so it is not found through its outer type's key.
			typeToIdDirect[typeof(President.Assets.AssetIndex.Entry)] = 2;
			// Ref, IObjDeserializable, XorFloat, XorInt and XorLong are written without a
			// namespace, so ordinary name lookup from inside namespace President resolves them.
			// IObjDeserializable is keyed as the interface type itself, which only a lookup with
			// exactly typeof(IObjDeserializable) would match.
			typeToIdDirect[typeof(Ref)] = 3;
			typeToIdDirect[typeof(IObjDeserializable)] = 4;
			typeToIdDirect[typeof(XorFloat)] = 5;
			typeToIdDirect[typeof(XorInt)] = 6;
			typeToIdDirect[typeof(XorLong)] = 7;
			// From here to the end of the table, ids 8 to 119 all belong to types named in
			// President.Models or a namespace nested under it, apart from ErrorAction.
			typeToIdDirect[typeof(President.Models.AreaReleaseAction)] = 8;
			typeToIdDirect[typeof(President.Models.ExtendLandAction)] = 9;
			typeToIdDirect[typeof(President.Models.ExtendLandByCoinAction)] = 10;
			typeToIdDirect[typeof(President.Models.FinishAreaAbilityAction)] = 11;
			typeToIdDirect[typeof(President.Models.MeteoriteAction)] = 12;
			typeToIdDirect[typeof(President.Models.UpdateInsufficientResourcesAction)] = 13;
			typeToIdDirect[typeof(President.Models.AttackerAction)] = 14;
			typeToIdDirect[typeof(President.Models.AttackerAttackBuildingAction)] = 15;
			typeToIdDirect[typeof(President.Models.AttackerAttackDefenderAction)] = 16;
			typeToIdDirect[typeof(President.Models.AttackerChangePathAction)] = 17;
			typeToIdDirect[typeof(President.Models.AttackerChangeTargetAction)] = 18;
			typeToIdDirect[typeof(President.Models.AttackerChangeTargetDefenderAction)] = 19;
		}

		/// <summary>
		/// Holds ids 20 to 39. For example, AttackerCollectCoinAction gets 20, one after the 19
		/// that RegisterTypeToIdDirect0 gives AttackerChangeTargetDefenderAction, and
		/// BuildingUpdateAction closes the block at 39. The ids are hand-written literals, so
		/// adding a type means choosing a number not already used here. Otherwise two types would
		/// share one id.
		/// </summary>
		private static void RegisterTypeToIdDirect1()
		{
			typeToIdDirect[typeof(President.Models.AttackerCollectCoinAction)] = 20;
			typeToIdDirect[typeof(President.Models.AttackerCollectItemAction)] = 21;
			typeToIdDirect[typeof(President.Models.AttackerFinishAction)] = 22;
			typeToIdDirect[typeof(President.Models.AttackerGenerateAction)] = 23;
			typeToIdDirect[typeof(President.Models.AttackerMineDefenseAction)] = 24;
			typeToIdDirect[typeof(President.Models.AttackerOwnerLoginAction)] = 25;
			typeToIdDirect[typeof(President.Models.AttackerPutAction)] = 26;
			typeToIdDirect[typeof(President.Models.AttackerPutDefenderAction)] = 27;
			typeToIdDirect[typeof(President.Models.AttackerReportDefenseBuildingAction)] = 28;
			typeToIdDirect[typeof(President.Models.AttackerTakeHappeningAction)] = 29;
			typeToIdDirect[typeof(President.Models.AttackerBuildingBreakdownAction)] = 30;
			typeToIdDirect[typeof(President.Models.AttackerBuildingRecoveryAction)] = 31;
			typeToIdDirect[typeof(President.Models.BoostActiveSkillAction)] = 32;
			typeToIdDirect[typeof(President.Models.BoostAllCoinAction)] = 33;
			typeToIdDirect[typeof(President.Models.BoostCoinAction)] = 34;
			typeToIdDirect[typeof(President.Models.BoostCollectItemAction)] = 35;
			typeToIdDirect[typeof(President.Models.BoostProductAction)] = 36;
			typeToIdDirect[typeof(President.Models.BuildingDeleteAction)] = 37;
			typeToIdDirect[typeof(President.Models.BuildingLeftAction)] = 38;
			typeToIdDirect[typeof(President.Models.BuildingUpdateAction)] = 39;
		}

		/// <summary>
		/// Holds ids 40 to 59, from CollectAction to OfflineCollectAction. Each Happening action
		/// has its own number, 50 to 57, so the table does tell them apart, unlike the single
		/// shared value of the tutorial table.
		/// </summary>
		private static void RegisterTypeToIdDirect2()
		{
			typeToIdDirect[typeof(President.Models.CollectAction)] = 40;
			typeToIdDirect[typeof(President.Models.FasterActiveSkillAction)] = 41;
			typeToIdDirect[typeof(President.Models.FasterBuildingCompleteWithTicketAction)] = 42;
			typeToIdDirect[typeof(President.Models.FasterCoinAction)] = 43;
			typeToIdDirect[typeof(President.Models.FasterCollectItemAction)] = 44;
			typeToIdDirect[typeof(President.Models.FasterProductAction)] = 45;
			typeToIdDirect[typeof(President.Models.FinishAbilityAction)] = 46;
			typeToIdDirect[typeof(President.Models.FinishAttackAbilityAction)] = 47;
			typeToIdDirect[typeof(President.Models.FinishBuildingAction)] = 48;
			typeToIdDirect[typeof(President.Models.FinishBuildingNowAction)] = 49;
			typeToIdDirect[typeof(President.Models.CancelHappeningAction)] = 50;
			typeToIdDirect[typeof(President.Models.CompleteHappeningAction)] = 51;
			typeToIdDirect[typeof(President.Models.FailHappeningAction)] = 52;
			typeToIdDirect[typeof(President.Models.FriendRescueHappeningAction)] = 53;
			typeToIdDirect[typeof(President.Models.PreventionHappeningAction)] = 54;
			typeToIdDirect[typeof(President.Models.RescueHappeningAction)] = 55;
			typeToIdDirect[typeof(President.Models.SendHappeningAction)] = 56;
			typeToIdDirect[typeof(President.Models.StartHappeningAction)] = 57;
			typeToIdDirect[typeof(President.Models.MiningAction)] = 58;
			typeToIdDirect[typeof(President.Models.OfflineCollectAction)] = 59;
		}

		/// <summary>
		/// Holds ids 60 to 79, from AttackerLevelUpAction to BuyoutAction. The plain and WithGold
		/// forms of an action, such as StartBuildingAction at 77 and StartBuildingWithGoldAction at
		/// 78, are different Types and so get different ids.
		/// </summary>
		private static void RegisterTypeToIdDirect3()
		{
			typeToIdDirect[typeof(President.Models.AttackerLevelUpAction)] = 60;
			typeToIdDirect[typeof(President.Models.FasterLevelUpBuildingWithTicketAction)] = 61;
			typeToIdDirect[typeof(President.Models.FasterPromotionWithTicketAction)] = 62;
			typeToIdDirect[typeof(President.Models.FinishLevelUpBuildingAction)] = 63;
			typeToIdDirect[typeof(President.Models.FinishLevelUpBuildingWithGoldAction)] = 64;
			typeToIdDirect[typeof(President.Models.FinishPromotionBuildingAction)] = 65;
			typeToIdDirect[typeof(President.Models.FinishPromotionBuildingNowAction)] = 66;
			typeToIdDirect[typeof(President.Models.StartLevelUpBuildingAction)] = 67;
			typeToIdDirect[typeof(President.Models.StartLevelUpBuildingWithGoldAction)] = 68;
			typeToIdDirect[typeof(President.Models.StartPromotionBuildingAction)] = 69;
			typeToIdDirect[typeof(President.Models.StartPromotionBuildingWithGoldAction)] = 70;
			typeToIdDirect[typeof(President.Models.ReduceHappeningHPAction)] = 71;
			typeToIdDirect[typeof(President.Models.ReleaseBuildingAction)] = 72;
			typeToIdDirect[typeof(President.Models.ReleaseObjectAction)] = 73;
			typeToIdDirect[typeof(President.Models.ReleaseObjectWithGoldAction)] = 74;
			typeToIdDirect[typeof(President.Models.RepairBuildingAbilityAction)] = 75;
			typeToIdDirect[typeof(President.Models.RepairBuildingAbilityWithGoldAction)] = 76;
			typeToIdDirect[typeof(President.Models.StartBuildingAction)] = 77;
			typeToIdDirect[typeof(President.Models.StartBuildingWithGoldAction)] = 78;
			typeToIdDirect[typeof(President.Models.BuyoutAction)] = 79;
		}

		/// <summary>
		/// Holds ids 80 to 99, from CancelBuyoutAction to EventPanelStart. EventPanelStart has no
		/// Action suffix but is numbered in sequence with its neighbors. Only the Type key and the
		/// literal on each line matter.
		/// </summary>
		private static void RegisterTypeToIdDirect4()
		{
			typeToIdDirect[typeof(President.Models.CancelBuyoutAction)] = 80;
			typeToIdDirect[typeof(President.Models.CancelBuyoutByUserAction)] = 81;
			typeToIdDirect[typeof(President.Models.FinishBoostBuyoutAction)] = 82;
			typeToIdDirect[typeof(President.Models.FinishBuyoutAction)] = 83;
			typeToIdDirect[typeof(President.Models.FinishBuyoutByUserAction)] = 84;
			typeToIdDirect[typeof(President.Models.OpposedBuyoutAction)] = 85;
			typeToIdDirect[typeof(President.Models.RemoveBuyoutAction)] = 86;
			typeToIdDirect[typeof(President.Models.StartBuyoutByUserAction)] = 87;
			typeToIdDirect[typeof(President.Models.StartBuyoutAction)] = 88;
			typeToIdDirect[typeof(President.Models.BasicEventPanelAction)] = 89;
			typeToIdDirect[typeof(President.Models.BuildingEventPanelAction)] = 90;
			typeToIdDirect[typeof(President.Models.EventPanelBombAction)] = 91;
			typeToIdDirect[typeof(President.Models.EventPanelBuildingChaneOwnerAction)] = 92;
			typeToIdDirect[typeof(President.Models.EventPanelBuildingLevelMaxAction)] = 93;
			typeToIdDirect[typeof(President.Models.EventPanelBuildingLevelOneAction)] = 94;
			typeToIdDirect[typeof(President.Models.EventPanelCoinDecreaseAction)] = 95;
			typeToIdDirect[typeof(President.Models.EventPanelCoinHalfAction)] = 96;
			typeToIdDirect[typeof(President.Models.EventPanelCoinIncreaseAction)] = 97;
			typeToIdDirect[typeof(President.Models.EventPanelCoinZeroAction)] = 98;
			typeToIdDirect[typeof(President.Models.EventPanelStart)] = 99;
		}

		/// <summary>
		/// Holds ids 100 to 119, the last block in this file. Here the id reaches three digits, at
		/// SingleUserCoinEventPanelAction = 100. The highest id this file writes is 119, so 120 is
		/// the first number past everything registered here.
		/// </summary>
		private static void RegisterTypeToIdDirect5()
		{
			typeToIdDirect[typeof(President.Models.SingleUserCoinEventPanelAction)] = 100;
			typeToIdDirect[typeof(President.Models.BuildingAction)] = 101;
			typeToIdDirect[typeof(President.Models.CombinedAction)] = 102;
			typeToIdDirect[typeof(President.Models.DoubleVersionAction)] = 103;
			// ErrorAction is named without President.Models, unlike its neighbors, so name lookup
			// starting from namespace President resolves it, not the Models namespace.
			typeToIdDirect[typeof(ErrorAction)] = 104;
			typeToIdDirect[typeof(President.Models.PresidentAction)] = 105;
			typeToIdDirect[typeof(President.Models.NoneAction)] = 106;
			typeToIdDirect[typeof(President.Models.SingleVersionAction)] = 107;
			typeToIdDirect[typeof(President.Models.HelpSendAction)] = 108;
			typeToIdDirect[typeof(President.Models.HelpRecvAction)] = 109;
			typeToIdDirect[typeof(President.Models.HuntMissTapAction)] = 110;
			typeToIdDirect[typeof(President.Models.HuntSendAction)] = 111;
			typeToIdDirect[typeof(President.Models.HuntSyncAction)] = 112;
			typeToIdDirect[typeof(President.Models.HuntTapAction)] = 113;
			typeToIdDirect[typeof(President.Models.HuntUpdateAction)] = 114;
			typeToIdDirect[typeof(President.Models.SocialBeginWriteMessage)] = 115;
			typeToIdDirect[typeof(President.Models.SocialCapsuleSelectAction)] = 116;
			typeToIdDirect[typeof(President.Models.SocialEndWriteMessage)] = 117;
			typeToIdDirect[typeof(President.Models.SocialFallDownAction)] = 118;
			// SocialGoBackAction is the only type in this table taken from
			// President.Models.Actions.FriendSocial. It still follows the same count and gets 119,
			// one after SocialFallDownAction's 118.
			typeToIdDirect[typeof(President.Models.Actions.FriendSocial.SocialGoBackAction)] = 119;
		}
	}
}

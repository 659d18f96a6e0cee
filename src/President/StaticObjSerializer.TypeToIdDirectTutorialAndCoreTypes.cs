/*
 * Fills two lookup tables of the partial class StaticObjSerializer: typeToIdDirect, which maps a
 * Type to a number, and typeTable, which maps a number to a ClassInfo. Each ClassInfo holds a
 * delegate that builds one instance, a delegate that builds a List of that type with a given
 * capacity, and the Type itself. The six RegisterTypeToIdDirect methods give the
 * President.Tutorial.Defs types one unbroken run of numbers, 740 through 850, and
 * RegisterTypeTable0 fills typeTable for ids 1 through 19. None of these methods reads either
 * table back, so they can run in any order, but both tables must already exist, because every line
 * assigns through the table's indexer.
 */
namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Registers ids 740 to 759. Each method in this series starts at its own suffix times 20,
		/// so 37 gives 37 × 20 = 740 and the block ends at 759, one below the 760 where
		/// RegisterTypeToIdDirect38 begins. Every id in these blocks belongs to exactly one type,
		/// and two types given the same number could no longer be told apart by id.
		/// </summary>
		private static void RegisterTypeToIdDirect37()
		{
			// The key is the Type value produced by typeof, so each listed class gets its own
			// entry and its number is set directly here rather than computed.
			typeToIdDirect[typeof(President.Tutorial.Defs.UnLockInfoBtnInstructions)] = 740;
			typeToIdDirect[typeof(President.Tutorial.Defs.MessageInstruction)] = 741;
			typeToIdDirect[typeof(President.Tutorial.Defs.HideMessageInstruction)] = 742;
			typeToIdDirect[typeof(President.Tutorial.Defs.MissionStartInstruction)] = 743;
			typeToIdDirect[typeof(President.Tutorial.Defs.MissionFinishInstruction)] = 744;
			typeToIdDirect[typeof(President.Tutorial.Defs.MobInstruction)] = 745;
			typeToIdDirect[typeof(President.Tutorial.Defs.AddMobInstruction)] = 746;
			typeToIdDirect[typeof(President.Tutorial.Defs.RemoveMobInstruction)] = 747;
			typeToIdDirect[typeof(President.Tutorial.Defs.MobTapRewardEffectInstruction)] = 748;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForMobBalloon)] = 749;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForCloseMobBalloon)] = 750;
			typeToIdDirect[typeof(President.Tutorial.Defs.NothingInstruction)] = 751;
			typeToIdDirect[typeof(President.Tutorial.Defs.NpcBuildInstruction)] = 752;
			typeToIdDirect[typeof(President.Tutorial.Defs.PanelInstruction)] = 753;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForPanelShowInstruction)] = 754;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForPanelHideInstruction)] = 755;
			typeToIdDirect[typeof(President.Tutorial.Defs.SwitchPanelActiveInstruction)] = 756;
			typeToIdDirect[typeof(President.Tutorial.Defs.ShowPanelInstruction)] = 757;
			typeToIdDirect[typeof(President.Tutorial.Defs.ShowMissionPanelInstruction)] = 758;
			// 759 closes this block at twenty types, 740 plus 19.
			typeToIdDirect[typeof(President.Tutorial.Defs.ShowBuildPanelInstruction)] = 759;
		}
		
		/// <summary>
		/// Registers ids 760 to 779 (38 × 20 = 760), twenty types that carry on directly from the
		/// block above without a gap.
		/// </summary>
		private static void RegisterTypeToIdDirect38()
		{
			typeToIdDirect[typeof(President.Tutorial.Defs.HidePanelInstruction)] = 760;
			typeToIdDirect[typeof(President.Tutorial.Defs.CrystalAddInstruction)] = 761;
			typeToIdDirect[typeof(President.Tutorial.Defs.PriceAddInstruction)] = 762;
			typeToIdDirect[typeof(President.Tutorial.Defs.ItemAddInstruction)] = 763;
			typeToIdDirect[typeof(President.Tutorial.Defs.AddStorePriceInstruction)] = 764;
			typeToIdDirect[typeof(President.Tutorial.Defs.PopulationAddInstruction)] = 765;
			typeToIdDirect[typeof(President.Tutorial.Defs.ResetFistforwardPeopleInstruction)] = 766;
			typeToIdDirect[typeof(President.Tutorial.Defs.PreDownloadInstruction)] = 767;
			typeToIdDirect[typeof(President.Tutorial.Defs.PreDownloadGachaInstruction)] = 768;
			typeToIdDirect[typeof(President.Tutorial.Defs.PreDownloadBuildingInstruction)] = 769;
			typeToIdDirect[typeof(President.Tutorial.Defs.PreDownloadBuildingIconInstruction)] = 770;
			typeToIdDirect[typeof(President.Tutorial.Defs.PromoteInstruction)] = 771;
			typeToIdDirect[typeof(President.Tutorial.Defs.LockPromotionInstruction)] = 772;
			typeToIdDirect[typeof(President.Tutorial.Defs.UnlockPromotionInstruction)] = 773;
			typeToIdDirect[typeof(President.Tutorial.Defs.PseudoAttackLoginInstruction)] = 774;
			typeToIdDirect[typeof(President.Tutorial.Defs.PseudoLoginInstruction)] = 775;
			typeToIdDirect[typeof(President.Tutorial.Defs.PvpShowBattleMembers)] = 776;
			typeToIdDirect[typeof(President.Tutorial.Defs.PvpAddStorage)] = 777;
			typeToIdDirect[typeof(President.Tutorial.Defs.PvpUpdateStorage)] = 778;
			// 779 is the last id of this block; the next method picks up at 780.
			typeToIdDirect[typeof(President.Tutorial.Defs.PvpShowMiniMissions)] = 779;
		}
		
		/// <summary>
		/// Registers ids 780 to 799 (39 × 20 = 780), another full block of twenty.
		/// </summary>
		private static void RegisterTypeToIdDirect39()
		{
			typeToIdDirect[typeof(President.Tutorial.Defs.SetFieldRangeInstruction)] = 780;
			typeToIdDirect[typeof(President.Tutorial.Defs.ClearFieldRangeInstruction)] = 781;
			typeToIdDirect[typeof(President.Tutorial.Defs.SetResourceLineInstruction)] = 782;
			typeToIdDirect[typeof(President.Tutorial.Defs.ClearAllResourceLinesInstruction)] = 783;
			typeToIdDirect[typeof(President.Tutorial.Defs.SelectBuildingInstruction)] = 784;
			typeToIdDirect[typeof(President.Tutorial.Defs.UnselectBuildingInstruction)] = 785;
			typeToIdDirect[typeof(President.Tutorial.Defs.SelectTemporaryBuildingInstruction)] = 786;
			typeToIdDirect[typeof(President.Tutorial.Defs.SingleLoginInstruction)] = 787;
			typeToIdDirect[typeof(President.Tutorial.Defs.PlayPartVoiceInstruction)] = 788;
			typeToIdDirect[typeof(President.Tutorial.Defs.PlayTutorialOtherVoiceInstruction)] = 789;
			typeToIdDirect[typeof(President.Tutorial.Defs.PlayTutorialVoiceInstruction)] = 790;
			typeToIdDirect[typeof(President.Tutorial.Defs.StopTutorialVoiceInstruction)] = 791;
			typeToIdDirect[typeof(President.Tutorial.Defs.ReleaseTutorialVoiceInstruction)] = 792;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightInstruction)] = 793;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnGridPositionInstruction)] = 794;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnBuildingInstruction)] = 795;
			typeToIdDirect[typeof(President.Tutorial.Defs.ZoomBuildingInstruction)] = 796;
			typeToIdDirect[typeof(President.Tutorial.Defs.ZoomBuildingDiffInstruction)] = 797;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnTroubleeInstruction)] = 798;
			typeToIdDirect[typeof(President.Tutorial.Defs.FocusNeedPowerBuilding)] = 799;
		}
		
		/// <summary>
		/// Registers ids 800 to 819 (40 × 20 = 800), so the run stays unbroken from 740 upward.
		/// </summary>
		private static void RegisterTypeToIdDirect40()
		{
			typeToIdDirect[typeof(President.Tutorial.Defs.FocusNeedWaterBuilding)] = 800;
			typeToIdDirect[typeof(President.Tutorial.Defs.FocusNeedEnergyBuilding)] = 801;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightGrowingHouse)] = 802;
			typeToIdDirect[typeof(President.Tutorial.Defs.UnspotlightInstruction)] = 803;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnNothing)] = 804;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightMoveInstruction)] = 805;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightAnimateInstruction)] = 806;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnUI)] = 807;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlistOnStoreBuildingItem)] = 808;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlistOnStoreLandItem)] = 809;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnStoreItem)] = 810;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnStoreItemInfo)] = 811;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnProduceItem)] = 812;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightLandStoreItem)] = 813;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotlightOnMobInstruction)] = 814;
			typeToIdDirect[typeof(President.Tutorial.Defs.ScheduleSelectStoreBuildingItemInstruction)] = 815;
			typeToIdDirect[typeof(President.Tutorial.Defs.ScheduleSelectStoreGachaItemInstruction)] = 816;
			typeToIdDirect[typeof(President.Tutorial.Defs.HighLightStoreInfoInstruction)] = 817;
			typeToIdDirect[typeof(President.Tutorial.Defs.ChangeStoreCategoryInstruction)] = 818;
			typeToIdDirect[typeof(President.Tutorial.Defs.ScheduleSelectStoreLandItemInstruction)] = 819;
		}
		
		/// <summary>
		/// Registers ids 820 to 839 (41 × 20 = 820), again twenty consecutive numbers.
		/// </summary>
		private static void RegisterTypeToIdDirect41()
		{
			typeToIdDirect[typeof(President.Tutorial.Defs.ScheduleSelectStoreCategoryInstruction)] = 820;
			typeToIdDirect[typeof(President.Tutorial.Defs.GoldmineInstruction)] = 821;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForCreateGoldmineInstruction)] = 822;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForDeleteGoldmineInstruction)] = 823;
			typeToIdDirect[typeof(President.Tutorial.Defs.StartCreateNpcMobInstruction)] = 824;
			typeToIdDirect[typeof(President.Tutorial.Defs.StopCreateNpcMobInstruction)] = 825;
			typeToIdDirect[typeof(President.Tutorial.Defs.SpotLightSurpriseInstruction)] = 826;
			typeToIdDirect[typeof(President.Tutorial.Defs.CheckGoldMineInstrucion)] = 827;
			typeToIdDirect[typeof(President.Tutorial.Defs.TimeScaleInstruction)] = 828;
			typeToIdDirect[typeof(President.Tutorial.Defs.TroubleInstructions)] = 829;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitAnyInstruction)] = 830;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForBuildingEvent)] = 831;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForBuildingsEvent)] = 832;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForBuyBuildingInstruction)] = 833;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForLoadFriendListInstrcution)] = 834;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForMultiInstruction)] = 835;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForMultiFinishInstruction)] = 836;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForSecondsInstrcution)] = 837;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForStateGachaInstruction)] = 838;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForStateInGameInstruction)] = 839;
		}
		
		/// <summary>
		/// Registers the last block, ids 840 to 850. It holds 11 types rather than 20, so the next
		/// number not used by any of these methods is 851.
		/// </summary>
		private static void RegisterTypeToIdDirect42()
		{
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForTouchInstruction)] = 840;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForTouchBuilding)] = 841;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForTouchFactoryBuilding)] = 842;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForTouchBtnInstruction)] = 843;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForViewModeOnInstruction)] = 844;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitForClickButtonInstruction)] = 845;
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitGUIEventInstruction)] = 846;
			typeToIdDirect[typeof(President.Tutorial.Defs.MoveAndZoomInstructions)] = 847;
			typeToIdDirect[typeof(President.Tutorial.Defs.EndCameraInstructions)] = 848;
			typeToIdDirect[typeof(President.Tutorial.Defs.TutorialInstruction)] = 849;
			// 850 is the highest id given out by the RegisterTypeToIdDirect methods.
			typeToIdDirect[typeof(President.Tutorial.Defs.WaitableInstruction)] = 850;
		}
		
		/// <summary>
		/// Fills typeTable for ids 1 through 19 with the same five steps for each id: take the
		/// table, fix the id, create a ClassInfo, set its constructor, listConstructor and type,
		/// then store it under the id. These ids start at 1 and are keys of typeTable. That is a
		/// separate table from typeToIdDirect, and nothing in this method relates them to the
		/// 740-and-up numbers.
		/// </summary>
		private static void RegisterTypeTable0()
		{
			// Every tableN local reads the same typeTable field, so all nineteen stores land in
			// one table; the numbered locals only keep each block independent of the others.
			var table1 = typeTable;
			int id1 = 1;
			// A new ClassInfo is made for each id, so no two entries share delegates or fields.
			var info1 = new StaticObjSerializer.ClassInfo();
			// Takes no arguments and calls the parameterless constructor on every call, so each
			// caller gets a separate, freshly built AssetIndex.
			info1.constructor = () =>
			{
				return new President.Assets.AssetIndex();
			};
			// The int argument is the List capacity, not its length. A call with 8 returns an
			// empty list with room for 8 items, 0 returns an empty list, and a negative value
			// makes the List constructor throw ArgumentOutOfRangeException.
			info1.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Assets.AssetIndex>(x);
			};
			// Records the Type this entry stands for, so code holding only the id can also recover
			// the type.
			info1.type = typeof(President.Assets.AssetIndex);
			// Stores the finished entry under id 1 after all three fields are set; ids 2 to 19
			// repeat exactly these steps.
			table1[id1] = info1;
			var table2 = typeTable;
			int id2 = 2;
			var info2 = new StaticObjSerializer.ClassInfo();
			info2.constructor = () =>
			{
				// Id 2 is the nested type AssetIndex.Entry, which gets its own entry and factories
				// apart from AssetIndex at id 1.
				return new President.Assets.AssetIndex.Entry();
			};
			info2.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Assets.AssetIndex.Entry>(x);
			};
			info2.type = typeof(President.Assets.AssetIndex.Entry);
			table2[id2] = info2;
			var table3 = typeTable;
			int id3 = 3;
			var info3 = new StaticObjSerializer.ClassInfo();
			info3.constructor = () =>
			{
				// Ref, like XorFloat, XorInt and XorLong at ids 5 to 7, is written without a
				// namespace, so C# name lookup resolves it from inside namespace President.
				return new Ref();
			};
			info3.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<Ref>(x);
			};
			info3.type = typeof(Ref);
			table3[id3] = info3;
			var table4 = typeTable;
			int id4 = 4;
			var info4 = new StaticObjSerializer.ClassInfo();
			info4.constructor = () =>
			{
				// For id 4 the constructor gives back null instead of an object, so this entry
				// can't supply a single instance. Only its listConstructor builds something: a
				// List<IObjDeserializable>, which can hold elements of any type assignable to
				// IObjDeserializable.
				return null;
			};
			info4.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<IObjDeserializable>(x);
			};
			// type still records IObjDeserializable, so id 4 maps to that type even though no
			// single object is ever built for it.
			info4.type = typeof(IObjDeserializable);
			table4[id4] = info4;
			var table5 = typeTable;
			int id5 = 5;
			var info5 = new StaticObjSerializer.ClassInfo();
			info5.constructor = () =>
			{
				// Ids 5, 6 and 7 follow the same pattern, each building a fresh object and a List
				// of its own type.
				return new XorFloat();
			};
			info5.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<XorFloat>(x);
			};
			info5.type = typeof(XorFloat);
			table5[id5] = info5;
			var table6 = typeTable;
			int id6 = 6;
			var info6 = new StaticObjSerializer.ClassInfo();
			info6.constructor = () =>
			{
				return new XorInt();
			};
			info6.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<XorInt>(x);
			};
			info6.type = typeof(XorInt);
			table6[id6] = info6;
			var table7 = typeTable;
			int id7 = 7;
			var info7 = new StaticObjSerializer.ClassInfo();
			info7.constructor = () =>
			{
				return new XorLong();
			};
			info7.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<XorLong>(x);
			};
			info7.type = typeof(XorLong);
			table7[id7] = info7;
			var table8 = typeTable;
			int id8 = 8;
			var info8 = new StaticObjSerializer.ClassInfo();
			info8.constructor = () =>
			{
				// Ids 8 through 13 register President.Models types, each with a real constructor
				// and a matching List factory.
				return new President.Models.AreaReleaseAction();
			};
			info8.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.AreaReleaseAction>(x);
			};
			info8.type = typeof(President.Models.AreaReleaseAction);
			table8[id8] = info8;
			var table9 = typeTable;
			int id9 = 9;
			var info9 = new StaticObjSerializer.ClassInfo();
			info9.constructor = () =>
			{
				return new President.Models.ExtendLandAction();
			};
			info9.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.ExtendLandAction>(x);
			};
			info9.type = typeof(President.Models.ExtendLandAction);
			table9[id9] = info9;
			var table10 = typeTable;
			int id10 = 10;
			var info10 = new StaticObjSerializer.ClassInfo();
			info10.constructor = () =>
			{
				return new President.Models.ExtendLandByCoinAction();
			};
			info10.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.ExtendLandByCoinAction>(x);
			};
			info10.type = typeof(President.Models.ExtendLandByCoinAction);
			table10[id10] = info10;
			var table11 = typeTable;
			int id11 = 11;
			var info11 = new StaticObjSerializer.ClassInfo();
			info11.constructor = () =>
			{
				return new President.Models.FinishAreaAbilityAction();
			};
			info11.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.FinishAreaAbilityAction>(x);
			};
			info11.type = typeof(President.Models.FinishAreaAbilityAction);
			table11[id11] = info11;
			var table12 = typeTable;
			int id12 = 12;
			var info12 = new StaticObjSerializer.ClassInfo();
			info12.constructor = () =>
			{
				return new President.Models.MeteoriteAction();
			};
			info12.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.MeteoriteAction>(x);
			};
			info12.type = typeof(President.Models.MeteoriteAction);
			table12[id12] = info12;
			var table13 = typeTable;
			int id13 = 13;
			var info13 = new StaticObjSerializer.ClassInfo();
			info13.constructor = () =>
			{
				// Id 13 is the last entry in the 8-to-13 run whose constructor builds an object
				// before the null entry at id 14.
				return new President.Models.UpdateInsufficientResourcesAction();
			};
			info13.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.UpdateInsufficientResourcesAction>(x);
			};
			info13.type = typeof(President.Models.UpdateInsufficientResourcesAction);
			table13[id13] = info13;
			var table14 = typeTable;
			int id14 = 14;
			var info14 = new StaticObjSerializer.ClassInfo();
			info14.constructor = () =>
			{
				// As at id 4, the constructor for id 14 returns null, so the entry yields only a
				// List of its type, whose elements may be of any type assignable to it.
				return null;
			};
			info14.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.AttackerAction>(x);
			};
			// type still names the class for id 14, so the id resolves to a type even though no
			// single instance comes from this entry.
			info14.type = typeof(President.Models.AttackerAction);
			table14[id14] = info14;
			var table15 = typeTable;
			int id15 = 15;
			var info15 = new StaticObjSerializer.ClassInfo();
			info15.constructor = () =>
			{
				// Ids 15 through 19 return to the usual pattern, with a constructor that builds a
				// new object on every call.
				return new President.Models.AttackerAttackBuildingAction();
			};
			info15.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.AttackerAttackBuildingAction>(x);
			};
			info15.type = typeof(President.Models.AttackerAttackBuildingAction);
			table15[id15] = info15;
			var table16 = typeTable;
			int id16 = 16;
			var info16 = new StaticObjSerializer.ClassInfo();
			info16.constructor = () =>
			{
				return new President.Models.AttackerAttackDefenderAction();
			};
			info16.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.AttackerAttackDefenderAction>(x);
			};
			info16.type = typeof(President.Models.AttackerAttackDefenderAction);
			table16[id16] = info16;
			var table17 = typeTable;
			int id17 = 17;
			var info17 = new StaticObjSerializer.ClassInfo();
			info17.constructor = () =>
			{
				return new President.Models.AttackerChangePathAction();
			};
			info17.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.AttackerChangePathAction>(x);
			};
			info17.type = typeof(President.Models.AttackerChangePathAction);
			table17[id17] = info17;
			var table18 = typeTable;
			int id18 = 18;
			var info18 = new StaticObjSerializer.ClassInfo();
			info18.constructor = () =>
			{
				return new President.Models.AttackerChangeTargetAction();
			};
			info18.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.AttackerChangeTargetAction>(x);
			};
			info18.type = typeof(President.Models.AttackerChangeTargetAction);
			table18[id18] = info18;
			var table19 = typeTable;
			int id19 = 19;
			var info19 = new StaticObjSerializer.ClassInfo();
			info19.constructor = () =>
			{
				return new President.Models.AttackerChangeTargetDefenderAction();
			};
			info19.listConstructor = (int x) =>
			{
				return new System.Collections.Generic.List<President.Models.AttackerChangeTargetDefenderAction>(x);
			};
			info19.type = typeof(President.Models.AttackerChangeTargetDefenderAction);
			// Id 19 is the last entry this method writes, so typeTable holds ids 1 through 19 once
			// it returns, with the ones for ids 4 and 14 unable to build a single object.
			table19[id19] = info19;
		}
	}
}

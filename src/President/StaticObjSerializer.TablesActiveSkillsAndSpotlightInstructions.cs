/*
 * Fills part of the static table that maps integer codes to ClassInfo entries. Each entry holds a
 * factory for one instance, a factory that hands its argument to a List<T> constructor, and the
 * Type itself. Each RegisterTypeTableN writes the twenty codes from 20xN to 20xN+19, so
 * RegisterTypeTable37 writes 740 to 759. Assigning through the indexer overwrites, so a repeated
 * code silently keeps the last entry. typeTable must already be a dictionary before any of these
 * run. Where the factory returns null, a lookup by that code yields no instance, only typed lists.
 */
using System;
using System.Collections.Generic;

namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// True once the static constructor has filled all three tables.
		/// </summary>
		internal static bool enabled;

		/// <summary>
		/// Type to the code whose entry builds it; a subclass maps to its base's SubClassInfo.
		/// </summary>
		internal static Dictionary<Type, int> typeToId;

		/// <summary>
		/// Type to the code of its own entry.
		/// </summary>
		internal static Dictionary<Type, int> typeToIdDirect;

		/// <summary>
		/// Code to the entry that builds the class (and lists of it).
		/// </summary>
		internal static Dictionary<int, ClassInfo> typeTable;

		/// <summary>
		/// Registers codes 500 to 519; its entries follow the code-to-class
		/// map in typeToIdDirect.
		/// </summary>
		private static void RegisterTypeTable25()
		{
			// This is the first code of RegisterTypeTable25, since 25 x 20 gives 500. The factory
			// returns null, so code 500 never yields an instance, only
			// List<DefalutBuildingActiveSkill>.
			typeTable[500] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.DefalutBuildingActiveSkill>(x),
				type = typeof(President.Models.Skills.DefalutBuildingActiveSkill),
			};
			// Another null factory: a lookup of code 501 for an instance gets null back, though
			// lists of the type still build.
			typeTable[501] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.TimeBuildingActiveSkill>(x),
				type = typeof(President.Models.Skills.TimeBuildingActiveSkill),
			};
			// The third null factory in a row, so only the list factory and the type are usable
			// for code 502.
			typeTable[502] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.TargetBuildingActiveSkill>(x),
				type = typeof(President.Models.Skills.TargetBuildingActiveSkill),
			};
			// The last of the four null factories that open this block; 504 is the first code here
			// that builds an object.
			typeTable[503] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.HappeningBuildingActiveSkill>(x),
				type = typeof(President.Models.Skills.HappeningBuildingActiveSkill),
			};
			// From here on, each factory calls a parameterless constructor, so
			// ProtecteBuildingBuyoutSelfSkill must keep one that this class can reach, or the
			// table won't compile.
			typeTable[504] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.ProtecteBuildingBuyoutSelfSkill(),
				listConstructor = x => new List<President.Models.Skills.ProtecteBuildingBuyoutSelfSkill>(x),
				type = typeof(President.Models.Skills.ProtecteBuildingBuyoutSelfSkill),
			};
			// Each call of the factory makes a new RandomMeteoriteSkill, so no two decoded objects
			// share an instance.
			typeTable[505] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.RandomMeteoriteSkill(),
				listConstructor = x => new List<President.Models.Skills.RandomMeteoriteSkill>(x),
				type = typeof(President.Models.Skills.RandomMeteoriteSkill),
			};
			// The type and the list element both name ChangeBuyoutcoinRangeSkill. Keeping all
			// three members in step is what ties code 506 to one class.
			typeTable[506] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.ChangeBuyoutcoinRangeSkill(),
				listConstructor = x => new List<President.Models.Skills.ChangeBuyoutcoinRangeSkill>(x),
				type = typeof(President.Models.Skills.ChangeBuyoutcoinRangeSkill),
			};
			// Code 507 must stay paired with AreaBuildingBoostCoinSkill in typeToIdDirect.
			// Changing only this side would send that type's lookups to a different entry.
			typeTable[507] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.AreaBuildingBoostCoinSkill(),
				listConstructor = x => new List<President.Models.Skills.AreaBuildingBoostCoinSkill>(x),
				type = typeof(President.Models.Skills.AreaBuildingBoostCoinSkill),
			};
			// A new HighSpeedCollectCoinSkill on every call; the list factory passes its argument
			// unchanged to the List<HighSpeedCollectCoinSkill> constructor.
			typeTable[508] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.HighSpeedCollectCoinSkill(),
				listConstructor = x => new List<President.Models.Skills.HighSpeedCollectCoinSkill>(x),
				type = typeof(President.Models.Skills.HighSpeedCollectCoinSkill),
			};
			// The same three members for GetCoinNumberOfCommercialSkill. Assigning 509 again
			// anywhere would overwrite this entry without an error.
			typeTable[509] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GetCoinNumberOfCommercialSkill(),
				listConstructor = x => new List<President.Models.Skills.GetCoinNumberOfCommercialSkill>(x),
				type = typeof(President.Models.Skills.GetCoinNumberOfCommercialSkill),
			};
			// 510 is the eleventh code of this block (500 + 10). The factory builds
			// GetCoinRangePeopleSkill through its parameterless constructor.
			typeTable[510] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GetCoinRangePeopleSkill(),
				listConstructor = x => new List<President.Models.Skills.GetCoinRangePeopleSkill>(x),
				type = typeof(President.Models.Skills.GetCoinRangePeopleSkill),
			};
			// GetCoinTotalPeopleSkill needs an accessible parameterless constructor, or this
			// lambda fails to compile.
			typeTable[511] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GetCoinTotalPeopleSkill(),
				listConstructor = x => new List<President.Models.Skills.GetCoinTotalPeopleSkill>(x),
				type = typeof(President.Models.Skills.GetCoinTotalPeopleSkill),
			};
			// A lookup by 512 yields a ClassInfo whose type is CollectTaxSkill and whose two
			// factories build only that class.
			typeTable[512] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.CollectTaxSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectTaxSkill>(x),
				type = typeof(President.Models.Skills.CollectTaxSkill),
			};
			// The table stores only the lambda, never an object, so each call for 513 creates a
			// separate GetCoinActiveSkill.
			typeTable[513] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GetCoinActiveSkill(),
				listConstructor = x => new List<President.Models.Skills.GetCoinActiveSkill>(x),
				type = typeof(President.Models.Skills.GetCoinActiveSkill),
			};
			// MoveSingleCoinSkill is built fresh, and typed lists of it come from the list
			// factory, so both agree with type.
			typeTable[514] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.MoveSingleCoinSkill(),
				listConstructor = x => new List<President.Models.Skills.MoveSingleCoinSkill>(x),
				type = typeof(President.Models.Skills.MoveSingleCoinSkill),
			};
			// Code 515 must not collide with any other registration, because the last write to a
			// code wins.
			typeTable[515] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.CollectCoinWhileLogout(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinWhileLogout>(x),
				type = typeof(President.Models.Skills.CollectCoinWhileLogout),
			};
			// No entry depends on the neighbouring codes, so entries can be reordered within the
			// method without changing the table.
			typeTable[516] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.AreaBuildingCollectCoinResetSkill(),
				listConstructor = x => new List<President.Models.Skills.AreaBuildingCollectCoinResetSkill>(x),
				type = typeof(President.Models.Skills.AreaBuildingCollectCoinResetSkill),
			};
			// The instance factory, the list factory and type all name
			// BoostBuildingBuyoutSelfSkill, so code 517 maps to that class alone.
			typeTable[517] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.BoostBuildingBuyoutSelfSkill(),
				listConstructor = x => new List<President.Models.Skills.BoostBuildingBuyoutSelfSkill>(x),
				type = typeof(President.Models.Skills.BoostBuildingBuyoutSelfSkill),
			};
			// The lambdas capture nothing, so DefenceMeteoriteSkill instances can be built at any
			// time after registration.
			typeTable[518] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.DefenceMeteoriteSkill(),
				listConstructor = x => new List<President.Models.Skills.DefenceMeteoriteSkill>(x),
				type = typeof(President.Models.Skills.DefenceMeteoriteSkill),
			};
			// The last code of this block (500 + 19); RegisterTypeTable26 picks up at 520.
			typeTable[519] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.CreateEventPanelSkill(),
				listConstructor = x => new List<President.Models.Skills.CreateEventPanelSkill>(x),
				type = typeof(President.Models.Skills.CreateEventPanelSkill),
			};
		}

		/// <summary>
		/// Registers codes 520 to 539; its entries follow the code-to-class
		/// map in typeToIdDirect.
		/// </summary>
		private static void RegisterTypeTable26()
		{
			// 26 x 20 gives 520, the first code here. HappeningSkill is built through its
			// parameterless constructor.
			typeTable[520] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.HappeningSkill(),
				listConstructor = x => new List<President.Models.Skills.HappeningSkill>(x),
				type = typeof(President.Models.Skills.HappeningSkill),
			};
			// Code 521 gets a fresh ReduceHappeningHpSkill on every call, and its list factory is
			// typed to the same class.
			typeTable[521] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.ReduceHappeningHpSkill(),
				listConstructor = x => new List<President.Models.Skills.ReduceHappeningHpSkill>(x),
				type = typeof(President.Models.Skills.ReduceHappeningHpSkill),
			};
			// If this type and the list element ever differed, objects decoded for code 522 would
			// not match the Type reported here.
			typeTable[522] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.SupportHappeningHpSkill(),
				listConstructor = x => new List<President.Models.Skills.SupportHappeningHpSkill>(x),
				type = typeof(President.Models.Skills.SupportHappeningHpSkill),
			};
			// The factory takes no input, so a new GetCoinAreaBuildingIdsSkill starts with
			// whatever its constructor sets.
			typeTable[523] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GetCoinAreaBuildingIdsSkill(),
				listConstructor = x => new List<President.Models.Skills.GetCoinAreaBuildingIdsSkill>(x),
				type = typeof(President.Models.Skills.GetCoinAreaBuildingIdsSkill),
			};
			// Code 524 for GetCoinRangeBuildingTypesSkill must match the code typeToIdDirect gives
			// that type.
			typeTable[524] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GetCoinRangeBuildingTypesSkill(),
				listConstructor = x => new List<President.Models.Skills.GetCoinRangeBuildingTypesSkill>(x),
				type = typeof(President.Models.Skills.GetCoinRangeBuildingTypesSkill),
			};
			// 525 is the sixth code of the block (520 + 5) and builds
			// GetCoinRangeBuildingSquaresSkill.
			typeTable[525] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GetCoinRangeBuildingSquaresSkill(),
				listConstructor = x => new List<President.Models.Skills.GetCoinRangeBuildingSquaresSkill>(x),
				type = typeof(President.Models.Skills.GetCoinRangeBuildingSquaresSkill),
			};
			// Each decode of code 526 builds a separate GetRandomItemActiveSkill.
			typeTable[526] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GetRandomItemActiveSkill(),
				listConstructor = x => new List<President.Models.Skills.GetRandomItemActiveSkill>(x),
				type = typeof(President.Models.Skills.GetRandomItemActiveSkill),
			};
			// All three members name BoostBuildingCompleteTimeSKill, so code 527 builds and lists
			// only that class.
			typeTable[527] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.BoostBuildingCompleteTimeSKill(),
				listConstructor = x => new List<President.Models.Skills.BoostBuildingCompleteTimeSKill>(x),
				type = typeof(President.Models.Skills.BoostBuildingCompleteTimeSKill),
			};
			// TakeRandomPvpEventSkill needs a parameterless constructor that can be reached from
			// here.
			typeTable[528] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.TakeRandomPvpEventSkill(),
				listConstructor = x => new List<President.Models.Skills.TakeRandomPvpEventSkill>(x),
				type = typeof(President.Models.Skills.TakeRandomPvpEventSkill),
			};
			// Code 529 ends the first half of this block (520 + 9).
			typeTable[529] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.DestroyBuildingObjectRandom(),
				listConstructor = x => new List<President.Models.Skills.DestroyBuildingObjectRandom>(x),
				type = typeof(President.Models.Skills.DestroyBuildingObjectRandom),
			};
			// The list factory produces List<CompleteBuildingRandom> exactly, never a list of some
			// wider element type.
			typeTable[530] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.CompleteBuildingRandom(),
				listConstructor = x => new List<President.Models.Skills.CompleteBuildingRandom>(x),
				type = typeof(President.Models.Skills.CompleteBuildingRandom),
			};
			// A fresh BoostActiveSkillCoolTime on each call for code 531.
			typeTable[531] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.BoostActiveSkillCoolTime(),
				listConstructor = x => new List<President.Models.Skills.BoostActiveSkillCoolTime>(x),
				type = typeof(President.Models.Skills.BoostActiveSkillCoolTime),
			};
			// Code 532 must agree with the code that typeToIdDirect holds for
			// FinishAllProductGenerateItem.
			typeTable[532] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.FinishAllProductGenerateItem(),
				listConstructor = x => new List<President.Models.Skills.FinishAllProductGenerateItem>(x),
				type = typeof(President.Models.Skills.FinishAllProductGenerateItem),
			};
			// Writing 533 again elsewhere would replace this entry without an error.
			typeTable[533] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.ForceCancelBuyOut(),
				listConstructor = x => new List<President.Models.Skills.ForceCancelBuyOut>(x),
				type = typeof(President.Models.Skills.ForceCancelBuyOut),
			};
			// The instance factory and the list factory are independent, so a caller can use
			// either one alone for code 534.
			typeTable[534] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.AutoCollectOtherActiveSkill(),
				listConstructor = x => new List<President.Models.Skills.AutoCollectOtherActiveSkill>(x),
				type = typeof(President.Models.Skills.AutoCollectOtherActiveSkill),
			};
			// FeverMiningActiveSkill is built through its parameterless constructor on every call.
			typeTable[535] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.FeverMiningActiveSkill(),
				listConstructor = x => new List<President.Models.Skills.FeverMiningActiveSkill>(x),
				type = typeof(President.Models.Skills.FeverMiningActiveSkill),
			};
			// The class named in type here is the one both factories produce for code 536.
			typeTable[536] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.GenerateAttackerActiveSkill(),
				listConstructor = x => new List<President.Models.Skills.GenerateAttackerActiveSkill>(x),
				type = typeof(President.Models.Skills.GenerateAttackerActiveSkill),
			};
			// A null factory: code 537 yields no instance, while the two codes after it each build
			// their own class.
			typeTable[537] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.AreaCollectCoinCapacityPassiveSkill>(x),
				type = typeof(President.Models.Skills.AreaCollectCoinCapacityPassiveSkill),
			};
			// Unlike 537 just above, code 538 builds a fresh object.
			typeTable[538] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.AreaCollectCoinCapacityPersentUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.AreaCollectCoinCapacityPersentUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.AreaCollectCoinCapacityPersentUpPassiveSkill),
			};
			// The last code of this block (520 + 19). No method here writes codes 540 to 739.
			typeTable[539] = new ClassInfo
			{
				constructor = () => new President.Models.Skills.AreaCollectCoinCapacityPersentDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.AreaCollectCoinCapacityPersentDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.AreaCollectCoinCapacityPersentDownPassiveSkill),
			};
		}

		/// <summary>
		/// Registers codes 740 to 759; its entries follow the code-to-class
		/// map in typeToIdDirect.
		/// </summary>
		private static void RegisterTypeTable37()
		{
			// 37 x 20 gives 740. UnLockInfoBtnInstructions is built through its parameterless
			// constructor.
			typeTable[740] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.UnLockInfoBtnInstructions(),
				listConstructor = x => new List<President.Tutorial.Defs.UnLockInfoBtnInstructions>(x),
				type = typeof(President.Tutorial.Defs.UnLockInfoBtnInstructions),
			};
			// Each call for 741 returns a new MessageInstruction, never a shared one.
			typeTable[741] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.MessageInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.MessageInstruction>(x),
				type = typeof(President.Tutorial.Defs.MessageInstruction),
			};
			// Code 742 must match the code typeToIdDirect gives HideMessageInstruction.
			typeTable[742] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.HideMessageInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.HideMessageInstruction>(x),
				type = typeof(President.Tutorial.Defs.HideMessageInstruction),
			};
			// Decoding a list for 743 uses the list factory, which yields
			// List<MissionStartInstruction>.
			typeTable[743] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.MissionStartInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.MissionStartInstruction>(x),
				type = typeof(President.Tutorial.Defs.MissionStartInstruction),
			};
			// The type, the factory and the list element all agree on MissionFinishInstruction.
			typeTable[744] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.MissionFinishInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.MissionFinishInstruction>(x),
				type = typeof(President.Tutorial.Defs.MissionFinishInstruction),
			};
			// Code 745 builds a real object, unlike the null factories at 753 and 767.
			typeTable[745] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.MobInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.MobInstruction>(x),
				type = typeof(President.Tutorial.Defs.MobInstruction),
			};
			// AddMobInstruction needs an accessible parameterless constructor for this lambda to
			// compile.
			typeTable[746] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.AddMobInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.AddMobInstruction>(x),
				type = typeof(President.Tutorial.Defs.AddMobInstruction),
			};
			// A later registration of 747 would silently replace this entry.
			typeTable[747] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.RemoveMobInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.RemoveMobInstruction>(x),
				type = typeof(President.Tutorial.Defs.RemoveMobInstruction),
			};
			// The type and the list element type agree, so decoded lists for 748 hold only this
			// class.
			typeTable[748] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.MobTapRewardEffectInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.MobTapRewardEffectInstruction>(x),
				type = typeof(President.Tutorial.Defs.MobTapRewardEffectInstruction),
			};
			// WaitForMobBalloon is built fresh on each call for 749.
			typeTable[749] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.WaitForMobBalloon(),
				listConstructor = x => new List<President.Tutorial.Defs.WaitForMobBalloon>(x),
				type = typeof(President.Tutorial.Defs.WaitForMobBalloon),
			};
			// 750 is the eleventh code of the block (740 + 10).
			typeTable[750] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.WaitForCloseMobBalloon(),
				listConstructor = x => new List<President.Tutorial.Defs.WaitForCloseMobBalloon>(x),
				type = typeof(President.Tutorial.Defs.WaitForCloseMobBalloon),
			};
			// Code 751 still gets a real object; only the null factories return nothing.
			typeTable[751] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.NothingInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.NothingInstruction>(x),
				type = typeof(President.Tutorial.Defs.NothingInstruction),
			};
			// NpcBuildInstruction is built through its parameterless constructor.
			typeTable[752] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.NpcBuildInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.NpcBuildInstruction>(x),
				type = typeof(President.Tutorial.Defs.NpcBuildInstruction),
			};
			// A null factory: code 753 yields no PanelInstruction instance, only typed lists.
			typeTable[753] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Tutorial.Defs.PanelInstruction>(x),
				type = typeof(President.Tutorial.Defs.PanelInstruction),
			};
			// Unlike 753 just above, code 754 builds a fresh object.
			typeTable[754] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.WaitForPanelShowInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.WaitForPanelShowInstruction>(x),
				type = typeof(President.Tutorial.Defs.WaitForPanelShowInstruction),
			};
			// The parameterless construction, the list factory and the type all name
			// WaitForPanelHideInstruction.
			typeTable[755] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.WaitForPanelHideInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.WaitForPanelHideInstruction>(x),
				type = typeof(President.Tutorial.Defs.WaitForPanelHideInstruction),
			};
			// A repeated assignment of 756 elsewhere would overwrite this entry.
			typeTable[756] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SwitchPanelActiveInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SwitchPanelActiveInstruction>(x),
				type = typeof(President.Tutorial.Defs.SwitchPanelActiveInstruction),
			};
			// ShowPanelInstruction needs a parameterless constructor that can be reached from
			// here.
			typeTable[757] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ShowPanelInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ShowPanelInstruction>(x),
				type = typeof(President.Tutorial.Defs.ShowPanelInstruction),
			};
			// The list factory for 758 yields List<ShowMissionPanelInstruction>.
			typeTable[758] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ShowMissionPanelInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ShowMissionPanelInstruction>(x),
				type = typeof(President.Tutorial.Defs.ShowMissionPanelInstruction),
			};
			// The last code of the block (740 + 19); RegisterTypeTable38 continues at 760.
			typeTable[759] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ShowBuildPanelInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ShowBuildPanelInstruction>(x),
				type = typeof(President.Tutorial.Defs.ShowBuildPanelInstruction),
			};
		}

		/// <summary>
		/// Registers codes 760 to 779; its entries follow the code-to-class
		/// map in typeToIdDirect.
		/// </summary>
		private static void RegisterTypeTable38()
		{
			// 38 x 20 gives 760, and HidePanelInstruction opens the block.
			typeTable[760] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.HidePanelInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.HidePanelInstruction>(x),
				type = typeof(President.Tutorial.Defs.HidePanelInstruction),
			};
			// Each decode of 761 builds its own CrystalAddInstruction.
			typeTable[761] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.CrystalAddInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.CrystalAddInstruction>(x),
				type = typeof(President.Tutorial.Defs.CrystalAddInstruction),
			};
			// PriceAddInstruction needs a parameterless constructor that can be reached from here.
			typeTable[762] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PriceAddInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PriceAddInstruction>(x),
				type = typeof(President.Tutorial.Defs.PriceAddInstruction),
			};
			// Code 763 must agree with the code that typeToIdDirect holds for ItemAddInstruction.
			typeTable[763] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ItemAddInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ItemAddInstruction>(x),
				type = typeof(President.Tutorial.Defs.ItemAddInstruction),
			};
			// 764 is the fifth code of the block (760 + 4).
			typeTable[764] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.AddStorePriceInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.AddStorePriceInstruction>(x),
				type = typeof(President.Tutorial.Defs.AddStorePriceInstruction),
			};
			// The type and the list element both name PopulationAddInstruction.
			typeTable[765] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PopulationAddInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PopulationAddInstruction>(x),
				type = typeof(President.Tutorial.Defs.PopulationAddInstruction),
			};
			// ResetFistforwardPeopleInstruction gets a fresh instance on every call.
			typeTable[766] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ResetFistforwardPeopleInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ResetFistforwardPeopleInstruction>(x),
				type = typeof(President.Tutorial.Defs.ResetFistforwardPeopleInstruction),
			};
			// A null factory: code 767 gives no PreDownloadInstruction instance, while the three
			// codes after it do build objects.
			typeTable[767] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Tutorial.Defs.PreDownloadInstruction>(x),
				type = typeof(President.Tutorial.Defs.PreDownloadInstruction),
			};
			// Unlike 767 just above, code 768 builds a fresh object.
			typeTable[768] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PreDownloadGachaInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PreDownloadGachaInstruction>(x),
				type = typeof(President.Tutorial.Defs.PreDownloadGachaInstruction),
			};
			// A repeated 769 would silently replace this entry.
			typeTable[769] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PreDownloadBuildingInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PreDownloadBuildingInstruction>(x),
				type = typeof(President.Tutorial.Defs.PreDownloadBuildingInstruction),
			};
			// 770 is the eleventh code here (760 + 10).
			typeTable[770] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PreDownloadBuildingIconInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PreDownloadBuildingIconInstruction>(x),
				type = typeof(President.Tutorial.Defs.PreDownloadBuildingIconInstruction),
			};
			// PromoteInstruction is built through its parameterless constructor.
			typeTable[771] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PromoteInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PromoteInstruction>(x),
				type = typeof(President.Tutorial.Defs.PromoteInstruction),
			};
			// Code 772 must match the code typeToIdDirect gives LockPromotionInstruction.
			typeTable[772] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.LockPromotionInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.LockPromotionInstruction>(x),
				type = typeof(President.Tutorial.Defs.LockPromotionInstruction),
			};
			// Code 773 is separate from 772, with its own class and entry; the two share nothing.
			typeTable[773] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.UnlockPromotionInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.UnlockPromotionInstruction>(x),
				type = typeof(President.Tutorial.Defs.UnlockPromotionInstruction),
			};
			// Each call for 774 returns a new PseudoAttackLoginInstruction.
			typeTable[774] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PseudoAttackLoginInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PseudoAttackLoginInstruction>(x),
				type = typeof(President.Tutorial.Defs.PseudoAttackLoginInstruction),
			};
			// Code 775 must match the code typeToIdDirect gives PseudoLoginInstruction.
			typeTable[775] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PseudoLoginInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PseudoLoginInstruction>(x),
				type = typeof(President.Tutorial.Defs.PseudoLoginInstruction),
			};
			// The list factory for 776 yields List<PvpShowBattleMembers>.
			typeTable[776] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PvpShowBattleMembers(),
				listConstructor = x => new List<President.Tutorial.Defs.PvpShowBattleMembers>(x),
				type = typeof(President.Tutorial.Defs.PvpShowBattleMembers),
			};
			// PvpAddStorage needs an accessible parameterless constructor.
			typeTable[777] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PvpAddStorage(),
				listConstructor = x => new List<President.Tutorial.Defs.PvpAddStorage>(x),
				type = typeof(President.Tutorial.Defs.PvpAddStorage),
			};
			// The type, the factory and the list element agree on PvpUpdateStorage.
			typeTable[778] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PvpUpdateStorage(),
				listConstructor = x => new List<President.Tutorial.Defs.PvpUpdateStorage>(x),
				type = typeof(President.Tutorial.Defs.PvpUpdateStorage),
			};
			// The last code of the block (760 + 19); RegisterTypeTable39 starts at 780.
			typeTable[779] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PvpShowMiniMissions(),
				listConstructor = x => new List<President.Tutorial.Defs.PvpShowMiniMissions>(x),
				type = typeof(President.Tutorial.Defs.PvpShowMiniMissions),
			};
		}

		/// <summary>
		/// Registers codes 780 to 799; its entries follow the code-to-class
		/// map in typeToIdDirect.
		/// </summary>
		private static void RegisterTypeTable39()
		{
			// 39 x 20 gives 780, and SetFieldRangeInstruction opens the block.
			typeTable[780] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SetFieldRangeInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SetFieldRangeInstruction>(x),
				type = typeof(President.Tutorial.Defs.SetFieldRangeInstruction),
			};
			// ClearFieldRangeInstruction is built fresh on each call.
			typeTable[781] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ClearFieldRangeInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ClearFieldRangeInstruction>(x),
				type = typeof(President.Tutorial.Defs.ClearFieldRangeInstruction),
			};
			// The type and the list element agree, so decoded lists for 782 hold only this class.
			typeTable[782] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SetResourceLineInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SetResourceLineInstruction>(x),
				type = typeof(President.Tutorial.Defs.SetResourceLineInstruction),
			};
			// A second registration of 783 would win over this one without an error.
			typeTable[783] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ClearAllResourceLinesInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ClearAllResourceLinesInstruction>(x),
				type = typeof(President.Tutorial.Defs.ClearAllResourceLinesInstruction),
			};
			// 784 is the fifth code here (780 + 4).
			typeTable[784] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SelectBuildingInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SelectBuildingInstruction>(x),
				type = typeof(President.Tutorial.Defs.SelectBuildingInstruction),
			};
			// UnselectBuildingInstruction is built through its parameterless constructor.
			typeTable[785] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.UnselectBuildingInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.UnselectBuildingInstruction>(x),
				type = typeof(President.Tutorial.Defs.UnselectBuildingInstruction),
			};
			// This class is separate from the one at 784 and has its own code.
			typeTable[786] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SelectTemporaryBuildingInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SelectTemporaryBuildingInstruction>(x),
				type = typeof(President.Tutorial.Defs.SelectTemporaryBuildingInstruction),
			};
			// SingleLoginInstruction needs a parameterless constructor that can be reached from
			// here.
			typeTable[787] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SingleLoginInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SingleLoginInstruction>(x),
				type = typeof(President.Tutorial.Defs.SingleLoginInstruction),
			};
			// Every decode of 788 creates a new object.
			typeTable[788] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PlayPartVoiceInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PlayPartVoiceInstruction>(x),
				type = typeof(President.Tutorial.Defs.PlayPartVoiceInstruction),
			};
			// Code 789 must agree with the code that typeToIdDirect holds for this class.
			typeTable[789] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PlayTutorialOtherVoiceInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PlayTutorialOtherVoiceInstruction>(x),
				type = typeof(President.Tutorial.Defs.PlayTutorialOtherVoiceInstruction),
			};
			// 790 is the eleventh code of the block (780 + 10).
			typeTable[790] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.PlayTutorialVoiceInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.PlayTutorialVoiceInstruction>(x),
				type = typeof(President.Tutorial.Defs.PlayTutorialVoiceInstruction),
			};
			// StopTutorialVoiceInstruction gets a fresh instance on every call.
			typeTable[791] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.StopTutorialVoiceInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.StopTutorialVoiceInstruction>(x),
				type = typeof(President.Tutorial.Defs.StopTutorialVoiceInstruction),
			};
			// The list factory for 792 builds List<ReleaseTutorialVoiceInstruction>.
			typeTable[792] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ReleaseTutorialVoiceInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ReleaseTutorialVoiceInstruction>(x),
				type = typeof(President.Tutorial.Defs.ReleaseTutorialVoiceInstruction),
			};
			// A null factory: code 793 yields no SpotlightInstruction instance, only typed lists,
			// while 794 onward build objects.
			typeTable[793] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightInstruction>(x),
				type = typeof(President.Tutorial.Defs.SpotlightInstruction),
			};
			// Unlike 793 just above, code 794 builds a fresh object.
			typeTable[794] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightOnGridPositionInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnGridPositionInstruction>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnGridPositionInstruction),
			};
			// The type, the factory and the list element all name SpotlightOnBuildingInstruction.
			typeTable[795] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightOnBuildingInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnBuildingInstruction>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnBuildingInstruction),
			};
			// Code 796 is separate from 797; each has its own class and entry.
			typeTable[796] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ZoomBuildingInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ZoomBuildingInstruction>(x),
				type = typeof(President.Tutorial.Defs.ZoomBuildingInstruction),
			};
			// ZoomBuildingDiffInstruction is built through its parameterless constructor.
			typeTable[797] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ZoomBuildingDiffInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ZoomBuildingDiffInstruction>(x),
				type = typeof(President.Tutorial.Defs.ZoomBuildingDiffInstruction),
			};
			// The type and the list element both name SpotlightOnTroubleeInstruction.
			typeTable[798] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightOnTroubleeInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnTroubleeInstruction>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnTroubleeInstruction),
			};
			// The last code of the block (780 + 19); RegisterTypeTable40 starts at 800.
			typeTable[799] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.FocusNeedPowerBuilding(),
				listConstructor = x => new List<President.Tutorial.Defs.FocusNeedPowerBuilding>(x),
				type = typeof(President.Tutorial.Defs.FocusNeedPowerBuilding),
			};
		}

		/// <summary>
		/// Registers codes 800 to 819; its entries follow the code-to-class
		/// map in typeToIdDirect.
		/// </summary>
		private static void RegisterTypeTable40()
		{
			// 40 x 20 gives 800. FocusNeedWaterBuilding opens the block with a fresh object on
			// each call.
			typeTable[800] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.FocusNeedWaterBuilding(),
				listConstructor = x => new List<President.Tutorial.Defs.FocusNeedWaterBuilding>(x),
				type = typeof(President.Tutorial.Defs.FocusNeedWaterBuilding),
			};
			// Code 801 must match the code typeToIdDirect gives FocusNeedEnergyBuilding.
			typeTable[801] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.FocusNeedEnergyBuilding(),
				listConstructor = x => new List<President.Tutorial.Defs.FocusNeedEnergyBuilding>(x),
				type = typeof(President.Tutorial.Defs.FocusNeedEnergyBuilding),
			};
			// SpotlightGrowingHouse needs an accessible parameterless constructor.
			typeTable[802] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightGrowingHouse(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightGrowingHouse>(x),
				type = typeof(President.Tutorial.Defs.SpotlightGrowingHouse),
			};
			// UnspotlightInstruction is built through its parameterless constructor.
			typeTable[803] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.UnspotlightInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.UnspotlightInstruction>(x),
				type = typeof(President.Tutorial.Defs.UnspotlightInstruction),
			};
			// Code 804 still yields a real object, not null.
			typeTable[804] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightOnNothing(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnNothing>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnNothing),
			};
			// A repeated 805 would silently replace this entry.
			typeTable[805] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightMoveInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightMoveInstruction>(x),
				type = typeof(President.Tutorial.Defs.SpotlightMoveInstruction),
			};
			// The type and the list element agree, so decoded lists for 806 hold only this class.
			typeTable[806] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightAnimateInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightAnimateInstruction>(x),
				type = typeof(President.Tutorial.Defs.SpotlightAnimateInstruction),
			};
			// SpotlightOnUI gets a fresh instance on every call.
			typeTable[807] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightOnUI(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnUI>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnUI),
			};
			// Codes 808 and 809 must match the codes typeToIdDirect gives these classes.
			typeTable[808] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlistOnStoreBuildingItem(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlistOnStoreBuildingItem>(x),
				type = typeof(President.Tutorial.Defs.SpotlistOnStoreBuildingItem),
			};
			// SpotlistOnStoreLandItem is built fresh on each call.
			typeTable[809] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlistOnStoreLandItem(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlistOnStoreLandItem>(x),
				type = typeof(President.Tutorial.Defs.SpotlistOnStoreLandItem),
			};
			// A null factory: code 810 gives no SpotlightOnStoreItem instance, only typed lists.
			typeTable[810] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnStoreItem>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnStoreItem),
			};
			// Unlike 810 just above, code 811 builds a real object.
			typeTable[811] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightOnStoreItemInfo(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnStoreItemInfo>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnStoreItemInfo),
			};
			// The type, the factory and the list element all name SpotlightOnProduceItem.
			typeTable[812] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightOnProduceItem(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnProduceItem>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnProduceItem),
			};
			// SpotlightLandStoreItem needs a parameterless constructor that can be reached from
			// here.
			typeTable[813] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightLandStoreItem(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightLandStoreItem>(x),
				type = typeof(President.Tutorial.Defs.SpotlightLandStoreItem),
			};
			// The list factory for 814 yields List<SpotlightOnMobInstruction>.
			typeTable[814] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.SpotlightOnMobInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.SpotlightOnMobInstruction>(x),
				type = typeof(President.Tutorial.Defs.SpotlightOnMobInstruction),
			};
			// Each decode of 815 builds its own object.
			typeTable[815] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ScheduleSelectStoreBuildingItemInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ScheduleSelectStoreBuildingItemInstruction>(x),
				type = typeof(President.Tutorial.Defs.ScheduleSelectStoreBuildingItemInstruction),
			};
			// ScheduleSelectStoreGachaItemInstruction is built through its parameterless
			// constructor.
			typeTable[816] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ScheduleSelectStoreGachaItemInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ScheduleSelectStoreGachaItemInstruction>(x),
				type = typeof(President.Tutorial.Defs.ScheduleSelectStoreGachaItemInstruction),
			};
			// Code 817 must agree with the code that typeToIdDirect holds for this class.
			typeTable[817] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.HighLightStoreInfoInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.HighLightStoreInfoInstruction>(x),
				type = typeof(President.Tutorial.Defs.HighLightStoreInfoInstruction),
			};
			// A second registration of 818 would overwrite this entry.
			typeTable[818] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ChangeStoreCategoryInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ChangeStoreCategoryInstruction>(x),
				type = typeof(President.Tutorial.Defs.ChangeStoreCategoryInstruction),
			};
			// The last code written here (800 + 19); none of these methods registers 820 or above.
			typeTable[819] = new ClassInfo
			{
				constructor = () => new President.Tutorial.Defs.ScheduleSelectStoreLandItemInstruction(),
				listConstructor = x => new List<President.Tutorial.Defs.ScheduleSelectStoreLandItemInstruction>(x),
				type = typeof(President.Tutorial.Defs.ScheduleSelectStoreLandItemInstruction),
			};
		}
	}
}

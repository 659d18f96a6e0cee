/*
 * Fills the shared typeTable with entries for indices 60 through 99, split across two static
 * methods that each cover twenty consecutive slots. Each entry pairs an index with a ClassInfo
 * holding three things: the model type, a delegate that creates an instance of it, and a delegate
 * that passes its argument to a List constructor of that element type. Code holding only an index
 * can use the entry to make an object or a typed list without naming the type. typeTable must
 * exist before either method runs. Because the two methods write disjoint ranges, either can run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Assigns slots 60 to 79 only. Reassigning a slot overwrites the previous entry with no
		/// check, so an index reused here or elsewhere silently maps to whichever registration ran
		/// last.
		/// </summary>
		static void RegisterTypeTable3()
		{
			// Each lambda creates a fresh object on every call, so repeated lookups of index 60
			// never share an instance. listConstructor hands x directly to the
			// List<AttackerLevelUpAction> constructor, so what x means depends on which List
			// overload its type selects.
			typeTable[60] = new ClassInfo {constructor = ()=>{return new President.Models.AttackerLevelUpAction();},listConstructor = (x)=>{return new List<President.Models.AttackerLevelUpAction>(x);},type = typeof(President.Models.AttackerLevelUpAction)  };
			typeTable[61] = new ClassInfo {constructor = ()=>{return new President.Models.FasterLevelUpBuildingWithTicketAction();},listConstructor = (x)=>{return new List<President.Models.FasterLevelUpBuildingWithTicketAction>(x);},type = typeof(President.Models.FasterLevelUpBuildingWithTicketAction)  };
			typeTable[62] = new ClassInfo {constructor = ()=>{return new President.Models.FasterPromotionWithTicketAction();},listConstructor = (x)=>{return new List<President.Models.FasterPromotionWithTicketAction>(x);},type = typeof(President.Models.FasterPromotionWithTicketAction)  };
			// Example: typeTable[63].constructor() returns a new FinishLevelUpBuildingAction,
			// typeTable[63].type is typeof(FinishLevelUpBuildingAction), and
			// typeTable[63].listConstructor(x) yields a List<FinishLevelUpBuildingAction>, so all
			// three members of one entry agree on a single type.
			typeTable[63] = new ClassInfo {constructor = ()=>{return new President.Models.FinishLevelUpBuildingAction();},listConstructor = (x)=>{return new List<President.Models.FinishLevelUpBuildingAction>(x);},type = typeof(President.Models.FinishLevelUpBuildingAction)  };
			typeTable[64] = new ClassInfo {constructor = ()=>{return new President.Models.FinishLevelUpBuildingWithGoldAction();},listConstructor = (x)=>{return new List<President.Models.FinishLevelUpBuildingWithGoldAction>(x);},type = typeof(President.Models.FinishLevelUpBuildingWithGoldAction)  };
			typeTable[65] = new ClassInfo {constructor = ()=>{return new President.Models.FinishPromotionBuildingAction();},listConstructor = (x)=>{return new List<President.Models.FinishPromotionBuildingAction>(x);},type = typeof(President.Models.FinishPromotionBuildingAction)  };
			typeTable[66] = new ClassInfo {constructor = ()=>{return new President.Models.FinishPromotionBuildingNowAction();},listConstructor = (x)=>{return new List<President.Models.FinishPromotionBuildingNowAction>(x);},type = typeof(President.Models.FinishPromotionBuildingNowAction)  };
			// Slots 67 to 70 cover the start variants for level-up and promotion, each with and
			// without gold. Each slot is a separate type, so swapping two indices would change
			// which class an index resolves to.
			typeTable[67] = new ClassInfo {constructor = ()=>{return new President.Models.StartLevelUpBuildingAction();},listConstructor = (x)=>{return new List<President.Models.StartLevelUpBuildingAction>(x);},type = typeof(President.Models.StartLevelUpBuildingAction)  };
			typeTable[68] = new ClassInfo {constructor = ()=>{return new President.Models.StartLevelUpBuildingWithGoldAction();},listConstructor = (x)=>{return new List<President.Models.StartLevelUpBuildingWithGoldAction>(x);},type = typeof(President.Models.StartLevelUpBuildingWithGoldAction)  };
			typeTable[69] = new ClassInfo {constructor = ()=>{return new President.Models.StartPromotionBuildingAction();},listConstructor = (x)=>{return new List<President.Models.StartPromotionBuildingAction>(x);},type = typeof(President.Models.StartPromotionBuildingAction)  };
			typeTable[70] = new ClassInfo {constructor = ()=>{return new President.Models.StartPromotionBuildingWithGoldAction();},listConstructor = (x)=>{return new List<President.Models.StartPromotionBuildingWithGoldAction>(x);},type = typeof(President.Models.StartPromotionBuildingWithGoldAction)  };
			// Index 71 falls between the building level-up entries and the release and repair
			// entries. Each slot is independent, so nothing depends on neighbouring entries
			// sharing a theme.
			typeTable[71] = new ClassInfo {constructor = ()=>{return new President.Models.ReduceHappeningHPAction();},listConstructor = (x)=>{return new List<President.Models.ReduceHappeningHPAction>(x);},type = typeof(President.Models.ReduceHappeningHPAction)  };
			typeTable[72] = new ClassInfo {constructor = ()=>{return new President.Models.ReleaseBuildingAction();},listConstructor = (x)=>{return new List<President.Models.ReleaseBuildingAction>(x);},type = typeof(President.Models.ReleaseBuildingAction)  };
			typeTable[73] = new ClassInfo {constructor = ()=>{return new President.Models.ReleaseObjectAction();},listConstructor = (x)=>{return new List<President.Models.ReleaseObjectAction>(x);},type = typeof(President.Models.ReleaseObjectAction)  };
			typeTable[74] = new ClassInfo {constructor = ()=>{return new President.Models.ReleaseObjectWithGoldAction();},listConstructor = (x)=>{return new List<President.Models.ReleaseObjectWithGoldAction>(x);},type = typeof(President.Models.ReleaseObjectWithGoldAction)  };
			typeTable[75] = new ClassInfo {constructor = ()=>{return new President.Models.RepairBuildingAbilityAction();},listConstructor = (x)=>{return new List<President.Models.RepairBuildingAbilityAction>(x);},type = typeof(President.Models.RepairBuildingAbilityAction)  };
			typeTable[76] = new ClassInfo {constructor = ()=>{return new President.Models.RepairBuildingAbilityWithGoldAction();},listConstructor = (x)=>{return new List<President.Models.RepairBuildingAbilityWithGoldAction>(x);},type = typeof(President.Models.RepairBuildingAbilityWithGoldAction)  };
			typeTable[77] = new ClassInfo {constructor = ()=>{return new President.Models.StartBuildingAction();},listConstructor = (x)=>{return new List<President.Models.StartBuildingAction>(x);},type = typeof(President.Models.StartBuildingAction)  };
			typeTable[78] = new ClassInfo {constructor = ()=>{return new President.Models.StartBuildingWithGoldAction();},listConstructor = (x)=>{return new List<President.Models.StartBuildingWithGoldAction>(x);},type = typeof(President.Models.StartBuildingWithGoldAction)  };
			// Unlike its neighbours, this constructor returns null rather than an object. A caller
			// creating from index 79 gets null, while listConstructor and type still work, so
			// lists typed as BuyoutAction can hold instances created from other slots.
			typeTable[79] = new ClassInfo {constructor = ()=>{return null;},listConstructor = (x)=>{return new List<President.Models.BuyoutAction>(x);},type = typeof(President.Models.BuyoutAction)  };
		}
		/// <summary>
		/// Assigns slots 80 to 99, continuing directly after the range filled above with no gap or
		/// overlap, so together the two methods cover 60 through 99.
		/// </summary>
		static void RegisterTypeTable4()
		{
			// Slots 80 to 88 are the buyout actions. Every one of them has a working constructor,
			// unlike index 79 for BuyoutAction itself.
			typeTable[80] = new ClassInfo {constructor = ()=>{return new President.Models.CancelBuyoutAction();},listConstructor = (x)=>{return new List<President.Models.CancelBuyoutAction>(x);},type = typeof(President.Models.CancelBuyoutAction)  };
			typeTable[81] = new ClassInfo {constructor = ()=>{return new President.Models.CancelBuyoutByUserAction();},listConstructor = (x)=>{return new List<President.Models.CancelBuyoutByUserAction>(x);},type = typeof(President.Models.CancelBuyoutByUserAction)  };
			typeTable[82] = new ClassInfo {constructor = ()=>{return new President.Models.FinishBoostBuyoutAction();},listConstructor = (x)=>{return new List<President.Models.FinishBoostBuyoutAction>(x);},type = typeof(President.Models.FinishBoostBuyoutAction)  };
			typeTable[83] = new ClassInfo {constructor = ()=>{return new President.Models.FinishBuyoutAction();},listConstructor = (x)=>{return new List<President.Models.FinishBuyoutAction>(x);},type = typeof(President.Models.FinishBuyoutAction)  };
			typeTable[84] = new ClassInfo {constructor = ()=>{return new President.Models.FinishBuyoutByUserAction();},listConstructor = (x)=>{return new List<President.Models.FinishBuyoutByUserAction>(x);},type = typeof(President.Models.FinishBuyoutByUserAction)  };
			typeTable[85] = new ClassInfo {constructor = ()=>{return new President.Models.OpposedBuyoutAction();},listConstructor = (x)=>{return new List<President.Models.OpposedBuyoutAction>(x);},type = typeof(President.Models.OpposedBuyoutAction)  };
			typeTable[86] = new ClassInfo {constructor = ()=>{return new President.Models.RemoveBuyoutAction();},listConstructor = (x)=>{return new List<President.Models.RemoveBuyoutAction>(x);},type = typeof(President.Models.RemoveBuyoutAction)  };
			// Index 87 is StartBuyoutByUserAction and 88 is StartBuyoutAction. This ordering
			// differs from the cancel and finish pairs above, where the plain action comes before
			// its ByUser form, so anything that relies on index order must use these exact
			// numbers.
			typeTable[87] = new ClassInfo {constructor = ()=>{return new President.Models.StartBuyoutByUserAction();},listConstructor = (x)=>{return new List<President.Models.StartBuyoutByUserAction>(x);},type = typeof(President.Models.StartBuyoutByUserAction)  };
			typeTable[88] = new ClassInfo {constructor = ()=>{return new President.Models.StartBuyoutAction();},listConstructor = (x)=>{return new List<President.Models.StartBuyoutAction>(x);},type = typeof(President.Models.StartBuyoutAction)  };
			// Like index 79, this entry's constructor returns null. Only the list delegate and
			// type are usable for BasicEventPanelAction, so a caller that builds from this index
			// must handle a null result.
			typeTable[89] = new ClassInfo {constructor = ()=>{return null;},listConstructor = (x)=>{return new List<President.Models.BasicEventPanelAction>(x);},type = typeof(President.Models.BasicEventPanelAction)  };
			// The second null-constructor entry in this method. Of the forty entries in these two
			// methods, exactly three return null this way: indices 79, 89 and 90.
			typeTable[90] = new ClassInfo {constructor = ()=>{return null;},listConstructor = (x)=>{return new List<President.Models.BuildingEventPanelAction>(x);},type = typeof(President.Models.BuildingEventPanelAction)  };
			// Indices 91 to 98 each map to a distinct event panel action type, and each
			// constructor returns a new instance.
			typeTable[91] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelBombAction();},listConstructor = (x)=>{return new List<President.Models.EventPanelBombAction>(x);},type = typeof(President.Models.EventPanelBombAction)  };
			// The type name is used exactly as declared in the model namespace. The constructor,
			// list and typeof members all refer to that same identifier, so renaming it requires
			// updating all three in this entry.
			typeTable[92] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelBuildingChaneOwnerAction();},listConstructor = (x)=>{return new List<President.Models.EventPanelBuildingChaneOwnerAction>(x);},type = typeof(President.Models.EventPanelBuildingChaneOwnerAction)  };
			typeTable[93] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelBuildingLevelMaxAction();},listConstructor = (x)=>{return new List<President.Models.EventPanelBuildingLevelMaxAction>(x);},type = typeof(President.Models.EventPanelBuildingLevelMaxAction)  };
			typeTable[94] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelBuildingLevelOneAction();},listConstructor = (x)=>{return new List<President.Models.EventPanelBuildingLevelOneAction>(x);},type = typeof(President.Models.EventPanelBuildingLevelOneAction)  };
			typeTable[95] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelCoinDecreaseAction();},listConstructor = (x)=>{return new List<President.Models.EventPanelCoinDecreaseAction>(x);},type = typeof(President.Models.EventPanelCoinDecreaseAction)  };
			typeTable[96] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelCoinHalfAction();},listConstructor = (x)=>{return new List<President.Models.EventPanelCoinHalfAction>(x);},type = typeof(President.Models.EventPanelCoinHalfAction)  };
			typeTable[97] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelCoinIncreaseAction();},listConstructor = (x)=>{return new List<President.Models.EventPanelCoinIncreaseAction>(x);},type = typeof(President.Models.EventPanelCoinIncreaseAction)  };
			typeTable[98] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelCoinZeroAction();},listConstructor = (x)=>{return new List<President.Models.EventPanelCoinZeroAction>(x);},type = typeof(President.Models.EventPanelCoinZeroAction)  };
			// Index 99 is the last slot either method writes. If typeTable is a fixed-size array,
			// it must have room for at least one hundred entries, or this assignment is the first
			// one to fail.
			typeTable[99] = new ClassInfo {constructor = ()=>{return new President.Models.EventPanelStart();},listConstructor = (x)=>{return new List<President.Models.EventPanelStart>(x);},type = typeof(President.Models.EventPanelStart)  };
		}
	}
}

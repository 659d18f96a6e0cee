/*
 * Fills the shared static typeTable so that integer indexes 20 through 59 each map to a ClassInfo
 * for one President.Models action type. RegisterTypeTable1 writes indexes 20 to 39 and
 * RegisterTypeTable2 writes 40 to 59, so neither method touches the other's slots. Each ClassInfo
 * carries three things: a delegate that creates a fresh empty instance, a delegate that builds a
 * typed List of that type from its argument x, and the Type object itself. Lookups by these
 * indexes only find entries after the matching Register method has run, and a later write to the
 * same index replaces the earlier entry.
 */
using System.Collections.Generic;
namespace President
{
    public partial class StaticObjSerializer
    {
        // typeTable1 register
        static void RegisterTypeTable1()
        {
            // Every entry follows the same pattern, and the three members must name the same type.
            // If constructor made one class but type reported another, anything that uses type to
            // check or reflect on an object made by constructor would disagree with it. The
            // lambdas are not called here; each call to constructor later yields a new object
            // rather than a shared one.
            typeTable[20] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerCollectCoinAction(),
                listConstructor = x => new List<President.Models.AttackerCollectCoinAction>(x),
                type = typeof(President.Models.AttackerCollectCoinAction)
            };
            // listConstructor is typed per entry, so the list it returns is a List of exactly this
            // model type. That holds even though callers reach it through the ClassInfo member
            // without naming the type. x goes straight to the List constructor, and its meaning
            // depends on which constructor that argument selects.
            typeTable[21] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerCollectItemAction(),
                listConstructor = x => new List<President.Models.AttackerCollectItemAction>(x),
                type = typeof(President.Models.AttackerCollectItemAction)
            };
            // Indexes rise by one per entry with no gaps in this method, so index 22 maps only to
            // AttackerFinishAction. Renumbering an entry changes which type that number produces
            // from the table.
            typeTable[22] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerFinishAction(),
                listConstructor = x => new List<President.Models.AttackerFinishAction>(x),
                type = typeof(President.Models.AttackerFinishAction)
            };
            typeTable[23] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerGenerateAction(),
                listConstructor = x => new List<President.Models.AttackerGenerateAction>(x),
                type = typeof(President.Models.AttackerGenerateAction)
            };
            typeTable[24] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerMineDefenseAction(),
                listConstructor = x => new List<President.Models.AttackerMineDefenseAction>(x),
                type = typeof(President.Models.AttackerMineDefenseAction)
            };
            typeTable[25] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerOwnerLoginAction(),
                listConstructor = x => new List<President.Models.AttackerOwnerLoginAction>(x),
                type = typeof(President.Models.AttackerOwnerLoginAction)
            };
            // Slot 26 holds AttackerPutAction and slot 27 holds AttackerPutDefenderAction. Their
            // names are close but they are separate types with separate factories, so swapping the
            // two numbers would swap which type each index builds.
            typeTable[26] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerPutAction(),
                listConstructor = x => new List<President.Models.AttackerPutAction>(x),
                type = typeof(President.Models.AttackerPutAction)
            };
            typeTable[27] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerPutDefenderAction(),
                listConstructor = x => new List<President.Models.AttackerPutDefenderAction>(x),
                type = typeof(President.Models.AttackerPutDefenderAction)
            };
            typeTable[28] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerReportDefenseBuildingAction(),
                listConstructor = x => new List<President.Models.AttackerReportDefenseBuildingAction>(x),
                type = typeof(President.Models.AttackerReportDefenseBuildingAction)
            };
            typeTable[29] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerTakeHappeningAction(),
                listConstructor = x => new List<President.Models.AttackerTakeHappeningAction>(x),
                type = typeof(President.Models.AttackerTakeHappeningAction)
            };
            // Indexes 30 and 31 keep the attacker series going after the happening-related
            // attacker entry at 29. This shows that the numbering follows the order of
            // registration rather than grouping by name.
            typeTable[30] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerBuildingBreakdownAction(),
                listConstructor = x => new List<President.Models.AttackerBuildingBreakdownAction>(x),
                type = typeof(President.Models.AttackerBuildingBreakdownAction)
            };
            typeTable[31] = new ClassInfo()
            {
                constructor = () => new President.Models.AttackerBuildingRecoveryAction(),
                listConstructor = x => new List<President.Models.AttackerBuildingRecoveryAction>(x),
                type = typeof(President.Models.AttackerBuildingRecoveryAction)
            };
            // From index 32 the first method stops registering attacker types and moves on to
            // boost actions. The split between the two methods therefore rests on index ranges,
            // not on the kind of action.
            typeTable[32] = new ClassInfo()
            {
                constructor = () => new President.Models.BoostActiveSkillAction(),
                listConstructor = x => new List<President.Models.BoostActiveSkillAction>(x),
                type = typeof(President.Models.BoostActiveSkillAction)
            };
            typeTable[33] = new ClassInfo()
            {
                constructor = () => new President.Models.BoostAllCoinAction(),
                listConstructor = x => new List<President.Models.BoostAllCoinAction>(x),
                type = typeof(President.Models.BoostAllCoinAction)
            };
            // BoostAllCoinAction at 33 and BoostCoinAction at 34 are distinct entries. A reader
            // that holds index 34 gets the single-coin type, not the all-coin one.
            typeTable[34] = new ClassInfo()
            {
                constructor = () => new President.Models.BoostCoinAction(),
                listConstructor = x => new List<President.Models.BoostCoinAction>(x),
                type = typeof(President.Models.BoostCoinAction)
            };
            typeTable[35] = new ClassInfo()
            {
                constructor = () => new President.Models.BoostCollectItemAction(),
                listConstructor = x => new List<President.Models.BoostCollectItemAction>(x),
                type = typeof(President.Models.BoostCollectItemAction)
            };
            typeTable[36] = new ClassInfo()
            {
                constructor = () => new President.Models.BoostProductAction(),
                listConstructor = x => new List<President.Models.BoostProductAction>(x),
                type = typeof(President.Models.BoostProductAction)
            };
            // Indexes 37 through 39 register building actions at the end of the first method's
            // range.
            typeTable[37] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingDeleteAction(),
                listConstructor = x => new List<President.Models.BuildingDeleteAction>(x),
                type = typeof(President.Models.BuildingDeleteAction)
            };
            typeTable[38] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingLeftAction(),
                listConstructor = x => new List<President.Models.BuildingLeftAction>(x),
                type = typeof(President.Models.BuildingLeftAction)
            };
            // Index 39 is the last slot written by RegisterTypeTable1. The second method starts at
            // 40, so the two ranges meet with no overlap and no hole between them.
            typeTable[39] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingUpdateAction(),
                listConstructor = x => new List<President.Models.BuildingUpdateAction>(x),
                type = typeof(President.Models.BuildingUpdateAction)
            };
        }
        // typeTable2 register
        static void RegisterTypeTable2()
        {
            // RegisterTypeTable2 begins at index 40. Because its slots are disjoint from the first
            // method's, the two methods can run in either order and still produce the same table.
            typeTable[40] = new ClassInfo()
            {
                constructor = () => new President.Models.CollectAction(),
                listConstructor = x => new List<President.Models.CollectAction>(x),
                type = typeof(President.Models.CollectAction)
            };
            typeTable[41] = new ClassInfo()
            {
                constructor = () => new President.Models.FasterActiveSkillAction(),
                listConstructor = x => new List<President.Models.FasterActiveSkillAction>(x),
                type = typeof(President.Models.FasterActiveSkillAction)
            };
            // The longest type name appears three times in this entry. Changing it in only one
            // place would leave constructor, listConstructor and type describing different
            // classes.
            typeTable[42] = new ClassInfo()
            {
                constructor = () => new President.Models.FasterBuildingCompleteWithTicketAction(),
                listConstructor = x => new List<President.Models.FasterBuildingCompleteWithTicketAction>(x),
                type = typeof(President.Models.FasterBuildingCompleteWithTicketAction)
            };
            typeTable[43] = new ClassInfo()
            {
                constructor = () => new President.Models.FasterCoinAction(),
                listConstructor = x => new List<President.Models.FasterCoinAction>(x),
                type = typeof(President.Models.FasterCoinAction)
            };
            typeTable[44] = new ClassInfo()
            {
                constructor = () => new President.Models.FasterCollectItemAction(),
                listConstructor = x => new List<President.Models.FasterCollectItemAction>(x),
                type = typeof(President.Models.FasterCollectItemAction)
            };
            typeTable[45] = new ClassInfo()
            {
                constructor = () => new President.Models.FasterProductAction(),
                listConstructor = x => new List<President.Models.FasterProductAction>(x),
                type = typeof(President.Models.FasterProductAction)
            };
            // Indexes 46 through 49 hold the finish actions. FinishBuildingAction at 48 and
            // FinishBuildingNowAction at 49 are separate registrations with separate factories.
            typeTable[46] = new ClassInfo()
            {
                constructor = () => new President.Models.FinishAbilityAction(),
                listConstructor = x => new List<President.Models.FinishAbilityAction>(x),
                type = typeof(President.Models.FinishAbilityAction)
            };
            typeTable[47] = new ClassInfo()
            {
                constructor = () => new President.Models.FinishAttackAbilityAction(),
                listConstructor = x => new List<President.Models.FinishAttackAbilityAction>(x),
                type = typeof(President.Models.FinishAttackAbilityAction)
            };
            typeTable[48] = new ClassInfo()
            {
                constructor = () => new President.Models.FinishBuildingAction(),
                listConstructor = x => new List<President.Models.FinishBuildingAction>(x),
                type = typeof(President.Models.FinishBuildingAction)
            };
            typeTable[49] = new ClassInfo()
            {
                constructor = () => new President.Models.FinishBuildingNowAction(),
                listConstructor = x => new List<President.Models.FinishBuildingNowAction>(x),
                type = typeof(President.Models.FinishBuildingNowAction)
            };
            // Indexes 50 through 57 form a run of happening actions: cancel, complete, fail,
            // friend rescue, prevention, rescue, send and start. Each one has its own slot.
            typeTable[50] = new ClassInfo()
            {
                constructor = () => new President.Models.CancelHappeningAction(),
                listConstructor = x => new List<President.Models.CancelHappeningAction>(x),
                type = typeof(President.Models.CancelHappeningAction)
            };
            typeTable[51] = new ClassInfo()
            {
                constructor = () => new President.Models.CompleteHappeningAction(),
                listConstructor = x => new List<President.Models.CompleteHappeningAction>(x),
                type = typeof(President.Models.CompleteHappeningAction)
            };
            typeTable[52] = new ClassInfo()
            {
                constructor = () => new President.Models.FailHappeningAction(),
                listConstructor = x => new List<President.Models.FailHappeningAction>(x),
                type = typeof(President.Models.FailHappeningAction)
            };
            // FriendRescueHappeningAction at 53 and RescueHappeningAction at 55 are different
            // types. The number alone decides which of them a lookup produces.
            typeTable[53] = new ClassInfo()
            {
                constructor = () => new President.Models.FriendRescueHappeningAction(),
                listConstructor = x => new List<President.Models.FriendRescueHappeningAction>(x),
                type = typeof(President.Models.FriendRescueHappeningAction)
            };
            typeTable[54] = new ClassInfo()
            {
                constructor = () => new President.Models.PreventionHappeningAction(),
                listConstructor = x => new List<President.Models.PreventionHappeningAction>(x),
                type = typeof(President.Models.PreventionHappeningAction)
            };
            typeTable[55] = new ClassInfo()
            {
                constructor = () => new President.Models.RescueHappeningAction(),
                listConstructor = x => new List<President.Models.RescueHappeningAction>(x),
                type = typeof(President.Models.RescueHappeningAction)
            };
            typeTable[56] = new ClassInfo()
            {
                constructor = () => new President.Models.SendHappeningAction(),
                listConstructor = x => new List<President.Models.SendHappeningAction>(x),
                type = typeof(President.Models.SendHappeningAction)
            };
            typeTable[57] = new ClassInfo()
            {
                constructor = () => new President.Models.StartHappeningAction(),
                listConstructor = x => new List<President.Models.StartHappeningAction>(x),
                type = typeof(President.Models.StartHappeningAction)
            };
            // Index 58 returns from happening actions to a standalone action type, still within
            // this method's range.
            typeTable[58] = new ClassInfo()
            {
                constructor = () => new President.Models.MiningAction(),
                listConstructor = x => new List<President.Models.MiningAction>(x),
                type = typeof(President.Models.MiningAction)
            };
            // Index 59 is the highest slot either method fills, so these two methods register
            // nothing above 59.
            typeTable[59] = new ClassInfo()
            {
                constructor = () => new President.Models.OfflineCollectAction(),
                listConstructor = x => new List<President.Models.OfflineCollectAction>(x),
                type = typeof(President.Models.OfflineCollectAction)
            };
        }
    }
}

/*
 * Fills slots 620 to 659 of the shared static typeTable, so each integer id maps to a model,
 * trigger, weak action, network message or tutorial type. A plain ClassInfo entry holds a
 * parameterless factory, a factory that wraps its argument in a typed List, and the Type itself. A
 * SubClassInfo entry names a field and holds maps from string and integer values to other ids in
 * this same table, plus a default id. The two methods only assign array slots, and ids used by one
 * method can be filled by the other, so the table is consistent only once both have run.
 */
using UnityEngine;
using System.Collections.Generic;



//////////////////////////////////////////////////////////////////////

namespace President {
	/**
	 * @class StaticObjSerializer
	 */
	public partial class StaticObjSerializer {

		/// <summary>
		/// Registers the type table entries number 620 to 639.
		/// </summary>
		private static void RegisterTypeTable31 () {
			// This constructor returns null instead of an instance, so only the list factory and
			// Type are usable from this slot; entries 628, 635, 638, 639 and 644 follow the same
			// pattern.
			typeTable[620] = new ClassInfo {
				constructor     = () => null,
				listConstructor = (x) => new List<President.Models.Skills.SendPeoplePassiveSkill>(x),
				type            = typeof(President.Models.Skills.SendPeoplePassiveSkill),
			};
			// In each ClassInfo, the three members must name the same type, or a value built
			// through one factory would disagree with the Type other code checks against.
			typeTable[621] = new ClassInfo {
				constructor     = () => new President.Models.Skills.SendPeoplePersentUpPassiveSkill(),
				listConstructor = (x) => new List<President.Models.Skills.SendPeoplePersentUpPassiveSkill>(x),
				type            = typeof(President.Models.Skills.SendPeoplePersentUpPassiveSkill),
			};
			typeTable[622] = new ClassInfo {
				constructor     = () => new President.Models.Skills.SendPeoplePersentDownPassiveSkill(),
				listConstructor = (x) => new List<President.Models.Skills.SendPeoplePersentDownPassiveSkill>(x),
				type            = typeof(President.Models.Skills.SendPeoplePersentDownPassiveSkill),
			};
			typeTable[623] = new ClassInfo {
				constructor     = () => new President.Models.Skills.SendPeopleUpPassiveSkill(),
				listConstructor = (x) => new List<President.Models.Skills.SendPeopleUpPassiveSkill>(x),
				type            = typeof(President.Models.Skills.SendPeopleUpPassiveSkill),
			};
			typeTable[624] = new ClassInfo {
				constructor     = () => new President.Models.Skills.SendPeopleDownPassiveSkill(),
				listConstructor = (x) => new List<President.Models.Skills.SendPeopleDownPassiveSkill>(x),
				type            = typeof(President.Models.Skills.SendPeopleDownPassiveSkill),
			};
			typeTable[625] = new ClassInfo {
				constructor     = () => new President.Models.Skills.ShippingPassiveSkill(),
				listConstructor = (x) => new List<President.Models.Skills.ShippingPassiveSkill>(x),
				type            = typeof(President.Models.Skills.ShippingPassiveSkill),
			};
			typeTable[626] = new ClassInfo {
				constructor     = () => new President.Models.Skills.StayPeoplePassiveSkill(),
				listConstructor = (x) => new List<President.Models.Skills.StayPeoplePassiveSkill>(x),
				type            = typeof(President.Models.Skills.StayPeoplePassiveSkill),
			};
			// This slot sits among the skill and trigger ids with no SubClassInfo pointing at it
			// from this file, so it is reached only by its own id 627.
			typeTable[627] = new ClassInfo {
				constructor     = () => new President.Models.TranslateModel(),
				listConstructor = (x) => new List<President.Models.TranslateModel>(x),
				type            = typeof(President.Models.TranslateModel),
			};
			// Trigger ids are resolved through the field named "type", whose value may appear as a
			// name or as an integer. For example, the integer 5 or the string "HAPPENING" both
			// give id 632, HappeningTrigger. Integers 3 and 4 have no key, and a name not in the
			// string map has no key either; defaultTypeId 629 names the NoneTrigger slot, the same
			// id that "NONE" and 0 map to.
			typeTable[628] = new SubClassInfo {
				type              = typeof(President.Models.Trigger),
				constructor       = () => null,
				listConstructor   = (x) => new List<President.Models.Trigger>(x),
				fieldName         = "type",
				defaultTypeId     = 629,
				stringToTypeId    = new Dictionary<string, int>{
					{ "NONE", 629 },
					{ "SUPPORT", 630 },
					{ "PEOPLE", 631 },
					{ "HAPPENING", 632 },
					{ "SHORTAGE_ELECTRICITY", 633 },
					{ "SHORTAGE_WATER", 634 },
				},
				intToTypeId    = new Dictionary<int, int>{
					{ 0, 629 },
					{ 1, 630 },
					{ 2, 631 },
					{ 5, 632 },
					{ 6, 633 },
					{ 7, 634 },
				},
			};
			// Ids 629 to 634 are the targets of entry 628's maps; renumbering any of them means
			// editing both dictionaries above.
			typeTable[629] = new ClassInfo {
				constructor     = () => new President.Models.NoneTrigger(),
				listConstructor = (x) => new List<President.Models.NoneTrigger>(x),
				type            = typeof(President.Models.NoneTrigger),
			};
			typeTable[630] = new ClassInfo {
				constructor     = () => new President.Models.SupportTrigger(),
				listConstructor = (x) => new List<President.Models.SupportTrigger>(x),
				type            = typeof(President.Models.SupportTrigger),
			};
			typeTable[631] = new ClassInfo {
				constructor     = () => new President.Models.PeopleTrigger(),
				listConstructor = (x) => new List<President.Models.PeopleTrigger>(x),
				type            = typeof(President.Models.PeopleTrigger),
			};
			typeTable[632] = new ClassInfo {
				constructor     = () => new President.Models.HappeningTrigger(),
				listConstructor = (x) => new List<President.Models.HappeningTrigger>(x),
				type            = typeof(President.Models.HappeningTrigger),
			};
			typeTable[633] = new ClassInfo {
				constructor     = () => new President.Models.ShortageElectricityTrigger(),
				listConstructor = (x) => new List<President.Models.ShortageElectricityTrigger>(x),
				type            = typeof(President.Models.ShortageElectricityTrigger),
			};
			typeTable[634] = new ClassInfo {
				constructor     = () => new President.Models.ShortageWaterTrigger(),
				listConstructor = (x) => new List<President.Models.ShortageWaterTrigger>(x),
				type            = typeof(President.Models.ShortageWaterTrigger),
			};
			// Id 635 does not appear in entry 638's maps, so no "action" value resolves to it
			// through that entry; it is reached only by its own id.
			typeTable[635] = new ClassInfo {
				constructor     = () => null,
				listConstructor = (x) => new List<President.Models.MarkerWeakAction>(x),
				type            = typeof(President.Models.MarkerWeakAction),
			};
			typeTable[636] = new ClassInfo {
				constructor     = () => new President.Models.PlotMarkerWeakAction(),
				listConstructor = (x) => new List<President.Models.PlotMarkerWeakAction>(x),
				type            = typeof(President.Models.PlotMarkerWeakAction),
			};
			typeTable[637] = new ClassInfo {
				constructor     = () => new President.Models.RemoveMarkerWeakAction(),
				listConstructor = (x) => new List<President.Models.RemoveMarkerWeakAction>(x),
				type            = typeof(President.Models.RemoveMarkerWeakAction),
			};
			// Weak actions are told apart by the field named "action". The string "TAP" or integer
			// 3 gives 641, TapWeakAction, and "NONE" or 0 gives 640, which is also the default id.
			// Ids 640 and 641 are assigned in RegisterTypeTable32, so lookups through this entry
			// point at populated slots only after that method has run as well.
			typeTable[638] = new SubClassInfo {
				type              = typeof(President.Models.PresidentWeakAction),
				constructor       = () => null,
				listConstructor   = (x) => new List<President.Models.PresidentWeakAction>(x),
				fieldName         = "action",
				defaultTypeId     = 640,
				stringToTypeId    = new Dictionary<string, int>{
					{ "PLOT_MARKER", 636 },
					{ "REMOVE_MARKER", 637 },
					{ "NONE", 640 },
					{ "TAP", 641 },
				},
				intToTypeId    = new Dictionary<int, int>{
					{ 1, 636 },
					{ 2, 637 },
					{ 0, 640 },
					{ 3, 641 },
				},
			};
			// Like 635, id 639 has no key in entry 638's maps.
			typeTable[639] = new ClassInfo {
				constructor     = () => null,
				listConstructor = (x) => new List<President.Models.UserRelatedWeakAction>(x),
				type            = typeof(President.Models.UserRelatedWeakAction),
			};
		}

		/// <summary>
		/// Registers the type table entries number 640 to 659.
		/// </summary>
		private static void RegisterTypeTable32 () {
			// This slot is both the target of "NONE" and 0 and the defaultTypeId of entry 638, so
			// moving it requires updating all three references.
			typeTable[640] = new ClassInfo {
				constructor     = () => new President.Models.NoneWeakAction(),
				listConstructor = (x) => new List<President.Models.NoneWeakAction>(x),
				type            = typeof(President.Models.NoneWeakAction),
			};
			typeTable[641] = new ClassInfo {
				constructor     = () => new President.Models.TapWeakAction(),
				listConstructor = (x) => new List<President.Models.TapWeakAction>(x),
				type            = typeof(President.Models.TapWeakAction),
			};
			// Ids 642 to 650 and 652 to 658 are the concrete message types chosen by entry 651.
			typeTable[642] = new ClassInfo {
				constructor     = () => new President.Networking.ActionMsg(),
				listConstructor = (x) => new List<President.Networking.ActionMsg>(x),
				type            = typeof(President.Networking.ActionMsg),
			};
			typeTable[643] = new ClassInfo {
				constructor     = () => new President.Networking.ConnectionMsg(),
				listConstructor = (x) => new List<President.Networking.ConnectionMsg>(x),
				type            = typeof(President.Networking.ConnectionMsg),
			};
			// JoinMsg gets a null constructor and is absent from entry 651's maps, unlike the
			// three Join variants at 645 to 647, which each have a key there.
			typeTable[644] = new ClassInfo {
				constructor     = () => null,
				listConstructor = (x) => new List<President.Networking.JoinMsg>(x),
				type            = typeof(President.Networking.JoinMsg),
			};
			typeTable[645] = new ClassInfo {
				constructor     = () => new President.Networking.JoinMultiMsg(),
				listConstructor = (x) => new List<President.Networking.JoinMultiMsg>(x),
				type            = typeof(President.Networking.JoinMultiMsg),
			};
			typeTable[646] = new ClassInfo {
				constructor     = () => new President.Networking.JoinAttackMsg(),
				listConstructor = (x) => new List<President.Networking.JoinAttackMsg>(x),
				type            = typeof(President.Networking.JoinAttackMsg),
			};
			typeTable[647] = new ClassInfo {
				constructor     = () => new President.Networking.JoinSocialMsg(),
				listConstructor = (x) => new List<President.Networking.JoinSocialMsg>(x),
				type            = typeof(President.Networking.JoinSocialMsg),
			};
			typeTable[648] = new ClassInfo {
				constructor     = () => new President.Networking.LogMessagesMsg(),
				listConstructor = (x) => new List<President.Networking.LogMessagesMsg>(x),
				type            = typeof(President.Networking.LogMessagesMsg),
			};
			typeTable[649] = new ClassInfo {
				constructor     = () => new President.Networking.MatchingCompleteMsg(),
				listConstructor = (x) => new List<President.Networking.MatchingCompleteMsg>(x),
				type            = typeof(President.Networking.MatchingCompleteMsg),
			};
			typeTable[650] = new ClassInfo {
				constructor     = () => new President.Networking.MatchingRefreshMsg(),
				listConstructor = (x) => new List<President.Networking.MatchingRefreshMsg>(x),
				type            = typeof(President.Networking.MatchingRefreshMsg),
			};
			// Messages are told apart by the field named "c". Unlike the other SubClassInfo
			// entries in this file, its constructor builds a real Msg instance rather than
			// returning null. The integer codes run 0 to 16 with 2 and 3 missing; for example 14
			// or "MESSAGE_JOIN_MULTI" gives 645, and 15 or "USER" gives 658. Default id 652 is the
			// NoneMsg slot, the same one "NONE" and 0 resolve to.
			typeTable[651] = new SubClassInfo {
				type              = typeof(President.Networking.Msg),
				constructor       = () => new President.Networking.Msg(),
				listConstructor   = (x) => new List<President.Networking.Msg>(x),
				fieldName         = "c",
				defaultTypeId     = 652,
				stringToTypeId    = new Dictionary<string, int>{
					{ "ACTION", 642 },
					{ "CONNECTION", 643 },
					{ "MESSAGE_JOIN_MULTI", 645 },
					{ "MESSAGE_JOIN_ATTACK", 646 },
					{ "MESSAGE_JOIN_SOCIAL", 647 },
					{ "LOG_MESSAGES", 648 },
					{ "COMPLETE_MATCHING", 649 },
					{ "REFRESH", 650 },
					{ "NONE", 652 },
					{ "MULTI_LEAVE", 653 },
					{ "MULTI_ROOM", 654 },
					{ "REQUEST_MESSAGES", 655 },
					{ "SOCIAL_LEAVE", 656 },
					{ "SOCIAL_ROOM", 657 },
					{ "USER", 658 },
				},
				intToTypeId    = new Dictionary<int, int>{
					{ 4, 642 },
					{ 1, 643 },
					{ 14, 645 },
					{ 16, 646 },
					{ 13, 647 },
					{ 12, 648 },
					{ 6, 649 },
					{ 5, 650 },
					{ 0, 652 },
					{ 10, 653 },
					{ 8, 654 },
					{ 11, 655 },
					{ 9, 656 },
					{ 7, 657 },
					{ 15, 658 },
				},
			};
			// Ids 652 to 658 continue the message targets past the SubClassInfo slot at 651, so
			// the message range is split around it.
			typeTable[652] = new ClassInfo {
				constructor     = () => new President.Networking.NoneMsg(),
				listConstructor = (x) => new List<President.Networking.NoneMsg>(x),
				type            = typeof(President.Networking.NoneMsg),
			};
			typeTable[653] = new ClassInfo {
				constructor     = () => new President.Networking.MultiLeaveRoomMsg(),
				listConstructor = (x) => new List<President.Networking.MultiLeaveRoomMsg>(x),
				type            = typeof(President.Networking.MultiLeaveRoomMsg),
			};
			typeTable[654] = new ClassInfo {
				constructor     = () => new President.Networking.MultiRoomMsg(),
				listConstructor = (x) => new List<President.Networking.MultiRoomMsg>(x),
				type            = typeof(President.Networking.MultiRoomMsg),
			};
			typeTable[655] = new ClassInfo {
				constructor     = () => new President.Networking.RequestMessagesMsg(),
				listConstructor = (x) => new List<President.Networking.RequestMessagesMsg>(x),
				type            = typeof(President.Networking.RequestMessagesMsg),
			};
			typeTable[656] = new ClassInfo {
				constructor     = () => new President.Networking.SocialLeaveRoomMsg(),
				listConstructor = (x) => new List<President.Networking.SocialLeaveRoomMsg>(x),
				type            = typeof(President.Networking.SocialLeaveRoomMsg),
			};
			typeTable[657] = new ClassInfo {
				constructor     = () => new President.Networking.SocialRoomMsg(),
				listConstructor = (x) => new List<President.Networking.SocialRoomMsg>(x),
				type            = typeof(President.Networking.SocialRoomMsg),
			};
			typeTable[658] = new ClassInfo {
				constructor     = () => new President.Networking.UserMsg(),
				listConstructor = (x) => new List<President.Networking.UserMsg>(x),
				type            = typeof(President.Networking.UserMsg),
			};
			// The last slot of this range holds a tutorial type that no SubClassInfo in this file
			// refers to; it is reachable only by id 659.
			typeTable[659] = new ClassInfo {
				constructor     = () => new President.Tutorial.Defs.ActionSenderLocker(),
				listConstructor = (x) => new List<President.Tutorial.Defs.ActionSenderLocker>(x),
				type            = typeof(President.Tutorial.Defs.ActionSenderLocker),
			};
		}
	} // StaticObjSerializer
} // President

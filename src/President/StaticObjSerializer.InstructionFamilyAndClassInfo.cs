/*
 * Fills typeTable slots 840 to 850 and turns a System.Type, or a type plus a parsed key/value
 * dictionary, into a new object or a typed list. CreateInstance and CreateListInstance look the
 * type up in typeToIdDirect or typeToId to get a typeTable index, and fall back to
 * Activator.CreateInstance when there is no entry. A ClassInfo entry builds one concrete type
 * through its delegates. A SubClassInfo entry reads a discriminator field from the dictionary and
 * forwards to another typeTable entry, so every ID it maps to must hold an entry before it is
 * used. ConvertObjToEnum turns a parsed name or number into an enum value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace President
{
	public partial class StaticObjSerializer
 	{
  		/// <summary>
  		/// Writes fixed indices 840 to 850 of the shared typeTable, replacing whatever was there.
  		/// It must run before any lookup resolves to these IDs, or typeTable[id] has nothing usable
  		/// to call.
  		/// </summary>
  		private static void RegisterTypeTable42()
  		{
   			// Entries 840 to 848 each bind one concrete instruction type to typed delegates, so
   			// objects and lists are built without Activator. The listConstructor passes x as List
   			// capacity, not length: x = 5 gives an empty list with room for five items.
   			typeTable[840] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.WaitForTouchInstruction(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.WaitForTouchInstruction>(x); },
    				type = typeof (President.Tutorial.Defs.WaitForTouchInstruction)
   			};
   			typeTable[841] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.WaitForTouchBuilding(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.WaitForTouchBuilding>(x); },
    				type = typeof (President.Tutorial.Defs.WaitForTouchBuilding)
   			};
   			// The discriminator key for this type does not follow the type name:
   			// "WAIT_FOR_TOUCH_SKILL_BUILDING" and code 60 both map here. To find which key reaches
   			// an entry, search the tables for the ID, not the name.
   			typeTable[842] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.WaitForTouchFactoryBuilding(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.WaitForTouchFactoryBuilding>(x); },
    				type = typeof (President.Tutorial.Defs.WaitForTouchFactoryBuilding)
   			};
   			typeTable[843] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.WaitForTouchBtnInstruction(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.WaitForTouchBtnInstruction>(x); },
    				type = typeof (President.Tutorial.Defs.WaitForTouchBtnInstruction)
   			};
   			typeTable[844] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.WaitForViewModeOnInstruction(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.WaitForViewModeOnInstruction>(x); },
    				type = typeof (President.Tutorial.Defs.WaitForViewModeOnInstruction)
   			};
   			// Reached by the key "WAIT_FOR_TOUCH_UI_BUTTON" or code 62, not by a name matching the
   			// class.
   			typeTable[845] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.WaitForClickButtonInstruction(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.WaitForClickButtonInstruction>(x); },
    				type = typeof (President.Tutorial.Defs.WaitForClickButtonInstruction)
   			};
   			typeTable[846] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.WaitGUIEventInstruction(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.WaitGUIEventInstruction>(x); },
    				type = typeof (President.Tutorial.Defs.WaitGUIEventInstruction)
   			};
   			typeTable[847] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.MoveAndZoomInstructions(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.MoveAndZoomInstructions>(x); },
    				type = typeof (President.Tutorial.Defs.MoveAndZoomInstructions)
   			};
   			typeTable[848] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return new President.Tutorial.Defs.EndCameraInstructions(); },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.EndCameraInstructions>(x); },
    				type = typeof (President.Tutorial.Defs.EndCameraInstructions)
   			};
   			// TutorialInstruction dispatch entry. Its constructor returns null, so the
   			// parameterless CreateInstance on this entry yields null. A concrete object comes only
   			// from CreateInstance(dic), which reads dic["type"]. For example, "WAIT_FOR_TOUCH"
   			// maps to 840 and builds WaitForTouchInstruction, and the number 52 maps to 840 as
   			// well. A missing key or an unmatched value gives defaultTypeId 751, the same ID that
   			// "NOTHING" and 0 map to. Some IDs in the 659 to 848 range (702, 745, 753, 767, 793,
   			// 794, 806, 810) are the target of no key, so no dictionary can select them here.
   			typeTable[849] = new StaticObjSerializer.SubClassInfo
   			{
    				type = typeof (President.Tutorial.Defs.TutorialInstruction),
    				constructor = delegate() { return null; },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.TutorialInstruction>(x); },
    				fieldName = "type",
    				defaultTypeId = 751,
    				stringToTypeId = new System.Collections.Generic.Dictionary<string, int>
    				{
     					{ "ACTION_SENDER_LOCK", 659 },
     					{ "ARROW_ON_UI", 661 },
     					{ "ARROW_ON_STORE_CATEGORY", 662 },
     					{ "ARROW_ON_STORE_ITEM", 663 },
     					{ "ARROW_ON_BUILDING", 664 },
     					{ "ARROW_ON_SKILL_BUILDING", 665 },
     					{ "ARROW_ON_GRID", 666 },
     					{ "ARROW_ON_BUILDING_BALLOON", 667 },
     					{ "ARROW_ON_MOB", 668 },
     					{ "CLEAR_ARROWS", 669 },
     					{ "WAIT_FOR_DEPLOY_ATTACKER", 670 },
     					{ "SHOW_PROMOTION", 671 },
     					{ "BALLOON_FALSE", 672 },
     					{ "BALLOON_ACTIVE", 673 },
     					{ "BALLOON_FALSE_ALL", 674 },
     					{ "BALLOON_ACTIVE_ALL", 675 },
     					{ "BUILD_TIME_CHANGE", 676 },
     					{ "ACTIVE_SKILL_TIME_CHANGE", 677 },
     					{ "BUILD_COMPLETE_EFFECT", 678 },
     					{ "BUILD_GENERATE_SPRITE_CHANGE", 679 },
     					{ "CAMERA_MOVE", 680 },
     					{ "CAMERA_MOVE_BUILDING", 681 },
     					{ "CAMERA_MOVE_SKILL_BUILDING", 682 },
     					{ "INPUT_SELECT_FIELD", 683 },
     					{ "CAMERA_SHAKE", 684 },
     					{ "VIEW_MODE_ON", 685 },
     					{ "VIEW_MODE_OFF", 686 },
     					{ "CREATE_CHARACTER", 687 },
     					{ "SET_CHARACTER_MOTION", 688 },
     					{ "DESTROY_CHARACTER", 689 },
     					{ "FADEOUT_PENNY", 690 },
     					{ "FADEOUT_DESTROY_PENNY", 691 },
     					{ "FADEIN_PENNY", 692 },
     					{ "FADEIN_TALKMAN", 693 },
     					{ "SHOW_COIN_EFFECT", 694 },
     					{ "SHOW_BP_EFFECT", 695 },
     					{ "SHOW_GOLD_EFFECT", 696 },
     					{ "CHECK_BUILDING", 697 },
     					{ "CONNECT_NEAREST_ROAD", 698 },
     					{ "INVOKE_EVENT_PANEL", 699 },
     					{ "FADE_IN", 700 },
     					{ "FADE_OUT", 701 },
     					{ "LOCK_FEATURE", 703 },
     					{ "UNLOCK_FEATURE", 704 },
     					{ "LOCK_ALL_FEATURE", 705 },
     					{ "UNLOCK_ALL_FEATURE", 706 },
     					{ "SKIP_TUTORIAL_COMPLETED_TARGET_BUILDING", 707 },
     					{ "SKIP_TUTORIAL_SOLDOUT_TARGET_BUILDING", 708 },
     					{ "LIMIT_PLOT_CUSTOM", 709 },
     					{ "FINISH_SESSION", 710 },
     					{ "ANIMATE_FINGER", 711 },
     					{ "HIDE_FINGER", 712 },
     					{ "FOCUS_EFFECT_BUILDING", 713 },
     					{ "END_FOCUS_EFFECT", 714 },
     					{ "FORCE_COMPLETABLE", 715 },
     					{ "FORCE_COLLECTABLE", 716 },
     					{ "FORCE_BUYOUT_COMPLETABLE", 717 },
     					{ "LOCK_GAME_UI", 718 },
     					{ "UNLOCK_GAME_UI", 719 },
     					{ "LOCK_GAME_UI_INPUT", 720 },
     					{ "UNLOCK_GAME_UI_INPUT", 721 },
     					{ "LOCK_GAME_UI_ELEMENT", 722 },
     					{ "UNLOCK_GAME_UI_ELEMENT", 723 },
     					{ "LOCK_ALL_GAME_UI", 724 },
     					{ "UNLOCK_ALL_GAME_UI", 725 },
     					{ "CHNAGE_USER_NAME", 726 },
     					{ "RESET_USER_NAME", 727 },
     					{ "LOCK_PANEL_UI_SINGLE", 728 },
     					{ "LOCK_PANEL_UI", 729 },
     					{ "UNLOCK_PANEL_UI", 730 },
     					{ "SHOW_LEVEL_UP_PANEL", 731 },
     					{ "GO_NEXT_INSTRUCTION", 732 },
     					{ "GRID_FACADE_NORMAL", 733 },
     					{ "WAIT_FOR_GRID_FACADE_NORMAL", 734 },
     					{ "WAIT_FOR_GRID_FACADE_PLOT", 735 },
     					{ "CREATE_HUNT_CAT", 736 },
     					{ "INPUT_NAME", 737 },
     					{ "STOP_LEVEL_UP", 738 },
     					{ "OPEN_LEVEL_UP", 739 },
     					{ "UNLOCK_INFO_BTN", 740 },
     					{ "MESSAGE", 741 },
     					{ "HIDE_MESSAGE", 742 },
     					{ "MISSION_START", 743 },
     					{ "MISSION_FINISH", 744 },
     					{ "ADD_MOB", 746 },
     					{ "REMOVE_MOB", 747 },
     					{ "MOB_TAP_REWARD_EFFECT", 748 },
     					{ "WAIT_FOR_OPEN_MOB_BALLOON", 749 },
     					{ "WAIT_FOR_CLOSE_MOB_BALLOON", 750 },
     					{ "NOTHING", 751 },
     					{ "NPC_BUILD", 752 },
     					{ "WAIT_FOR_PANEL_SHOW", 754 },
     					{ "WAIT_FOR_PANEL_HIDE", 755 },
     					{ "SWITCH_PANEL_ACTIVE", 756 },
     					{ "PANEL_SHOW", 757 },
     					{ "MISSION_PANEL_SHOW", 758 },
     					{ "BUILD_PANEL_SHOW", 759 },
     					{ "PANEL_HIDE", 760 },
     					{ "ADD_CRYSTAL", 761 },
     					{ "ADD_PRICE", 762 },
     					{ "ADD_ITEM", 763 },
     					{ "ADD_STORE_BUILDING_PRICE", 764 },
     					{ "ADD_PEOPLE", 765 },
     					{ "RESET_FASTFORWARD_PEOPLE", 766 },
     					{ "PREDOWNLOAD_GACHA", 768 },
     					{ "PREDOWNLOAD_BUILDING", 769 },
     					{ "PREDOWNLOAD_BUILDING_ICON", 770 },
     					{ "PROMOTE", 771 },
     					{ "LOCK_PROMOTION", 772 },
     					{ "UNLOCK_PROMOTION", 773 },
     					{ "PSEUDO_ATTACK_LOGIN", 774 },
     					{ "PSEUDO_LOGIN", 775 },
     					{ "PVP_SHOW_BATTLE_MEMBERS", 776 },
     					{ "PVP_ADD_STORAGE", 777 },
     					{ "PVP_UPDATE_STORAGE", 778 },
     					{ "PVP_SHOW_MINI_MISSIONS", 779 },
     					{ "SET_FIELD_RANGE", 780 },
     					{ "CLEAR_FIELD_RANGE", 781 },
     					{ "SET_RESOURCE_LINE", 782 },
     					{ "CLEAR_ALL_RESOURCE_LINES", 783 },
     					{ "SELECT_BUILDING", 784 },
     					{ "UNSELECT_BUILDING", 785 },
     					{ "SELECT_TEMPORARY_BUILDING", 786 },
     					{ "SINGLE_LOGIN", 787 },
     					{ "SOUND_PLAY_PART_VOICE", 788 },
     					{ "SOUND_PLAY_TUTORIAL_OTHER_VOICE", 789 },
     					{ "SOUND_PLAY_TUTORIAL_VOICE", 790 },
     					{ "SOUND_STOP_TUTORIAL_VOICE", 791 },
     					{ "SOUND_RELEASE_TUTORIAL_START_VOICE", 792 },
     					{ "SPOTLIGHT_ON_BUILDING", 795 },
     					{ "ZOOM_BUILDING", 796 },
     					{ "ZOOM_BUILDING_DIFF", 797 },
     					{ "SPOTLIGHT_ON_TROUBLEE", 798 },
     					{ "SPOTLIGHT_NEED_POWER", 799 },
     					{ "SPOTLIGHT_NEED_WATER", 800 },
     					{ "SPOTLIGHT_LESS_ENERGY", 801 },
     					{ "SPOTLIGHT_GROWING_HOUSE", 802 },
     					{ "UNSPOTLIGHT", 803 },
     					{ "SPOTLIGHT_ON_NOTHING", 804 },
     					{ "SPOTLIGHT_MOVE", 805 },
     					{ "SPOTLIGHT_ON_UI", 807 },
     					{ "SPOTLIGHT_ON_STORE_ITEM", 808 },
     					{ "SPOTLIGHT_ON_STORE_LAND", 809 },
     					{ "SPOTLIGHT_ON_STORE_ITEM_INFO", 811 },
     					{ "SPOTLIGHT_ON_PRODUCE_PANEL", 812 },
     					{ "SPOTLIGHT_ON_LAND", 813 },
     					{ "SPOTLIGHT_ON_MOB", 814 },
     					{ "SCHEDULE_SELECT_STORE_BUILDING_ITEM", 815 },
     					{ "SCHEDULE_SELECT_STORE_GACHA_ITEM", 816 },
     					{ "STORE_SET_HIGHLIGHT_BUILDING_INFO", 817 },
     					{ "CHANGE_STORE_CATEGORY", 818 },
     					{ "SCHEDULE_SELECT_STORE_LAND_ITEM", 819 },
     					{ "SCHEDULE_SELECT_STORE_CATEGORY", 820 },
     					{ "CREATE_GOLDMINE", 821 },
     					{ "WAIT_FOR_CREATE_GOLDMINE", 822 },
     					{ "WAIT_FOR_DELETE_GOLDMINE", 823 },
     					{ "START_CREATE_NPC_MOB", 824 },
     					{ "STOP_CREATE_NPC_MOB", 825 },
     					{ "SPOTLIGHT_GOLDMINE", 826 },
     					{ "CHECK_GOLDMINE_AND_FINISH_INSTRUCTION", 827 },
     					{ "TIME_SCALE", 828 },
     					{ "HAPPENING_ACTIVE", 829 },
     					{ "WAIT_ANY_INSTRUCTIONS", 830 },
     					{ "WAIT_FOR_BUILDING_EVENT", 831 },
     					{ "WAIT_FOR_BUILDINGS_EVENT", 832 },
     					{ "WAIT_FOR_BUY_BUILDING", 833 },
     					{ "WAIT_FOR_LOAD_FRIEND_LIST", 834 },
     					{ "WAIT_FOR_MULTI", 835 },
     					{ "WAIT_FOR_MULTI_FINISH", 836 },
     					{ "WAIT_FOR_SECONDS", 837 },
     					{ "WAIT_FOR_STATE_GACHA", 838 },
     					{ "WAIT_FOR_STATE_IN_GAME", 839 },
     					{ "WAIT_FOR_TOUCH", 840 },
     					{ "WAIT_FOR_TOUCH_BUILDING", 841 },
     					{ "WAIT_FOR_TOUCH_SKILL_BUILDING", 842 },
     					{ "WAIT_FOR_TOUCH_INFOBTN", 843 },
     					{ "WAIT_FOR_VIEW_MODE_ON", 844 },
     					{ "WAIT_FOR_TOUCH_UI_BUTTON", 845 },
     					{ "WAIT_FOR_GUI_EVENT_QUEUE_READY", 846 },
     					{ "MOVE_AND_ZOOM_CAMERA", 847 },
     					{ "END_CAMERA", 848 }
    				},
    				intToTypeId = new System.Collections.Generic.Dictionary<int, int>
    				{
     					{ 135, 659 },
     					{ 32, 661 },
     					{ 33, 662 },
     					{ 34, 663 },
     					{ 35, 664 },
     					{ 36, 665 },
     					{ 38, 666 },
     					{ 37, 667 },
     					{ 39, 668 },
     					{ 40, 669 },
     					{ 191, 670 },
     					{ 192, 671 },
     					{ 140, 672 },
     					{ 141, 673 },
     					{ 142, 674 },
     					{ 143, 675 },
     					{ 130, 676 },
     					{ 131, 677 },
     					{ 162, 678 },
     					{ 133, 679 },
     					{ 122, 680 },
     					{ 123, 681 },
     					{ 124, 682 },
     					{ 146, 683 },
     					{ 125, 684 },
     					{ 126, 685 },
     					{ 127, 686 },
     					{ 110, 687 },
     					{ 112, 688 },
     					{ 111, 689 },
     					{ 90, 690 },
     					{ 91, 691 },
     					{ 115, 692 },
     					{ 116, 693 },
     					{ 165, 694 },
     					{ 166, 695 },
     					{ 169, 696 },
     					{ 164, 697 },
     					{ 93, 698 },
     					{ 184, 699 },
     					{ 88, 700 },
     					{ 89, 701 },
     					{ 117, 703 },
     					{ 119, 704 },
     					{ 118, 705 },
     					{ 120, 706 },
     					{ 167, 707 },
     					{ 168, 708 },
     					{ 187, 709 },
     					{ 94, 710 },
     					{ 70, 711 },
     					{ 71, 712 },
     					{ 28, 713 },
     					{ 29, 714 },
     					{ 99, 715 },
     					{ 100, 716 },
     					{ 101, 717 },
     					{ 78, 718 },
     					{ 79, 719 },
     					{ 80, 720 },
     					{ 81, 721 },
     					{ 82, 722 },
     					{ 83, 723 },
     					{ 84, 724 },
     					{ 85, 725 },
     					{ 152, 726 },
     					{ 153, 727 },
     					{ 156, 728 },
     					{ 154, 729 },
     					{ 155, 730 },
     					{ 157, 731 },
     					{ 185, 732 },
     					{ 92, 733 },
     					{ 57, 734 },
     					{ 58, 735 },
     					{ 177, 736 },
     					{ 121, 737 },
     					{ 128, 738 },
     					{ 129, 739 },
     					{ 31, 740 },
     					{ 1, 741 },
     					{ 2, 742 },
     					{ 15, 743 },
     					{ 17, 744 },
     					{ 147, 746 },
     					{ 148, 747 },
     					{ 151, 748 },
     					{ 149, 749 },
     					{ 150, 750 },
     					{ 0, 751 },
     					{ 186, 752 },
     					{ 103, 754 },
     					{ 104, 755 },
     					{ 74, 756 },
     					{ 72, 757 },
     					{ 75, 758 },
     					{ 76, 759 },
     					{ 73, 760 },
     					{ 18, 761 },
     					{ 19, 762 },
     					{ 20, 763 },
     					{ 21, 764 },
     					{ 132, 765 },
     					{ 134, 766 },
     					{ 188, 768 },
     					{ 189, 769 },
     					{ 190, 770 },
     					{ 96, 771 },
     					{ 97, 772 },
     					{ 98, 773 },
     					{ 87, 774 },
     					{ 86, 775 },
     					{ 105, 776 },
     					{ 108, 777 },
     					{ 109, 778 },
     					{ 107, 779 },
     					{ 160, 780 },
     					{ 161, 781 },
     					{ 158, 782 },
     					{ 159, 783 },
     					{ 41, 784 },
     					{ 42, 785 },
     					{ 43, 786 },
     					{ 95, 787 },
     					{ 178, 788 },
     					{ 180, 789 },
     					{ 179, 790 },
     					{ 181, 791 },
     					{ 182, 792 },
     					{ 6, 795 },
     					{ 136, 796 },
     					{ 137, 797 },
     					{ 25, 798 },
     					{ 22, 799 },
     					{ 23, 800 },
     					{ 24, 801 },
     					{ 26, 802 },
     					{ 3, 803 },
     					{ 8, 804 },
     					{ 14, 805 },
     					{ 4, 807 },
     					{ 9, 808 },
     					{ 10, 809 },
     					{ 11, 811 },
     					{ 27, 812 },
     					{ 12, 813 },
     					{ 13, 814 },
     					{ 44, 815 },
     					{ 45, 816 },
     					{ 49, 817 },
     					{ 50, 818 },
     					{ 46, 819 },
     					{ 47, 820 },
     					{ 170, 821 },
     					{ 174, 822 },
     					{ 175, 823 },
     					{ 171, 824 },
     					{ 172, 825 },
     					{ 173, 826 },
     					{ 176, 827 },
     					{ 183, 828 },
     					{ 163, 829 },
     					{ 56, 830 },
     					{ 54, 831 },
     					{ 55, 832 },
     					{ 53, 833 },
     					{ 69, 834 },
     					{ 65, 835 },
     					{ 66, 836 },
     					{ 51, 837 },
     					{ 67, 838 },
     					{ 68, 839 },
     					{ 52, 840 },
     					{ 59, 841 },
     					{ 60, 842 },
     					{ 61, 843 },
     					{ 63, 844 },
     					{ 62, 845 },
     					{ 64, 846 },
     					{ 138, 847 },
     					{ 139, 848 }
    				}
   			};
   			// WaitableInstruction is a plain ClassInfo with a null-returning constructor. Both
   			// CreateInstance overloads therefore return null for it, and only CreateListInstance
   			// produces an object, an empty List<WaitableInstruction>.
   			typeTable[850] = new StaticObjSerializer.ClassInfo
   			{
    				constructor = delegate() { return null; },
    				listConstructor = delegate(int x) { return new System.Collections.Generic.List<President.Tutorial.Defs.WaitableInstruction>(x); },
    				type = typeof (President.Tutorial.Defs.WaitableInstruction)
   			};
  		}

  		/// <summary>
  		/// Without a dictionary, a typeToIdDirect hit runs the entry's parameterless constructor
  		/// delegate. If that entry is a SubClassInfo, the result is its constructor's return value,
  		/// with no dispatch.
  		/// </summary>
  		public static object CreateInstance(System.Type t)
 		{
   			int typeId;
   			if (typeToIdDirect.TryGetValue(t, out typeId))
   			{
    				return typeTable[typeId].CreateInstance();
   			}
   			else
   			{
    				// Reflection fallback for types with no entry. It needs a parameterless
    				// constructor on t, or Activator throws.
    				return System.Activator.CreateInstance(t);
   			}
  		}

 		/// <summary>
 		/// Uses typeToId, a separate map from typeToIdDirect, so a type can be routed to an entry
 		/// that dispatches on dictionary contents.
 		/// </summary>
 		public static object CreateInstance(System.Type t, System.Collections.Generic.Dictionary<string, object> dic)
 		{
   			int typeId;
   			if (typeToId.TryGetValue(t, out typeId))
   			{
    				// Virtual call. A SubClassInfo picks a concrete type from dic, while a plain
    				// ClassInfo ignores dic.
    				return typeTable[typeId].CreateInstance(dic);
   			}
   			else
   			{
    				// With no entry, ObjSerializer.GetSubClass chooses the concrete type from t
    				// and dic, using a new SerializationContext built for this call. Activator
    				// then constructs the chosen type.
    				return System.Activator.CreateInstance(ObjSerializer.GetSubClass(new SerializationContext(), t, dic));
   			}
  		}
  		/// <summary>
  		/// One typeTable entry: the type it stands for, plus delegates that build one instance or a
  		/// List of that type.
  		/// </summary>
  		public class ClassInfo
  		{
   			public System.Type type;
   			/// <summary>
   			/// May return null, as in entries 849 and 850.
   			/// </summary>
   			public System.Func<object> constructor;
   			/// <summary>
   			/// The int argument is list capacity.
   			/// </summary>
   			public System.Func<int, object> listConstructor;

   			public object CreateInstance()
   			{
    				return constructor();
   			}
   			/// <summary>
   			/// The base version ignores dic. SubClassInfo overrides it to choose a type from a
   			/// field value.
   			/// </summary>
   			public virtual object CreateInstance(System.Collections.Generic.Dictionary<string, object> dic)
   			{
    				return CreateInstance();
   			}
   			public object CreateListInstance(int cnt)
   			{
    				// cnt only presizes the list, so the result is empty whatever cnt is.
    				return listConstructor(cnt);
   			}
  		}
  		/// <summary>
  		/// Entry for a base type whose concrete class is chosen per object by one field in the
  		/// parsed dictionary. The field value is a name or a number, and it selects another
  		/// typeTable index.
  		/// </summary>
  		public class SubClassInfo : StaticObjSerializer.ClassInfo
  		{
   			/// <summary>
   			/// Uses the default string comparer, so matching is case-sensitive: "wait_for_touch"
   			/// finds nothing and falls back to defaultTypeId.
   			/// </summary>
   			public System.Collections.Generic.Dictionary<string, int> stringToTypeId;
   			/// <summary>
   			/// Numeric codes mapped to typeTable indices. In entry 849 both maps lead to the same
   			/// IDs, so "WAIT_FOR_TOUCH" and 52 both give 840.
   			/// </summary>
   			public System.Collections.Generic.Dictionary<int, int> intToTypeId;
   			/// <summary>
   			/// Used whenever the field is absent or its value matches no key.
   			/// </summary>
   			public int defaultTypeId;
   			/// <summary>
   			/// Key looked up in the parsed dictionary to find the discriminator value.
   			/// </summary>
   			public string fieldName;

   			public override object CreateInstance(System.Collections.Generic.Dictionary<string, object> dic)
   			{
    				object o;
    				// An absent field skips both maps and goes straight to the default.
    				if(dic.TryGetValue(this.fieldName, out o))
    				{
					int typeId;
					// A string is matched only by name. A numeric string such as "52" is not
					// converted, so it ends at the default.
					if(o is string)
					{
						if(this.stringToTypeId.TryGetValue(o as string, out typeId))
						{
							// Calls the target entry's parameterless CreateInstance, so dic is not
							// passed on. A target that is itself a SubClassInfo would not dispatch
							// again.
							return StaticObjSerializer.typeTable[typeId].CreateInstance();
						}
					}
					else
					{
						// Convert.ChangeType turns a boxed long, double and similar values into
						// int. A double 52.6 rounds to 53, and a long beyond int range throws
						// OverflowException. A null or non-convertible value throws here instead
						// of reaching the default.
						if(this.intToTypeId.TryGetValue((int)System.Convert.ChangeType(o, typeof(int)), out typeId))
						{
							// As with names, the resolved entry is built through its parameterless
							// constructor.
							return StaticObjSerializer.typeTable[typeId].CreateInstance();
						}
					}
    				}
    				// Reached when the field is missing, the string is unknown, or the number has
    				// no mapping. For entry 849 this builds typeTable[751].
    				return StaticObjSerializer.typeTable[this.defaultTypeId].CreateInstance();
   			}
  		}
  		/// <summary>
  		/// t is expected to be a generic collection type such as List&lt;X&gt;. Only its first
  		/// generic argument is looked up, to find the entry whose listConstructor builds the typed
  		/// list.
  		/// </summary>
  		public static object CreateListInstance(System.Type t, int cnt)
  		{
   			int typeId;
   			// For a non-generic t, GetGenericArguments returns an empty array, and indexing it
   			// throws IndexOutOfRangeException.
   			if (typeToIdDirect.TryGetValue(t.GetGenericArguments()[0], out typeId))
   			{
    				return typeTable[typeId].CreateListInstance(cnt);
   			}
   			else
   			{
    				// The reflection fallback builds t with its parameterless constructor, so cnt
    				// is not applied as capacity.
    				return System.Activator.CreateInstance(t);
   			}
  		}

  		public static object Deserialize(System.Type t, object o, SerializationContext context = null)
 		{
   			return null;
  		}

  		public static bool IsSupported(System.Type t)
  		{
   			return false;
  		}

      		/// <summary>
      		/// Maps a parsed value onto enumType. A string is treated as a member name, and
      		/// anything else as the underlying number.
      		/// </summary>
      		public static object ConvertObjToEnum(System.Type enumType, object o)
      		{
   			if(o is string)
   			{
   				// Enum.IsDefined with a string requires an exact, case-sensitive member name. A
   				// combined flags string such as "A, B" is not defined, so it takes the default
   				// branch even though Enum.Parse would accept it.
   				if(System.Enum.IsDefined(enumType, o))
   				{
    					return System.Enum.Parse(enumType, o as string);
   				}
   				// Unknown names give the enum's zero value. For example, "b" against members A = 0
   				// and B = 1 returns A.
   				return System.Activator.CreateInstance(enumType);
   			}
   			// Enum.ToObject does no range check: 7 becomes (enumType)7 even when no member has
   			// that value. A value that is not an integer type, such as a double, throws
   			// ArgumentException, and a null value throws ArgumentNullException.
   			return System.Enum.ToObject(enumType, o);
      		}
  		public static object DeserializeString()
  		{
      			return null;
  		}
 	}
}

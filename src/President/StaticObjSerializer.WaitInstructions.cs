/*
 * Registers twenty instruction and wait types under consecutive numeric keys, 820 to 839, in the
 * shared typeTable of the partial StaticObjSerializer class. Each ClassInfo entry pairs a type
 * with two factories: one builds a single fresh instance, and the other builds a typed List of
 * that type from an argument x. With these entries, the serializer can turn a numeric key into a
 * concrete object or list without knowing the type at compile time, but only after this method has
 * run.
 */
using System.Collections.Generic;
using President.Tutorial.Defs;

namespace President{
public partial class StaticObjSerializer{

	/// <summary>
	/// The method only assigns entries. Each assignment replaces whatever was stored at that key
	/// before, so calling it twice leaves the same twenty entries rather than duplicates.
	/// </summary>
	private static void RegisterTypeTable41(){
		// The key is the only link from a number to a type here, so giving
		// ScheduleSelectStoreCategoryInstruction a different number changes which type 820 yields.
		typeTable[820] = new ClassInfo(){
			constructor = ()=>{
				// Each call of the delegate returns a new object, so callers never share an
				// instance through this entry.
				return new ScheduleSelectStoreCategoryInstruction();
			},
			listConstructor = (x)=>{
				// x is passed straight to the List<T> constructor, so its type picks the overload:
				// an int sets the initial capacity, while a sequence copies its items into the new
				// list.
				return new List<ScheduleSelectStoreCategoryInstruction>(x);
			},
			type = typeof(ScheduleSelectStoreCategoryInstruction)
		};
		typeTable[821] = new ClassInfo(){
			constructor = ()=>{
				return new GoldmineInstruction();
			},
			listConstructor = (x)=>{
				return new List<GoldmineInstruction>(x);
			},
			type = typeof(GoldmineInstruction)
		};
		typeTable[822] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForCreateGoldmineInstruction();
			},
			listConstructor = (x)=>{
				return new List<WaitForCreateGoldmineInstruction>(x);
			},
			type = typeof(WaitForCreateGoldmineInstruction)
		};
		typeTable[823] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForDeleteGoldmineInstruction();
			},
			listConstructor = (x)=>{
				return new List<WaitForDeleteGoldmineInstruction>(x);
			},
			type = typeof(WaitForDeleteGoldmineInstruction)
		};
		typeTable[824] = new ClassInfo(){
			constructor = ()=>{
				return new StartCreateNpcMobInstruction();
			},
			listConstructor = (x)=>{
				return new List<StartCreateNpcMobInstruction>(x);
			},
			type = typeof(StartCreateNpcMobInstruction)
		};
		typeTable[825] = new ClassInfo(){
			constructor = ()=>{
				return new StopCreateNpcMobInstruction();
			},
			listConstructor = (x)=>{
				return new List<StopCreateNpcMobInstruction>(x);
			},
			type = typeof(StopCreateNpcMobInstruction)
		};
		typeTable[826] = new ClassInfo(){
			constructor = ()=>{
				return new SpotLightSurpriseInstruction();
			},
			listConstructor = (x)=>{
				return new List<SpotLightSurpriseInstruction>(x);
			},
			type = typeof(SpotLightSurpriseInstruction)
		};
		typeTable[827] = new ClassInfo(){
			constructor = ()=>{
				return new CheckGoldMineInstrucion();
			},
			listConstructor = (x)=>{
				return new List<CheckGoldMineInstrucion>(x);
			},
			type = typeof(CheckGoldMineInstrucion)
		};
		typeTable[828] = new ClassInfo(){
			constructor = ()=>{
				return new TimeScaleInstruction();
			},
			listConstructor = (x)=>{
				return new List<TimeScaleInstruction>(x);
			},
			type = typeof(TimeScaleInstruction)
		};
		typeTable[829] = new ClassInfo(){
			constructor = ()=>{
				return new TroubleInstructions();
			},
			listConstructor = (x)=>{
				return new List<TroubleInstructions>(x);
			},
			type = typeof(TroubleInstructions)
		};
		typeTable[830] = new ClassInfo(){
			constructor = ()=>{
				return new WaitAnyInstruction();
			},
			listConstructor = (x)=>{
				return new List<WaitAnyInstruction>(x);
			},
			type = typeof(WaitAnyInstruction)
		};
		typeTable[831] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForBuildingEvent();
			},
			listConstructor = (x)=>{
				return new List<WaitForBuildingEvent>(x);
			},
			type = typeof(WaitForBuildingEvent)
		};
		typeTable[832] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForBuildingsEvent();
			},
			listConstructor = (x)=>{
				return new List<WaitForBuildingsEvent>(x);
			},
			type = typeof(WaitForBuildingsEvent)
		};
		typeTable[833] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForBuyBuildingInstruction();
			},
			listConstructor = (x)=>{
				return new List<WaitForBuyBuildingInstruction>(x);
			},
			type = typeof(WaitForBuyBuildingInstruction)
		};
		typeTable[834] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForLoadFriendListInstrcution();
			},
			listConstructor = (x)=>{
				return new List<WaitForLoadFriendListInstrcution>(x);
			},
			type = typeof(WaitForLoadFriendListInstrcution)
		};
		typeTable[835] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForMultiInstruction();
			},
			listConstructor = (x)=>{
				return new List<WaitForMultiInstruction>(x);
			},
			type = typeof(WaitForMultiInstruction)
		};
		typeTable[836] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForMultiFinishInstruction();
			},
			listConstructor = (x)=>{
				return new List<WaitForMultiFinishInstruction>(x);
			},
			type = typeof(WaitForMultiFinishInstruction)
		};
		typeTable[837] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForSecondsInstrcution();
			},
			listConstructor = (x)=>{
				return new List<WaitForSecondsInstrcution>(x);
			},
			type = typeof(WaitForSecondsInstrcution)
		};
		typeTable[838] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForStateGachaInstruction();
			},
			listConstructor = (x)=>{
				return new List<WaitForStateGachaInstruction>(x);
			},
			type = typeof(WaitForStateGachaInstruction)
		};
		// This is the last entry of the block. The keys run from 820 to 839 without gaps, so each
		// number in that range maps to exactly one class set in this method.
		typeTable[839] = new ClassInfo(){
			constructor = ()=>{
				return new WaitForStateInGameInstruction();
			},
			listConstructor = (x)=>{
				return new List<WaitForStateInGameInstruction>(x);
			},
			type = typeof(WaitForStateInGameInstruction)
		};
	}

}}

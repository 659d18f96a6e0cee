/*
 * Fills ids 380 through 419 of the shared typeTable with small factories keyed by a numeric type
 * id. Each entry pairs a type with a constructor lambda, which makes one instance, and a
 * listConstructor lambda, which passes its argument to the List constructor of that exact element
 * type. Most entries are plain ClassInfo records. Id 390 is a SubClassInfo that maps values of a
 * field named "type" onto the concrete item ids 391 to 395. The two methods only assign disjoint
 * slots, so their call order does not matter, but typeTable must already be non-null before either
 * runs.
 */
using System.Collections.Generic;
using President.Models.Defs;

namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Registers ids 380 to 399: happening definitions, the item definition family with its
		/// subtype mapping, and level and mining definitions. Because every entry is looked up by
		/// number, moving a type to another id changes what that number resolves to everywhere the
		/// table is read.
		/// </summary>
		private static void RegisterTypeTable19 ()
		{
			// Unlike its neighbours, this entry's constructor returns null rather than an
			// instance, so requesting a new object for id 380 yields null. Its listConstructor
			// still produces a typed list.
			typeTable [380] = new ClassInfo { constructor = () => {
					return null;
				}
				, listConstructor = (x) => {
					// The argument goes straight into the List constructor, so the result's
					// element type is fixed by the entry rather than by the caller.
					return new List<RangedHappeningDef> (x);
				}
				, type = typeof(RangedHappeningDef)};
			// Ids 381 to 387 are one entry per happening kind, each creating its own concrete
			// class with no shared dispatch.
			typeTable [381] = new ClassInfo { constructor = () => {
					return new NoneHappeningDef ();
				}
				, listConstructor = (x) => {
					return new List<NoneHappeningDef> (x);
				}
				, type = typeof(NoneHappeningDef)};
			typeTable [382] = new ClassInfo { constructor = () => {
					return new FireHappeningDef ();
				}
				, listConstructor = (x) => {
					return new List<FireHappeningDef> (x);
				}
				, type = typeof(FireHappeningDef)};
			typeTable [383] = new ClassInfo { constructor = () => {
					return new DiseaseHappeningDef ();
				}
				, listConstructor = (x) => {
					return new List<DiseaseHappeningDef> (x);
				}
				, type = typeof(DiseaseHappeningDef)};
			typeTable [384] = new ClassInfo { constructor = () => {
					return new CrimeHappeningDef ();
				}
				, listConstructor = (x) => {
					return new List<CrimeHappeningDef> (x);
				}
				, type = typeof(CrimeHappeningDef)};
			typeTable [385] = new ClassInfo { constructor = () => {
					return new MonsterHappeningDef ();
				}
				, listConstructor = (x) => {
					return new List<MonsterHappeningDef> (x);
				}
				, type = typeof(MonsterHappeningDef)};
			typeTable [386] = new ClassInfo { constructor = () => {
					return new DisruptionHappeningDef ();
				}
				, listConstructor = (x) => {
					return new List<DisruptionHappeningDef> (x);
				}
				, type = typeof(DisruptionHappeningDef)};
			typeTable [387] = new ClassInfo { constructor = () => {
					return new GraffitiHappeningDef ();
				}
				, listConstructor = (x) => {
					return new List<GraffitiHappeningDef> (x);
				}
				, type = typeof(GraffitiHappeningDef)};
			// Ids 388 and 389 hold supporting happening records rather than happening kinds.
			typeTable [388] = new ClassInfo { constructor = () => {
					return new HappeningParamDef ();
				}
				, listConstructor = (x) => {
					return new List<HappeningParamDef> (x);
				}
				, type = typeof(HappeningParamDef)};
			typeTable [389] = new ClassInfo { constructor = () => {
					return new HappeningTargetDef ();
				}
				, listConstructor = (x) => {
					return new List<HappeningTargetDef> (x);
				}
				, type = typeof(HappeningTargetDef)};
			// The ItemDef entry carries a type map as well as its own factories. fieldName names
			// the discriminating field. stringToTypeId and intToTypeId translate its text or
			// numeric value into a typeTable id. For example, "TICKET" and 3 both map to 394
			// (TicketItemDef), and "DEFAULT" and 0 both map to 392. defaultTypeId is also 392. The
			// two dictionaries must be kept in step: each name and its number point at the same
			// id, and every id listed must be registered below.
			typeTable [390] = new SubClassInfo { type = typeof(ItemDef), constructor = () => {
					return new ItemDef ();
				}
				, listConstructor = (x) => {
					return new List<ItemDef> (x);
				}
				, fieldName = "type", defaultTypeId = 392, stringToTypeId = new Dictionary<string, int> { { "CAPSULE", 391 }, { "DEFAULT", 392 }, { "SPECIALIST", 393 }, { "TICKET", 394 }, { "EVENT", 395 } }
				, intToTypeId = new Dictionary<int, int> { { 1, 391 }, { 0, 392 }, { 2, 393 }, { 3, 394 }, { 4, 395 } }};
			// Ids 391 to 395 are the only targets of the ItemDef map above. Adding an item subtype
			// means adding a slot here plus one entry in each dictionary of id 390.
			typeTable [391] = new ClassInfo { constructor = () => {
					return new CapsuleItemDef ();
				}
				, listConstructor = (x) => {
					return new List<CapsuleItemDef> (x);
				}
				, type = typeof(CapsuleItemDef)};
			// Id 392 is both the mapping for "DEFAULT" and 0 and the defaultTypeId value, so it
			// must stay registered.
			typeTable [392] = new ClassInfo { constructor = () => {
					return new DefaultItemDef ();
				}
				, listConstructor = (x) => {
					return new List<DefaultItemDef> (x);
				}
				, type = typeof(DefaultItemDef)};
			typeTable [393] = new ClassInfo { constructor = () => {
					return new SpecialistItemDef ();
				}
				, listConstructor = (x) => {
					return new List<SpecialistItemDef> (x);
				}
				, type = typeof(SpecialistItemDef)};
			typeTable [394] = new ClassInfo { constructor = () => {
					return new TicketItemDef ();
				}
				, listConstructor = (x) => {
					return new List<TicketItemDef> (x);
				}
				, type = typeof(TicketItemDef)};
			typeTable [395] = new ClassInfo { constructor = () => {
					return new EventItemDef ();
				}
				, listConstructor = (x) => {
					return new List<EventItemDef> (x);
				}
				, type = typeof(EventItemDef)};
			// Ids 396 to 399 are plain level and mining definitions with no subtype mapping.
			typeTable [396] = new ClassInfo { constructor = () => {
					return new LevelBuildingGroupDef ();
				}
				, listConstructor = (x) => {
					return new List<LevelBuildingGroupDef> (x);
				}
				, type = typeof(LevelBuildingGroupDef)};
			typeTable [397] = new ClassInfo { constructor = () => {
					return new LevelDef ();
				}
				, listConstructor = (x) => {
					return new List<LevelDef> (x);
				}
				, type = typeof(LevelDef)};
			typeTable [398] = new ClassInfo { constructor = () => {
					return new MiningDef ();
				}
				, listConstructor = (x) => {
					return new List<MiningDef> (x);
				}
				, type = typeof(MiningDef)};
			typeTable [399] = new ClassInfo { constructor = () => {
					return new MiningLevelDef ();
				}
				, listConstructor = (x) => {
					return new List<MiningLevelDef> (x);
				}
				, type = typeof(MiningLevelDef)};
		}

		/// <summary>
		/// Registers ids 400 to 419, continuing straight on from the previous method's range. Every
		/// entry here is a plain ClassInfo with no discriminator field, so each id always yields
		/// exactly one concrete type.
		/// </summary>
		private static void RegisterTypeTable20 ()
		{
			typeTable [400] = new ClassInfo { constructor = () => {
					return new MissionDef ();
				}
				, listConstructor = (x) => {
					return new List<MissionDef> (x);
				}
				, type = typeof(MissionDef)};
			typeTable [401] = new ClassInfo { constructor = () => {
					return new MobDef ();
				}
				, listConstructor = (x) => {
					return new List<MobDef> (x);
				}
				, type = typeof(MobDef)};
			typeTable [402] = new ClassInfo { constructor = () => {
					return new MonsterDef ();
				}
				, listConstructor = (x) => {
					return new List<MonsterDef> (x);
				}
				, type = typeof(MonsterDef)};
			// OpenUITriggerDef sits in the same numeric run as the other definitions and is
			// constructed the same way.
			typeTable [403] = new ClassInfo { constructor = () => {
					return new OpenUITriggerDef ();
				}
				, listConstructor = (x) => {
					return new List<OpenUITriggerDef> (x);
				}
				, type = typeof(OpenUITriggerDef)};
			typeTable [404] = new ClassInfo { constructor = () => {
					return new PassiveSkillDef ();
				}
				, listConstructor = (x) => {
					return new List<PassiveSkillDef> (x);
				}
				, type = typeof(PassiveSkillDef)};
			typeTable [405] = new ClassInfo { constructor = () => {
					return new PopulationLevelDef ();
				}
				, listConstructor = (x) => {
					return new List<PopulationLevelDef> (x);
				}
				, type = typeof(PopulationLevelDef)};
			typeTable [406] = new ClassInfo { constructor = () => {
					return new RatingDef ();
				}
				, listConstructor = (x) => {
					return new List<RatingDef> (x);
				}
				, type = typeof(RatingDef)};
			typeTable [407] = new ClassInfo { constructor = () => {
					return new SceneDef ();
				}
				, listConstructor = (x) => {
					return new List<SceneDef> (x);
				}
				, type = typeof(SceneDef)};
			typeTable [408] = new ClassInfo { constructor = () => {
					return new StaffDef ();
				}
				, listConstructor = (x) => {
					return new List<StaffDef> (x);
				}
				, type = typeof(StaffDef)};
			typeTable [409] = new ClassInfo { constructor = () => {
					return new StoreBuildingDef ();
				}
				, listConstructor = (x) => {
					return new List<StoreBuildingDef> (x);
				}
				, type = typeof(StoreBuildingDef)};
			// Ids 409 to 412 cover the store definitions: buildings, categories, category groups
			// and land. Each is registered on its own and none maps onto another.
			typeTable [410] = new ClassInfo { constructor = () => {
					return new StoreCategoryDef ();
				}
				, listConstructor = (x) => {
					return new List<StoreCategoryDef> (x);
				}
				, type = typeof(StoreCategoryDef)};
			typeTable [411] = new ClassInfo { constructor = () => {
					return new StoreCategoryGroupDef ();
				}
				, listConstructor = (x) => {
					return new List<StoreCategoryGroupDef> (x);
				}
				, type = typeof(StoreCategoryGroupDef)};
			typeTable [412] = new ClassInfo { constructor = () => {
					return new StoreLandDef ();
				}
				, listConstructor = (x) => {
					return new List<StoreLandDef> (x);
				}
				, type = typeof(StoreLandDef)};
			typeTable [413] = new ClassInfo { constructor = () => {
					return new TeamLevelDef ();
				}
				, listConstructor = (x) => {
					return new List<TeamLevelDef> (x);
				}
				, type = typeof(TeamLevelDef)};
			typeTable [414] = new ClassInfo { constructor = () => {
					return new ThemeDef ();
				}
				, listConstructor = (x) => {
					return new List<ThemeDef> (x);
				}
				, type = typeof(ThemeDef)};
			typeTable [415] = new ClassInfo { constructor = () => {
					return new TipDef ();
				}
				, listConstructor = (x) => {
					return new List<TipDef> (x);
				}
				, type = typeof(TipDef)};
			// VariationColor has no Def suffix but is registered identically, taking id 416
			// between ThemeDef's neighbours and VipLevelDef.
			typeTable [416] = new ClassInfo { constructor = () => {
					return new VariationColor ();
				}
				, listConstructor = (x) => {
					return new List<VariationColor> (x);
				}
				, type = typeof(VariationColor)};
			typeTable [417] = new ClassInfo { constructor = () => {
					return new VipLevelDef ();
				}
				, listConstructor = (x) => {
					return new List<VipLevelDef> (x);
				}
				, type = typeof(VipLevelDef)};
			typeTable [418] = new ClassInfo { constructor = () => {
					return new VisitorDef ();
				}
				, listConstructor = (x) => {
					return new List<VisitorDef> (x);
				}
				, type = typeof(VisitorDef)};
			// Id 419 is the highest id this file assigns. A new type added after it needs an id
			// that no other registration method already uses, since a later write to the same slot
			// would replace this entry.
			typeTable [419] = new ClassInfo { constructor = () => {
					return new VisitorPassportDef ();
				}
				, listConstructor = (x) => {
					return new List<VisitorPassportDef> (x);
				}
				, type = typeof(VisitorPassportDef)};
		}
	}
}

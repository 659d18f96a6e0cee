/*
 * A deck holds two kinds of entries. Field buildings are kept as a set of hashes, so each counts
 * at most once. Storage buildings are kept as copy counts per building parameter id. Add, Remove
 * and GetCount edit and read these two collections. Serialize flattens both into one list of FIELD
 * and STORAGE dictionaries, and Deserialize rebuilds them from that list. CreateDeckList builds
 * three decks from a DeckViewModel, and CreateViewModel goes the other way, building sorted
 * targets and marking each with the index of the deck that holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.ViewModels;
using President.Models.Defs;
using Core;
using President.Models.Apis;

namespace President.Models
{
    public class Deck : IObjSerializable, IObjDeserializable
    {
        private static Logger logger = new Logger("deck");

        /// <summary>
        /// Hashes of the field buildings in the deck; because this is a set, adding the same
        /// building twice keeps one entry.
        /// </summary>
        private HashSet<string> m_fromField = new HashSet<string> ();
        /// <summary>
        /// Maps building parameter id to copy count; Remove(param) deletes a key once its count
        /// reaches 0, so no zero counts are kept.
        /// </summary>
        private Dictionary<int, int> m_fromStorage = new Dictionary<int, int>();

        /// <summary>
        /// Builds a new list from the set on every read, so a caller editing the list does not
        /// change the deck.
        /// </summary>
        public List<string> fields {
            get {
                return m_fromField.ToList();
            }
        }

        object IObjSerializable.Serialize (SerializationContext ctx)
        {
            // serialize
            List<object> deckList = new List<object>();
            try {
                foreach (string hash in m_fromField) {
                    // Each field hash becomes one dictionary; Deserialize tells entries apart by
                    // the "hash" or "buildingParamId" key, not by "type".
                    deckList.Add(new Dictionary<string, object>() { // leaf
                        {"type", "FIELD"},
                        {"hash", ObjSerializer.Serialize(hash, ctx)},
                    });
                }

                foreach(KeyValuePair<int,int> kvp in m_fromStorage) {
                    deckList.Add(new Dictionary<string, object>() { // leaf
                        {"type", "STORAGE"},
                        {"buildingParamId", ObjSerializer.Serialize(kvp.Key, ctx)},
                        {"count", ObjSerializer.Serialize(kvp.Value, ctx)},
                    });
                }
            } catch (Exception e) {
                // Any exception makes the whole deck serialize as an empty list, dropping entries
                // already collected.
                ExceptionDebugger.DetectUnsupportedException(e);
                return new List<object>();
            }

            return deckList;
        }

        void IObjDeserializable.Deserialize (SerializationContext ctx, object o)
        {
            // deserialize
            try {
                // Input that is not a list leaves the deck as it was; entries are merged into
                // existing state rather than replacing it.
                List<object> l_deck = o as List<object>;
                if (l_deck == null) {
                    return;
                }

                foreach(var x in l_deck) {
                    var e = x as Dictionary<string, object>;
                    // An entry holding neither key is ignored.
                    if (e.ContainsKey("hash")) {
                        m_fromField.Add(ObjSerializer.Deserialize<string>(e["hash"], ctx));
                    } else if (e.ContainsKey("buildingParamId")) {
                        int id = ObjSerializer.Deserialize<int>(e["buildingParamId"], ctx);
                        int count = ObjSerializer.Deserialize<int>(e["count"], ctx);

                        // A repeated id overwrites the earlier count instead of adding to it.
                        this.m_fromStorage[id] = count;
                    }
                }
            } catch (Exception e) {
                ExceptionDebugger.DetectUnsupportedException(e);
            }
        }

        public void Apply(Deck deck)
        {
            // Takes the other deck's collections by reference rather than copying them, so later
            // edits through either deck show in both.
            m_fromField = deck.m_fromField;
            m_fromStorage = deck.m_fromStorage;
        }

        public void Add(CollectionManager<BuildingModel>.Ref building)
        {
            m_fromField.Add (building.hash);
        }

        public void Add(Def<BuildingParameterDef>.Ref param)
        {
            // TryGetValue leaves value at 0 for a new id, so adding the same param twice to an
            // empty deck gives 1, then 2.
            int key = param.id;
            int value = 0;
            this.m_fromStorage.TryGetValue (key, out value);
            ++value;
            this.m_fromStorage [key] = value;
        }

        public void Remove(CollectionManager<BuildingModel>.Ref building)
        {
            m_fromField.Remove (building.hash);
        }

        public void Remove(Def<BuildingParameterDef>.Ref param)
        {
            // The id must already be present, or the indexer throws KeyNotFoundException; taking 1
            // down to 0 removes the key so IsEmpty and Serialize no longer see it.
            this.m_fromStorage [param.id] = this.m_fromStorage [param.id] - 1;
            if (this.m_fromStorage [param.id] == 0) {
                this.m_fromStorage.Remove (param.id);
            }
        }

        public int GetCount(CollectionManager<BuildingModel>.Ref building)
        {
            // Field buildings are held in a set, so their count is only ever 0 or 1.
            return m_fromField.Contains (building.hash) ? 1 : 0;
        }

        public int GetCount(Def<BuildingParameterDef>.Ref param)
        {
            int ret = 0;
            this.m_fromStorage.TryGetValue (param.id, out ret);
            return ret;
        }

        public bool IsEmpty()
        {
            return !(this.m_fromField.Any() || this.m_fromStorage.Any());
        }

        public int GetTotalCost(UserModel user)
        {
            int total = 0;

            // Only the user's own buildings are scanned, so a field hash in the deck that is not
            // among them adds no cost.
            var l_buildings = user.buildings.userBuildings [user];
            foreach (var fb in l_buildings) {
                if (this.m_fromField.Contains (fb.hash)) {
                    total += fb.def.stockCost;
                }
            }

            foreach (var kvp in this.m_fromStorage) {
                // Each storage entry costs its building's stockCost times the count; for example,
                // 3 copies at stockCost 5 add 15.
                total += Def<BuildingParameterDef>.Get(kvp.Key).building.stockCost * kvp.Value;
            }

            return total;
        }

        public static List<Deck> CreateDeckList(DeckViewModel viewModel)
        {
            List<Deck> decks = new List<Deck>();

            // Reads exactly three deck slots, so the view model's deckList must have at least
            // three entries.
            for (int i = 0; i < 3; i++) {
                Deck d = new Deck ();

                foreach(TargetBuildingViewModel vm in viewModel.deckList[i].deck) {
                    // Field targets add their building hash, other targets add their model's
                    // parameter reference, and targets with no model are skipped.
                    if (vm is FieldTargetBuildingViewModel) {
                        d.Add ((vm as FieldTargetBuildingViewModel).building);
                    } else if (vm.model != null) {
                        d.Add (vm.model.Reference);
                    }
                }

                decks.Add (d);
            }

            return decks;
        }

        public static List<TargetBuildingViewModel> CreateViewModel(List<Deck> decks, DeckViewModel parent, UserModel user, StorageBuildings others, List<FieldBuildingModel> otherFields)
        {
            // Own field buildings come from Deckable(); buildings in otherFields are offered only
            // when their building has canMulti set.
            var ownFields = user.buildings.userBuildings[user].Deckable()
                .Select(x => new FieldTargetBuildingViewModel(parent, x))
                .ToList();
            var otherMultiFields = otherFields.Where(d => d.param.building.canMulti)
                .Select(f => new FieldTargetBuildingViewModel(parent, f.hash, f.param))
                .ToList();
            var fieldTargets = otherMultiFields.Concat(ownFields);

            // Each storage stack with a positive count expands into one target per copy, so a
            // count of 3 gives three separate view models.
            var storageTargets = user.storageBuildings.Concat(others)
                .Where(x => x.count > 0)
                .SelectMany(x => Enumerable.Repeat(x.building, (int)x.count).Select(building => new StorageTargetBuildingViewModel(parent, building)))
                .ToList();

            var allTargets = fieldTargets.Cast<TargetBuildingViewModel>().Concat(storageTargets.Cast<TargetBuildingViewModel>());
            // Orders targets by highest stockCost first, breaking ties by ascending model id.
            var returnTargets = allTargets.OrderByDescending (x => x.model.building.stockCost).ThenBy (x => x.model.id).ToList();

            for (int i = 0; i < decks.Count; i++) {
                Deck deck = decks [i];
                // fieldTargets is a lazy concatenation of two materialized lists, so iterating it
                // here gives the same view model objects placed in returnTargets.
                foreach (var fvm in fieldTargets) {
                    if (deck.m_fromField.Contains (fvm.building.hash)) {
                        fvm.SetDeck (i);
                    }
                }

                // The copy lets counts be used up without touching the deck, so each deck marks at
                // most its stored count of targets per id. For example, a count of 2 with three
                // matching targets marks the first two.
                var dic = new Dictionary<int, int> (deck.m_fromStorage);
                foreach (var svm in storageTargets) {
                    int id = svm.model.id;
                    int count;
                    if (!dic.TryGetValue (id, out count)) {
                        continue;
                    }

                    if (count <= 0) {
                        continue;
                    }

                    dic [id] = count - 1;
                    svm.SetDeck (i);
                }
            }

            return returnTargets;
        }
    }
}

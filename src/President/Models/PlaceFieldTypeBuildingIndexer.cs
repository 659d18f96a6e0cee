/*
 * Indexes buildings by the field types of the ground under them, read from the field layout of the
 * current session user's area. A building lands once in the list of each distinct field type among
 * its cells, so Get returns every building standing at least partly on that type.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class PlaceFieldTypeBuildingIndexer : IUserBuildingIndexer {
        private Dictionary<int, List<BuildingModel>> m_indexers = new Dictionary<int, List<BuildingModel>>();

        public PlaceFieldTypeBuildingIndexer() {
        }

        public List<BuildingModel> Get(FieldTypeDef type) {
            if (m_indexers.ContainsKey(type.id))
                return m_indexers[type.id];
            // A type with no buildings ever added gives null, not an empty list.
            return null;
        }

        public void Add(BuildingModel model) {
            var areaField = AreaFieldTypeDef.GetArea(Session.current.user.area.def);
            HashSet<FieldTypeDef> placed = new HashSet<FieldTypeDef>();
            // Cell coordinates are converted with ToInt before the lookup. The set collapses
            // repeats, so a building on three cells of one type and one cell of another joins two
            // lists, once each.
            foreach (var field in model.GetArea().Select(x => areaField.GetFieldType(x.x.ToInt(), x.y.ToInt()))) {
                placed.Add(field);
            }
            foreach (var field in placed) {
                List<BuildingModel> list = null;
                if (m_indexers.TryGetValue(field.id, out list) == false) {
                    list = new List<BuildingModel>();
                    m_indexers[field.id] = list;
                }
                list.Add(model);
            }
        }

        public void Remove(BuildingModel model) {
            // The layout is read again from the session's current area, so Remove finds the same
            // lists only if that layout matches the one used at Add. A type missing from the
            // dictionary throws KeyNotFoundException.
            var areaField = AreaFieldTypeDef.GetArea(Session.current.user.area.def);
            HashSet<FieldTypeDef> placed = new HashSet<FieldTypeDef>();
            foreach (var field in model.GetArea().Select(x => areaField.GetFieldType(x.x.ToInt(), x.y.ToInt()))) {
                placed.Add(field);
            }
            foreach (var field in placed) {
                List<BuildingModel> list = m_indexers[field.id];
                list.Remove(model);
            }
        }

        public void Dispose() {
            m_indexers.Clear();
            m_indexers = null;
        }
    }
}

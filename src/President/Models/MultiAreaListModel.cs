/*
 * Wraps the deserialized "multiAreas" list and returns it through areas without copying or
 * filtering.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Models {
    public class MultiAreaListModel {

        [SerializableField("multiAreas")]
        List<MultiAreaModel> m_areas;

        public MultiAreaListModel() {
            // nop
        }

        public List<MultiAreaModel> areas {
            get {
                return m_areas;
            }
        }
    }
}

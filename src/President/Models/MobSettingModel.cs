/*
 * Pairs a weight, rate, with a mob action type, so one action can be picked among several weighted
 * settings.
 */
using UnityEngine;

namespace President.Models {
    public class MobSettingModel {
        [TemporaryOptional][SerializableField("rate", "この設定が反映されるWeight")]
        protected XorInt m_rate;
        [SerializableField("action", "モブの動き")]
        protected Defs.MobActionType m_action;

        public MobSettingModel() {
            // nop
        }

        public int rate {
            get {
                // m_rate is stored as an XorInt and converted to int here. It is marked
                // temporarily optional, so it can be left at its default.
                return m_rate;
            }
        }

        public Defs.MobActionType action {
            get {
                return m_action;
            }
        }
    }
}

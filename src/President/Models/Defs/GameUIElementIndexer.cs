/*
 * Stores OpenUITriggerDef entries in a 44-slot array indexed by their lockUI value, so
 * Get(behaviour) reads a UI element's trigger directly, or null when none is stored.
 */
namespace President.Models.Defs
{
    internal class GameUIElementIndexer : Indexer<OpenUITriggerDef> {
        private OpenUITriggerDef[] m_array = new OpenUITriggerDef[44];

        public GameUIElementIndexer() {

        }

        public override void OnRemoveElement (OpenUITriggerDef o) {
            m_array[(int)o.lockUI] = null;
        }

        public override void OnAddElement (OpenUITriggerDef o) {

            m_array[(int)o.lockUI] = o;
        }

        public OpenUITriggerDef Get (GameUIElement.Behaviour index) {
            return m_array[(int)index];
        }
    }
}

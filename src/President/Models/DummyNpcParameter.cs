/*
 * Supplies fixed NPC timing values, a duration of 10 and a duration error of 0.1f, without reading
 * any configuration.
 */
namespace President.Models {
    public class DummyNpcParameter : INpcParameter {
        public DummyNpcParameter() {
            // nop
        }

        public int npcDuration {
            get {
                return 10;
            }
        }

        public float npcDurationError {
            get {
                return 0.1f;
            }
        }
    }
}

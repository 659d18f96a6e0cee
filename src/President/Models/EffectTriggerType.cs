/*
 * Names the events that can trigger an effect, with NONE as the zero default.
 */
namespace President.Models {
    internal enum EffectTriggerType {
		NONE,
		BROKEN,
		FIRE,
		MONSTER_BROKEN,
		MONSTER_HALF_BROKEN,
		HIGH_SPEED_COLLECT_COIN,
		AUTO_COLLECT_OTHER,
		DEFENSE_BUILDING,
		GENERATE_ATTACKER,
		INVOKE_DEFENSE_SKILL_COMPLETE
    }
}

/*
 * Lists building ability kinds, with NONE as the default value zero and the others numbered upward
 * in declared order.
 */
namespace President.Models
{
    /// <summary>
    /// No access modifier is given, so the enum is internal to its assembly.
    /// </summary>
    enum BuildingAbilityType
    {
        NONE,                               // 効果なし
        
        BROKEN,                           // 建物壊れる
        
        FIRE,                               // 建物炎上で破壊
        
        MONSTER_BROKEN,           // 怪獣による破壊
        
        MONSTER_HALF_BROKEN,   // 怪獣によって半壊になる

        HIGH_SPEED_COLLECT_COIN, // 高速回収効果

        AUTO_COLLECT_OTHER,   // 他社ビルのコイン自動回収

        DEFENSE_BUILDING,       // 防衛用建物判定

        GENERATE_ATTACKER,  // 侵略者発生

		INVOKE_DEFENSE_SKILL_COMPLETE, // 防衛スキル起動完了
    }
}

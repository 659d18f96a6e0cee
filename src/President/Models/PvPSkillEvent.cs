namespace President.Models
{
    public enum PvPSkillEvent
    {
        /// <summary>
        /// No event chosen yet: the default, which ChooseEvent never picks.
        /// </summary>
        NONE,
        LOSING,
        COIN,
        BOMB,
        CHANGE_OWNER
    }
}

namespace President.Models
{
    public enum PvPSkillEvent
    {
        LOSING,
        COIN,
        BOMB,
        CHANGE_OWNER
    }
}

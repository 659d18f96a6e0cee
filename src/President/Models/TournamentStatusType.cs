/*
 * Tournament states: NONE is zero and so the default, followed by END through REWARD.
 */
namespace President.Models
{
    public enum TournamentStatusType
    {
        NONE,
        END,
        MATCHING,
        NUMBER_MATCHING,
        PLAYING,
        REWARD,
    }
}

/*
 * Deck entry states BUILDING, BUILDING_PARAM and MISSING, numbered 0 to 2.
 */
namespace President.Models
{
    using President.App;

    public enum DeckEntryState
    {
        BUILDING,
        BUILDING_PARAM,
        MISSING
    }
}

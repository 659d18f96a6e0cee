/*
 * NPC parameter contract: an integer npcDuration and a float npcDurationError, both read-only.
 */
namespace President.Models
{
    public interface INpcParameter
    {
        int npcDuration { get; }

        float npcDurationError { get; }
    }
}

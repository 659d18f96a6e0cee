/*
 * Multiplayer setting contract that exposes read-only host and token strings.
 */
namespace President.Models
{
    public interface IHasMultiPlaySetting
    {
        string host { get; }
        string token { get; }
    }
}

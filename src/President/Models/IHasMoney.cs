/*
 * Money contract: settable coin and battlePoint, read-only gold, and an Items collection.
 */
namespace President.Models
{
    public interface IHasMoney
    {
        int coin { get; set; }
        int gold { get; }
        int battlePoint { get; set; }
        Items items { get; }
    }
}

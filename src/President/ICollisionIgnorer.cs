/*
 * 特定のコライダに対して無効にしたい場合に使用するIF
 */
namespace President
{
    public interface ICollisionIgnorer
    {
        /// <summary>
        /// Get-only here, so callers can query the flag but not change it.
        /// </summary>
        bool shouldIgnore { get; }
    }
}

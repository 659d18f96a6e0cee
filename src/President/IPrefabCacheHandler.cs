/*
 * Contract with a single parameterless OnRelease callback that returns nothing.
 */
namespace President
{
    using UnityEngine;

    public interface IPrefabCacheHandler
    {
        void OnRelease();
    }
}

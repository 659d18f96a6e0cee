/*
 * Contract that pairs an OnAcquire callback with an OnRelease callback, both parameterless.
 */
namespace President
{
    using UnityEngine;

    public interface IPrefabCacheHandlerRoot
    {
        void OnAcquire();

        void OnRelease();
    }
}

using UnityEngine;

namespace President.Grid
{
    /// <summary>
    /// A building's collected-coin figure: the amount floats up from the building on the UI layer.
    /// </summary>
    public class CoinEffectController : MonoBehaviour
    {
        public void RequestEffect(int coin)
        {
            Singleton<CollectCoinEffect>.Instance.ShotCoin(transform.position, coin, true);
        }
    }
}

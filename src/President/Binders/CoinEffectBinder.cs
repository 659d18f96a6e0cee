/*
 * Whenever the coin value is positive, coin stars are sent out from this transform; zero or
 * negative values do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
    public class CoinEffectBinder : Binder
    {
        [SerializeField]
        protected string m_target;

        override public IEnumerable<string> GetTargets()
        {
            yield return m_target;
        }

        override public void Refresh()
        {
            int coin = this.GetValue<int>(m_target);
            if (coin <= 0)
            {
                return;
            }
            // One star per 100 coins, kept between 1 and 30: 50 coins gives 1, 1250 gives 12 and
            // 5000 gives 30.
            int starCount = Mathf.Clamp(coin / 100, 1, 30);
            Singleton<ExpStarController>.Instance.AddCoinUIStar(base.transform, starCount, null);
        }
    }
}

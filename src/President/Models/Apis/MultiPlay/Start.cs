/*
 * Posts a multi-area id and a gold amount to the show endpoint and expects a MultiLoginModel; the
 * constructor takes the area id first, then gold.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
    [EntryPoint("/user-multi-areas/show")]
    public class Start : Api<MultiLoginModel>
    {
        public Start(int multiAreaId, int gold)
        {
            m_gold = gold;
            m_multiAreaId = multiAreaId;
        }

        [PostParam("gold")]
        protected int m_gold;            // マルチ開始時にもっているgold

        [PostParam("multiAreaId")]
        protected int m_multiAreaId;     // マルチでつかっているエリアID
    }
}

/*
 * Wraps one mission reward for display. Name and icon come from the Reward; the amount is computed
 * for the current user given by GridFacade.
 */
using System;
using President.Models;

namespace President
{
    namespace ViewModels
    {
        public class MissionRewardViewModel : ViewModel
        {
            /// <summary>
            /// Starts as a no-op action until the owner assigns one.
            /// </summary>
            public System.Action OnSelect = new System.Action(() => { ; });

            Reward m_reward;
            public MissionRewardViewModel(Reward model)
            {
                m_reward = model;
            }

            public Reward reward { get { return m_reward; } }
            public string name { get { return m_reward.GetRewardName(); } }
            public SpriteRepresentation icon { get { return m_reward.GetIcon(); } }
            public int amount { get { return m_reward.GetAmount(Grid.GridFacade.Instance.currentUser); } }
        }
    }
}

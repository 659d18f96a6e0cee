/*
 * Drives a computer-controlled user by running one randomly chosen strategy at jittered intervals.
 * It is set up per user; GetNextEvent returns Never for non-NPC users, and each Take records the
 * operation time that spaces out the following event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using President.Models.Npc;

namespace President.Models.Future
{
    public class NpcCalculator : ProxyableCalculator<Strategy>
    {
        /// <summary>
        /// Shared by all instances; ChooseByRates picks one entry from this list on each Take.
        /// </summary>
        private static List<Strategy> s_strategies = new List<Strategy>
        {
            new RandomPlotStrategy(),
            new CompleteStrategy(),
            new CollectStrategy(),
            new ConnectRoadStrategy(),
            new MoveUnsuppliedBuildingStrategy(),
            new OpenRoadStrategy(),
        };

        private NpcContext m_context;
        private DateTime   m_lastOperatedAt;

        public override void Setup(UserModel user)
        {
            base.Setup(user);
            m_context        = new NpcContext(user);
            m_lastOperatedAt = user.area.operatedAt;
        }

        protected override Event GetNextEvent()
        {
            if (m_user.isNpc == false)
                return Never;

            float error    = m_user.npcParameter.npcDurationError;
            // Jitters the interval by up to plus or minus error: npcDuration 60 with error 0.2
            // gives a delay between 48 and 72 seconds. Because the base class caches the event
            // until Purge, one random draw holds per scheduled event.
            float duration = m_user.npcParameter.npcDuration * (1 + UnityEngine.Random.Range(-error, error));

            return new Event(m_lastOperatedAt + TimeSpan.FromSeconds(duration), null);
        }

        protected override void Take(Strategy context)
        {
            // Strategies act inside the NPC context opened by Begin, which is disposed once their
            // actions have run.
            using (m_context.Begin())
            {
                m_lastOperatedAt = TimeProvider.time;
                Strategy chosen = Core.RandomChoiceExtensions.ChooseByRates(s_strategies);
                chosen.Take().actions.ForEach(x => x());
            }
        }
    }
}

/*
 * Holds at most one LightWeightState and links it back through its holder field. Entering first
 * leaves and unlinks any current state, and assigns holder before the new state's Enter runs.
 */
using UnityEngine;

namespace President
{
    public class StateHolder : IStateHolder
    {
        private LightWeightState m_state;
        public LightWeightState state { get { return m_state; } } 
        public void Leave()
        {
            if (m_state != null)
            {
                m_state.Leave();
                m_state.holder = null;
            }
            m_state = null;
        }

        public void Enter(LightWeightState state)
        {
            Leave();
            m_state = state;
            m_state.holder = this;
            m_state.Enter();
        }
    }
}

/*
 * State holder contract: read the current LightWeightState, Enter a given state, or Leave.
 */
namespace President
{
    public interface IStateHolder
    {
        LightWeightState state { get; }

        void Enter(LightWeightState state);

        void Leave();
    }
}

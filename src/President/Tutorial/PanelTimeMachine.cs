namespace President.Tutorial
{
    /// <summary>
    /// The time-machine panel; TutorialController advances the Icons under it once an
    /// instruction set ends.
    /// </summary>
    public class PanelTimeMachine : Singleton<PanelTimeMachine>
    {
    }
}

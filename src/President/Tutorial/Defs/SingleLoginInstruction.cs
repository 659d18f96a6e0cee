using President.App;
using President.Models;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Logs back in to the player's own city, as the end of a multiplayer game does; the given
    /// instructions run once the city is loaded.
    /// </summary>
    [SubClass(TutorialInstructionType.SINGLE_LOGIN)]
    public class SingleLoginInstruction : TutorialInstruction
    {
        [SerializableField("nextInstructions"), Optional]
        private SerializableAsset<Instructions>.Ref m_nextInstructions;

        public override void Execute(TutorialController controller)
        {
            SingletonBehaviour<Main>.Instance.SinglePlayStart(null, m_nextInstructions);
        }
    }
}

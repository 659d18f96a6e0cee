using President.Models.Defs;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Plays a secretary voice clip of the "pa_" set (pa_pe_ for Bill's company, pa_lu_ for the
    /// other), the set the level definitions' voices come from. The message balloon keeps the
    /// character's mouth moving while it plays.
    /// </summary>
    [SubClass(TutorialInstructionType.SOUND_PLAY_PART_VOICE)]
    public class PlayPartVoiceInstruction : TutorialInstruction
    {
        [SerializableField("name")]
        private string m_name;

        public override void Execute(TutorialController controller)
        {
            var key = (facade.currentUser.IsBillCompany() ? "pa_pe_" : "pa_lu_") + m_name;
            controller.seHandle = new SEHandle(Singleton<SoundManager>.Instance.PlaySE(key));
        }
    }

    /// <summary>
    /// Plays a voice clip named in full, one outside the numbered instructor set.
    /// </summary>
    [SubClass(TutorialInstructionType.SOUND_PLAY_TUTORIAL_OTHER_VOICE)]
    public class PlayTutorialOtherVoiceInstruction : TutorialInstruction
    {
        [SerializableField("name")]
        private string m_name;

        public override void Execute(TutorialController controller)
        {
            controller.seHandle = new SEHandle(Singleton<SoundManager>.Instance.PlaySE(m_name));
        }
    }

    /// <summary>
    /// Plays the instructor's numbered voice clip for the player's company.
    /// </summary>
    [SubClass(TutorialInstructionType.SOUND_PLAY_TUTORIAL_VOICE)]
    public class PlayTutorialVoiceInstruction : TutorialInstruction
    {
        [SerializableField("id")]
        private int m_id;

        [SerializableField("isStartTutorial"), Optional]
        private bool m_isStartTutorial;

        public override void Execute(TutorialController controller)
        {
            controller.seHandle = InstructorVoicePlayer.Play(m_id, m_isStartTutorial);
        }
    }

    /// <summary>
    /// Stops the voice the last voice step started, if any.
    /// </summary>
    [SubClass(TutorialInstructionType.SOUND_STOP_TUTORIAL_VOICE)]
    public class StopTutorialVoiceInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            if (controller.seHandle != null)
            {
                InstructorVoicePlayer.Stop(controller.seHandle);
                controller.seHandle = null;
            }
        }
    }

    /// <summary>
    /// Frees the clips of every instructor voice played so far.
    /// </summary>
    [SubClass(TutorialInstructionType.SOUND_RELEASE_TUTORIAL_START_VOICE)]
    public class ReleaseTutorialVoiceInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            InstructorVoicePlayer.ReleasePlayedVoiceAssets();
        }
    }
}

/*
 * Changes how fast tutorial time runs, depending on which provider is the default. A TimeProvider
 * receives the configured scale directly. A UnityTimeProvider is only paused or resumed: any scale
 * above 0.5 resumes it, so 1 resumes while 0.5 pauses. Other provider types are left untouched.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// タイムスケール
    /// </summary>
    [SubClass(TutorialInstructionType.TIME_SCALE)]
    [Describe("タイムスケール変更(PseudoMulti用)")]
    public class TimeScaleInstruction : TutorialInstruction
    {
        /// <summary>
        /// Defaults to 0, which sets a TimeProvider's timeScale to 0 and pauses a
        /// UnityTimeProvider.
        /// </summary>
        [SerializableField("scale", "スケール")]
        protected float m_scale = 0;

        public override void Execute(TutorialController controller)
        {
            if (TimeProvider.defaultProvider is TimeProvider)
            {
                (TimeProvider.defaultProvider as TimeProvider).timeScale = m_scale;
            }
            else if (TimeProvider.defaultProvider is UnityTimeProvider)
            {
                var provider = TimeProvider.defaultProvider as UnityTimeProvider;
                if(m_scale>0.5f) provider.Resume();
                else provider.Pause();
            }
        }
    }
}

/*
 * Exposes the stored BGM and SE volumes from player prefs and turns slider values into clamped
 * volume-change events.
 */
using System;
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
    public class SoundSettingsViewModel : SetUpViewModel
    {
        public Command OnReleaseSE;

        public SoundSettingsViewModel(PlayerPrefsModel prefs)
            : base(prefs, null, true)
        {
        }

        /// <summary>
        /// The empty default handlers let the slide methods raise these events without a null
        /// check.
        /// </summary>
        public event Action<float> OnChangeBGMVolume = (float x) => { };
        public event Action<float> OnChangeSEVolume = (float x) => { };

        void OnSlideBGM(object value)
        {
            // This is an unboxing cast, so value must be a boxed float or the cast throws.
            // Clamping maps 1.3 to 1 and -0.2 to 0 before listeners see the value.
            var volume = (float)value;
            volume = Mathf.Clamp01(volume);

            OnChangeBGMVolume(volume);
        }

        void OnSlideSE(object value)
        {
            var volume = (float)value;
            volume = Mathf.Clamp01(volume);

            OnChangeSEVolume(volume);
        }
        
        public float bgm
        {
            get { return m_playerPrefs.BGMVolume; }
        }

        public float se
        {
            get { return m_playerPrefs.SEVolume; }
        }
    }
}

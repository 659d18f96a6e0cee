/*
 * Formats the value at a binding path and sends it either to a speech box or to a plain text
 * helper, depending on a boolean at a second path. OnFinished is raised only by SkipSpeech, and
 * listeners such as the command component subscribe to it.
 */
using System;

using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using President.UI;

namespace President.Binders
{
    public class TextAnimationBinder : Binder
    {
        [SerializeField]
        string m_targetPath;
        [SerializeField]
        string m_format = "{0}";
        [SerializeField]
        string m_activePath;

        /// <summary>
        /// Starts as an empty delegate so raising it never needs a null check.
        /// </summary>
        public event Action OnFinished = delegate { };

        TextMeshHelper m_textMeshHelper;
        TextSpeechBox m_textSpeechBox;

        public bool isSpeech { get; private set; }

        public override IEnumerable<string> GetTargets()
        {
            yield return m_targetPath;
        }

        protected override void AwakeImpl()
        {
            m_textMeshHelper = GetComponent<TextMeshHelper>();
            m_textSpeechBox = GetComponent<TextSpeechBox>();
        }

        public void Set(string path, string format)
        {
            m_targetPath = path;
            m_format = format;
        }

        public override void Refresh()
        {
            var activeBool = GetValue<bool>(m_activePath);
            var outText = string.Format(m_format, GetValue(m_targetPath));

            // True routes the text to the speech box and false to the helper. If the chosen
            // component is missing, nothing is shown.
            if (activeBool)
            {
                if (m_textSpeechBox != null)
                {
                    m_textSpeechBox.SetText(outText, false, false);
                }
            }
            else
            {
                if (m_textMeshHelper != null)
                {
                    m_textMeshHelper.SetText(outText, string.Empty);
                }
            }
        }

        public void SkipSpeech()
        {
            OnFinished();
        }
    }
}

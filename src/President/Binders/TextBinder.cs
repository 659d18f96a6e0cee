/*
 * Writes a formatted value from a binding path into whichever text components share the
 * GameObject. Components are cached once in AwakeImpl. Refresh builds the string through the
 * overridable GetText and pushes it only where it differs from what is shown, so subclasses can
 * change the source text or add work afterwards.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using President.ViewModels;

namespace President.Binders
{
    public class TextBinder : Binder
    {
        [SerializeField]
        string m_targetPath;
        [SerializeField]
        string m_format = "{0}";

        protected TextMesh m_textMesh;
        protected tk2dTextMesh m_tk2dTextMesh;
        protected TextMeshHelper m_textMeshHelper;

        public override IEnumerable<string> GetTargets()
        {
            yield return m_targetPath;
        }

        protected override void AwakeImpl()
        {
            base.AwakeImpl();
            m_textMesh = GetComponent<TextMesh>();
            m_tk2dTextMesh = GetComponent<tk2dTextMesh>();
            m_textMeshHelper = GetComponent<TextMeshHelper>();
        }

        public void Set(string path, string format)
        {
            m_targetPath = path;
            m_format = format;
        }

        protected virtual string GetText()
        {
            // m_format takes the value as {0}: "{0} pts" with 5 gives "5 pts".
            return string.Format(m_format, GetValue(m_targetPath));
        }

        public override void Refresh()
        {
            string value = GetText();
            // The helper wins over a plain TextMesh and is compared by its orgText. The tk2d mesh
            // below is updated independently of both.
            if ((bool)m_textMeshHelper)
            {
                string helperText = m_textMeshHelper.orgText;
                if (helperText != value)
                {
                    m_textMeshHelper.SetText(value, string.Empty);
                }
            }
            else if ((bool)m_textMesh)
            {
                string meshText = m_textMesh.text;
                if (meshText != value)
                {
                    TextMeshUtility.SetText(m_textMesh, value, string.Empty);
                }
            }
            if ((bool)m_tk2dTextMesh)
            {
                string tk2dText = m_tk2dTextMesh.text;
                if (tk2dText != value)
                {
                    TextMeshUtility.SetText(m_tk2dTextMesh, value, string.Empty);
                }
            }
        }
    }
}

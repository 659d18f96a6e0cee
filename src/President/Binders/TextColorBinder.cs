/*
 * Writes text like the base binder, then colours it from a boolean switch that can be inverted.
 * Only the switch path is reported as a target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
    public class TextColorBinder : TextBinder
    {
        [SerializeField]
        protected string m_switcher;
        [SerializeField]
        protected bool m_reverse;

        [SerializeField]
        Color onColor;
        [SerializeField]
        Color offColor;

        public override IEnumerable<string> GetTargets()
        {
            yield return m_switcher;
        }

        public override void Refresh()
        {
            base.Refresh();

            var reverseBool = m_reverse;
            var switchBool = GetValue<bool>(m_switcher);
            // On when exactly one of switch and reverse is true: true/false and false/true give
            // onColor, while matching pairs give offColor.
            var t = !(switchBool ^ reverseBool) ? offColor : onColor;
            SetColor(t);
        }

        void SetColor(Color col)
        {
            // The order is helper, then tk2d, then TextMesh, and only the first one present is
            // coloured.
            if (m_textMeshHelper != null)
            {
                m_textMeshHelper.SetColor(col);
            }
            else if (m_tk2dTextMesh != null)
            {
                m_tk2dTextMesh.color = col;
            }
            else if (m_textMesh != null)
            {
                m_textMesh.color = col;
            }
        }
    }
}

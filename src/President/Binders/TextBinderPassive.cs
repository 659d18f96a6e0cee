/*
 * Shows a passive description and shrinks it to fit a width that depends on whether a skill icon
 * is present. Refresh lets the base write the text, picks the icon or no-icon width, and then
 * Process measures the longest line and scales the transform. A TextMesh is measured by font glyph
 * widths and, with an icon, moved to a fixed position. A tk2d mesh is estimated from character
 * counts.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using President.UI;

namespace President.Binders
{
    public class TextBinderPassive : TextBinder
    {
        [SerializeField]
        string m_targetTextPath;
        [SerializeField]
        string m_targetIconPath;

        [SerializeField]
        float maxTextWidthNoIcon;
        [SerializeField]
        float maxTextWidthUseIcon;

        float m_TextWidth = 0f; // パッシブ説明文のマックス幅
        float m_calcVariable = 10f;
        Vector3 m_delPosition; // パッシブ説明文の座標（UseIconがFalseのとき）
        Vector3 m_textPosUseIcon; // パッシブ説明文の座標（UseIconがTrueのとき）

        /// <summary>
        /// True whenever the icon path gives anything other than the empty string.
        /// </summary>
        protected bool UseSkillIcon()
        {
            return GetValue<string>(m_targetIconPath) != string.Empty ? true : false;
        }

        /// <summary>
        /// Replaces the base target so that only the text and icon paths are watched.
        /// </summary>
        public override IEnumerable<string> GetTargets()
        {
            yield return m_targetTextPath;
            yield return m_targetIconPath;
        }

        protected override string GetText()
        {
            // Ignores m_format and uses the raw value.
            return string.Format("{0}", GetValue(m_targetTextPath));
        }

        protected override void AwakeImpl()
        {
            base.AwakeImpl();
            m_textPosUseIcon = new Vector3(100f, 35f, -155f);
        }

        public override void Refresh()
        {
            // The text must be written first because Process measures the mesh's current text.
            base.Refresh();

            if (UseSkillIcon())
            {
                m_TextWidth = maxTextWidthUseIcon;
            }
            else
            {
                m_TextWidth = maxTextWidthNoIcon;
            }

            Process();
        }

        /// <summary>
        /// Uses the width chosen by the last Refresh. Before any Refresh that width is 0, so any
        /// measurable text is scaled to zero width.
        /// </summary>
        public void Process()
        {
            if (m_textMesh != null)
            {
                ProcessTextMesh();
            }
            else if (m_tk2dTextMesh != null)
            {
                ProcessTk2dTextMesh();
            }
        }

        void ProcessTextMesh()
        {
            float maxLength = 0;
            float currentLength = 0;
            MarkupText markupedText = new MarkupText(m_textMesh.text);

            foreach (MarkupText.Token token in markupedText.GetTokens())
            {
                if (!token.isLineBreak)
                {
                    if (token.length > 0)
                    {
                        // GetCharacterInfoでフォントテクスチャからtokenの大きさを取得
                        CharacterInfo characterInfo;
                        if (!m_textMesh.font.GetCharacterInfo(token.GetChar(), out characterInfo, m_textMesh.fontSize, m_textMesh.fontStyle))
                        {
                            Logging.Debug("text.linebreak", "'" + token.GetChar() + "' is not contained in font texture.");
                        }

                        // Each character adds its glyph width times characterSize over 10 to the
                        // running line total. A line break resets that total, while maxLength
                        // keeps the longest line.
                        float currentCharacterSize = characterInfo.width * m_textMesh.characterSize / m_calcVariable;
                        currentLength += currentCharacterSize;

                        if (currentLength > maxLength)
                        {
                            maxLength = currentLength;
                        }
                    }
                }
                else
                {
                    currentLength = 0;
                }
            }

            // Text wider than twice m_TextWidth is squeezed: with width 100 and a longest line of
            // 250, x scale is 0.8 and y is min(0.96, 1) = 0.96. Anything within the limit stays at
            // scale 1.
            if (maxLength > m_TextWidth * 2)
            {
                float mix = m_TextWidth * 2 / maxLength;
                this.transform.localScale = new Vector3(mix, Mathf.Min((mix * 1.2f), 1f), 1f);
            }
            else
            {
                this.transform.localScale = new Vector3(1f, 1f, 1f);
            }


            if (UseSkillIcon())
            {
                // Without an icon, the position is left as it is.
                this.transform.localPosition = m_textPosUseIcon;
            }
        }

        void ProcessTk2dTextMesh()
        {

            int tmpLength = 10; // StringBuilderにAppendした文字数分補正しないとズレがでる
            // Works out to 10, so each character counts as 10 units.
            float mixValue = tmpLength / m_calcVariable * 10f;

            StringBuilder sb = new StringBuilder();
            MarkupText markupedText = new MarkupText(m_tk2dTextMesh.text);

            IEnumerable<MarkupText.Token> tokens = markupedText.GetTokens().Where(x => x.length > 0).ToList<MarkupText.Token>();
            foreach (MarkupText.Token token in tokens) token.Emit(sb);

            int maxInt = sb.ToString().Split('\n')
                            .Select(x => x.Length)
                            .MaxOrDefault(x => x);

            // A longest line of 25 characters gives 250, which is then scaled by the same rule as
            // the TextMesh path.
            float maxLength = mixValue * maxInt;

            if (maxLength > m_TextWidth * 2f)
            {
                float mix = m_TextWidth * 2f / maxLength;
                transform.localScale = new Vector3(mix, Mathf.Min((mix * 1.2f), 1f), 1f);
            }
            else
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
}

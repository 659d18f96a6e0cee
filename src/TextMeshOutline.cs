/*
 * Draws an outline or shadow behind a TextMesh by copying it into child TextMeshes. Setup replaces
 * any earlier copies, making one for the shadow effect and four otherwise. SetAmount, SetColor and
 * SetText then act only on the copies Setup made, so Setup must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class TextMeshOutline : MonoBehaviour
{
    private List<TextMesh> m_outlines = new List<TextMesh>();
    /// <summary>
    /// SetAmount indexes this array by child position, and Setup makes at most four children.
    /// </summary>
    private static readonly Vector2[] s_dir = new Vector2[]
        {
            new Vector2(1.0f, -1.0f),
            new Vector2(1.0f, 1.0f),
            new Vector2(-1.0f, 1.0f),
            new Vector2(-1.0f, -1.0f),
        };

    // 제거할 문자열 모음(태그제거)
    private static Regex s_removeTagRegex = new Regex(@"<.*?>");


    private void Awake()
    {
    }

    public void Setup(TextMeshHelper helper)
    {
        TextMesh mainText = GetComponent<TextMesh>();

        // Removing old copies keeps repeated Setup calls from stacking extra children.
        foreach (var outline in m_outlines)
            Destroy(outline.gameObject);

        m_outlines.Clear();

        // The single shadow copy gets s_dir[0], so SetAmount(2) places it at (2, -2).
        if (helper.textEffect == TextMeshHelper.Effect.SHADOW)
        {
            var outlineText1 = CreateText(mainText, helper);
            m_outlines.Add(outlineText1);
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                var outlineText = CreateText(mainText, helper);
                m_outlines.Add(outlineText);
            }
        }
    }

    private TextMesh CreateText(TextMesh text, TextMeshHelper helper)
    {
        var outlineObject = new GameObject("__outline");
        outlineObject.transform.parent = transform;
        // SetAmount later overwrites this position with a 2D offset, which sets z to 0.
        outlineObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.1f);
        outlineObject.transform.localScale = Vector3.one;
        outlineObject.transform.localRotation = Quaternion.identity;

        var outlineText = outlineObject.AddComponent<TextMesh>();
        outlineText.alignment = text.alignment;
        outlineText.anchor = text.anchor;
        outlineText.characterSize = text.characterSize;
        outlineText.color = helper.outlineColor;
        outlineText.font = text.font;
        outlineText.fontSize = text.fontSize;
        outlineText.fontStyle = text.fontStyle;
        outlineText.lineSpacing = text.lineSpacing;
        outlineText.offsetZ = text.offsetZ + 0.01f;
        outlineText.tabSize = text.tabSize;
        outlineText.text = text.text;
        outlineText.GetComponent<MeshRenderer>().sharedMaterial = text.GetComponent<MeshRenderer>().sharedMaterial;
        outlineText.gameObject.layer = text.gameObject.layer;

        return outlineText;
    }

    public void SetAmount(float amount)
    {
        for (int i = 0; i < m_outlines.Count; i++)
        {
            // With amount 2, child 1 moves to (2, 2).
            m_outlines[i].transform.localPosition = s_dir[i] * amount;
        }
    }

    public void SetColor(Color color)
    {
        for (int i = 0; i < m_outlines.Count; i++)
        {
            m_outlines[i].color = color;
        }
    }

    public void SetText(string text)
    {
        // Only the copies lose tags, so "<b>Hi</b>" becomes "Hi". The lazy match removes each tag
        // on its own.
        text = s_removeTagRegex.Replace(text, string.Empty);
        for (int i = 0; i < m_outlines.Count; i++)
        {
            m_outlines[i].text = text;
        }
    }
}

/*
 * Pushes one color to every tk2d sprite, tk2d text mesh and TextMesh under this object, collected
 * once in Start. SetColor stores the new color and applies it immediately, and Update reapplies it
 * each frame. With onlyAlpha set, only alpha is replaced and each element keeps its own RGB.
 */
using UnityEngine;

public class ColorUpdate : MonoBehaviour
{
	[SerializeField]
	private Color color;

	[SerializeField]
	private bool onlyAlpha;

	private tk2dBaseSprite[] sprites;

	private tk2dTextMesh[] tk2dTexts;

	private TextMesh[] texts;

	private void Start()
	{
		this.sprites = base.GetComponentsInChildren<tk2dBaseSprite>();
		this.tk2dTexts = base.GetComponentsInChildren<tk2dTextMesh>();
		this.texts = base.GetComponentsInChildren<TextMesh>();
	}

	public void SetColor(Color color)
	{
		this.color = color;
		// If this is called before Start, the arrays are still null and nothing changes until
		// Start has run.
		this.Update();
	}

	private void Update()
	{
		// Only the first element is compared, so if it already matches, the rest are skipped. In
		// onlyAlpha mode with differing RGB it never matches, so the whole group is rewritten
		// every frame.
		if (this.sprites != null && this.sprites.Length > 0 && this.sprites[0].color != this.color)
		{
			foreach (tk2dBaseSprite tk2dBaseSprite in this.sprites)
			{
				if (this.onlyAlpha)
				{
					tk2dBaseSprite.color = new Color(tk2dBaseSprite.color.r, tk2dBaseSprite.color.g, tk2dBaseSprite.color.b, this.color.a);
				}
				else
				{
					tk2dBaseSprite.color = this.color;
				}
			}
		}
		if (this.tk2dTexts != null && this.tk2dTexts.Length > 0 && this.tk2dTexts[0].color != this.color)
		{
			foreach (tk2dTextMesh tk2dTextMesh in this.tk2dTexts)
			{
				if (this.onlyAlpha)
				{
					tk2dTextMesh.color = new Color(tk2dTextMesh.color.r, tk2dTextMesh.color.g, tk2dTextMesh.color.b, this.color.a);
				}
				else
				{
					tk2dTextMesh.color = this.color;
				}
			}
		}
		if (this.texts != null && this.texts.Length > 0 && this.texts[0].color != this.color)
		{
			foreach (TextMesh textMesh in this.texts)
			{
				if (this.onlyAlpha)
				{
					textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, this.color.a);
				}
				else
				{
					textMesh.color = this.color;
				}
			}
		}
	}
}

/*
 * Resizes the sliced sprite to wrap the target's TextMesh render bounds plus the margins, checking
 * every LateUpdate and in edit mode.
 */
using UnityEngine;
using tk2dRuntime.TileMap;

[ExecuteInEditMode]
[RequireComponent(typeof(tk2dSlicedSprite))]
public class FittingSlicedSprite : MonoBehaviour
{
	[SerializeField]
	private GameObject target;

	[SerializeField]
	private float horizontalMargin;

	[SerializeField]
	private float virticalMargin;

	private tk2dSlicedSprite m_sprite;
	private TextMesh textMesh;

	private Bounds prevBounds;

	private void Awake()
	{
		m_sprite = GetComponent<tk2dSlicedSprite>();
		textMesh = target.GetComponent<TextMesh>();
		Fit();
	}

	private void LateUpdate()
	{
		Fit();
	}

	private void Fit()
	{
		if (textMesh != null)
		{
			var textMeshBounds = textMesh.renderer.bounds;
			Vector2 spriteSize;

			// Rebuilds only when the bounds size changes; prevBounds starts at zero size, so the
			// first nonzero text triggers a fit.
			if (textMeshBounds.size.x != prevBounds.size.x
				|| textMeshBounds.size.y != prevBounds.size.y)
			{
				spriteSize = new Vector2(
					textMeshBounds.size.x + horizontalMargin,
					textMeshBounds.size.y + virticalMargin
					);
				m_sprite.dimensions = spriteSize;
				m_sprite.Build();

				prevBounds = textMeshBounds;
			}
		}
	}
}

// Stands in for 2D Toolkit's collection size (tk2dSpriteCollectionSize): how pixels map to world units when a collection is made from a texture.
public class tk2dSpriteCollectionSize
{
	public float orthoSize = 1.0f;
	public float targetHeight = 640.0f;

	public static tk2dSpriteCollectionSize Default()
	{
		return new tk2dSpriteCollectionSize();
	}

	/// <summary>
	/// Sized for an orthographic camera of that size showing that many pixels high.
	/// </summary>
	public static tk2dSpriteCollectionSize Explicit(float orthoSize, float targetHeight)
	{
		return new tk2dSpriteCollectionSize { orthoSize = orthoSize, targetHeight = targetHeight };
	}
}

using UnityEngine;

/// <summary>
/// Names the sprite atlas that the sprites under this object are drawn from, so that a panel's
/// atlases can be fetched before the panel is shown (MainStates.Base.PrewarmPanel).
/// </summary>
public class SpriteHelper : MonoBehaviour
{
	public string atlasName;
}

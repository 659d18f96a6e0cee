using UnityEngine;

/// <summary>
/// The banner on the city log: shows the sprite of the banner's name.
/// </summary>
public class CityLogAdBanner : MonoBehaviour
{
	public string banner { get; private set; }

	public void SetBanner(string name)
	{
		banner = name;
		var sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null)
		{
			sprite.SetSprite(name);
		}
	}
}

using UnityEngine;
using President.Grid;

/// <summary>
/// A visitor's icon: the renderer shows the visitor's texture.
/// </summary>
public class FaceIcon : MonoBehaviour
{
	[SerializeField]
	private Renderer m_renderer;

	public Visitor visitor { get; private set; }

	public void Setup(Visitor visitor)
	{
		this.visitor = visitor;
		var target = m_renderer ?? GetComponent<Renderer>();
		if (visitor != null && target != null)
		{
			target.material.mainTexture = visitor.GetClothTexture();
		}
	}
}

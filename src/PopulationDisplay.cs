/*
 * Shows a signed population change, such as "+5", "-3" or "0", and plays its animation. Each frame
 * it copies the animated m_alpha onto both the text and the sprite.
 */
using UnityEngine;

public class PopulationDisplay : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh m_mesh;
	[SerializeField]
	private tk2dSprite m_sprite;
	[SerializeField]
	protected float m_alpha = 0.0f;

	public void Setup(int value)
	{
		m_mesh.text = (value > 0) ? "+"+value.ToString () : value.ToString ();
		GetComponent<Animator>().Play ("PopulationDisplay");
	}
	private void Update()
	{
		Color textColor = m_mesh.color;
		textColor.a = m_alpha;
		m_mesh.color = textColor;

		Color _color = m_sprite.color;
		_color.a = m_alpha;
		m_sprite.color = _color;
	}
}

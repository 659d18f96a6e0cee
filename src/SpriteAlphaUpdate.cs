/*
 * After each frame's updates, also in edit mode, forces the sprite's alpha to m_alpha and keeps
 * its red, green and blue.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
[ExecuteInEditMode]
public class SpriteAlphaUpdate : MonoBehaviour {
    [SerializeField]
    private float m_alpha = 0f;

    private tk2dSprite m_sprite;
    private Color m_tempColor;

    public void Awake()
    {
        m_sprite = GetComponent<tk2dSprite>();
    }

    public void LateUpdate()
    {
        m_tempColor = m_sprite.color;
        m_tempColor.a = m_alpha;
        m_sprite.color = m_tempColor;
    }
}

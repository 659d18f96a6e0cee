/*
 * Sets every sprite in m_sprite once, on start. When m_isPickup is set, each sprite gets the
 * constant pickup icon. Otherwise each gets the icon of the store category group looked up by
 * m_group, and the sprites stay unchanged if that lookup yields null.
 */
using UnityEngine;

using President;
using President.Models;
using President.Models.Defs;

public class BuildingCategoryTab : MonoBehaviour
{
	[SerializeField]
	private bool m_isPickup = false;

	[SerializeField]
	private tk2dSprite[] m_sprite;

	[SerializeField]
	public int m_group;

    /// <summary>
    /// Looked up again on each access, so Start can fetch the def twice.
    /// </summary>
    public StoreCategoryGroupDef group { get { return Def<StoreCategoryGroupDef>.SafeGet(m_group); } }

    void Start()
    {
		if (m_sprite != null && m_sprite.Length > 0)
		{
			if (m_isPickup)
			{
				foreach (var sprite in m_sprite)
					President.tk2dSpriteExtensions.SetSprite(sprite, ConstantsDef.Instance.pickupCategoryIcon);
			}
			else if (group != null)
			{
				foreach (var sprite in m_sprite)
				{
					President.tk2dSpriteExtensions.SetSprite(sprite, group.icon);
				}
			}
		}
    }
}

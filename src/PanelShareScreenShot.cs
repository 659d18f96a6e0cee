/*
 * Shows a screenshot texture inside a frame sized from the screen, and can remove it again.
 */
using System;
using UnityEngine;
using President.Models;
using President.Models.Defs;

[President.Views.IgnoreWhenNotReady]
[President.Views.UnselectGrid]
public class PanelShareScreenShot : BasicPanel {

  private const float TEXTURE_REDUCE_RATE = 1.5f;
  [SerializeField] tk2dSpriteFromTexture m_texture;
  [SerializeField] tk2dSlicedSprite m_baseTexture;

  public void SetTexture(Texture texture) {
    // Sizes scale with screen height over 480. At 1280x960 the scale is 2, the sprite size is
    // built from 160 and 960, and the frame is about 447 by 340: the screen divided by 1.5 times
    // scale, plus 20.
    float scale = Screen.height / 480f;
    m_texture.Create(tk2dSpriteCollectionSize.Explicit(Screen.height / (3f * scale), Screen.height), texture, tk2dBaseSprite.Anchor.MiddleCenter);
    m_baseTexture.dimensions = new Vector2((Screen.width / (TEXTURE_REDUCE_RATE * scale)) + 20f, (Screen.height / (TEXTURE_REDUCE_RATE * scale)) + 20f);
  }

  public void RemoveTexture() {
    if (m_texture != null) {
      UnityEngine.Object.Destroy(m_texture);
      m_baseTexture.transform.parent.gameObject.SetActive(false);
    }
  }
}

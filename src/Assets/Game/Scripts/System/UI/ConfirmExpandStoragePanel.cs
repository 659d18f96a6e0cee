/*
 * Confirmation panel for expanding storage. It keeps all of the gold-confirm behaviour and only
 * swaps the title sprite according to the storage kind.
 */
using UnityEngine;
using President;
using President.Models;
using President.Views;

namespace Assets.Game.Scripts.System.UI
{
	public class ConfirmExpandStoragePanel : ConfirmGoldPanel
	{
		public tk2dSprite m_title;
		public enum ExpandStorageType
		{
			BUILDING = 0,
			ITEM = 1,
			ATTACKER = 2
		}
		public ExpandStorageType type
		{
			set
			{
				//タイプでスプライトを切り替え
				var spr_name = value == ExpandStorageType.BUILDING ? "CB_UI_Text_BuildingFrameExtension_A_001" : "CB_UI_Text_ItemFrameExtension_A_001";

				// Only BUILDING gets its own title sprite; ITEM and ATTACKER both resolve to the
				// item title.
				var sprite = SpriteRepresentation.Language(spr_name);
				global::President.tk2dSpriteExtensions.SetSprite(m_title, sprite, false, 0f, false);
			}
		}
	}
}

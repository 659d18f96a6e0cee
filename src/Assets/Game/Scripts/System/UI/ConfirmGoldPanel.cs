/*
 * Base confirmation dialog that shows a gold cost, the player's current gold, a message and an
 * optional image. Subclass buttons call Apply or Close, which report the choice through OnOk or
 * OnCancel only once the panel has finished hiding.
 */
using System;
using UnityEngine;
using System.Globalization;
using President;
using President.Models;
using President.Views;

namespace Assets.Game.Scripts.System.UI
{
	public class ConfirmGoldPanel : Panel
	{
		[SerializeField]
		private tk2dTextMesh m_cost;
		[SerializeField]
		private TextMesh m_message;
		[SerializeField]
		private tk2dTextMesh m_currentGold;
		[SerializeField]
		private tk2dSprite m_image;

		/// <summary>
		/// Both events start with an empty handler, so Close and Apply can invoke them even when
		/// nobody has subscribed.
		/// </summary>
		public event global::System.Action OnOk = () => {};
		public event global::System.Action OnCancel = () => {};

		public string message
		{
			set
			{
				TextMeshUtility.SetText(m_message, value, string.Empty);
			}
		}

		public int goldCost
		{
			set
			{
				var s = value.ToString(CultureInfo.InvariantCulture);
				TextMeshUtility.SetText(m_cost, s, string.Empty);
			}
		}

		public int currentGold
		{
			set
			{
				var s = string.Format("{0}", value);
				TextMeshUtility.SetText(m_currentGold, s, string.Empty);
			}
		}

		/// <summary>
		/// 画像をセット
		/// </summary>
		public void SetImage(SpriteRepresentation sprite) 
		{
			if (m_image != null) {
				global::President.tk2dSpriteExtensions.SetSprite(m_image, sprite, false, 0f, false);
			}
		}
		
		protected void Close()
		{
			// The handler is attached before Hide so the callback waits until the panel reports it
			// is hidden; listeners therefore run after the dialog is gone.
			PanelHided += () => {
				OnCancel();
			};

			Hide();
		}

		protected void Apply()
		{
			PanelHided += () => {
				OnOk();
			};

			Hide();
		}
	}
}

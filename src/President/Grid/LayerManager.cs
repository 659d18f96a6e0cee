/*
 * Keeps a stack of display modes, and the top entry decides each frame which named layers the grid
 * camera renders. Each layer is shown or hidden by comparing the camera's orthographic size with a
 * per-layer threshold. Awake seeds the stack with Normal, and the mode methods replace the top
 * entry through Switch. Apply runs in Awake and in every Update, but only once PanelManager
 * exists. It rewrites m_mask bit by bit, hands the mask to GridCamera, and sets a global shader
 * LOD from zoom and blur.
 */
using System.Collections.Generic;
using UnityEngine;
using President.App;
using President.Views;
using President.Models;
namespace President.Grid
{
	public class LayerManager : SingletonBehaviour<LayerManager>
	{
		[SerializeField]
		LayerMask m_mask;
		public LayerMask mask
		{
			get { return m_mask; }
		}

		#region Layer名
		public static int Grid
		{
			get { return LayerMask.NameToLayer("Grid"); }
		}

		public static int GridBG
		{
			get { return LayerMask.NameToLayer("GridBG"); }
		}

		public static int GameUI
		{
			get { return LayerMask.NameToLayer("GameUI"); }
		}
		#endregion





		/// キューを先頭を現在のモードとして保持
		Stack<Entry> m_stack = new Stack<Entry>();

		void Awake()
		{
			var normal = new Normal();
			normal.Initialize(this);
			m_stack.Push(normal);
			Apply();
		}

		void Update()
		{
			Apply();
		}

		#region モード
		/// <summary>
		/// 塗る時
		/// </summary>
		public void PlottingMode()
		{
			Switch<Plotting>();
		}

		/// <summary>
		/// 通常
		/// </summary>
		public void NormalMode()
		{
			Switch<Normal>();
		}

		/// <summary>
		/// 初期ロード時の演出用
		/// </summary>
		public void InitialEffectMode()
		{
			Switch<InitialEffect>();
		}

		/// <summary>
		/// レベル・クエストのお知らせ表示
		/// </summary>
		public void LevelAndQuestNotice()
		{
			Switch<GUI>();
		}

		/// <summary>
		/// メッセージ表示
		/// </summary>
		public void MessageMode()
		{
			Switch<Message>();
		}
		#endregion

		public void Push<T>()
			where T : Entry, new()
		{
			var t = new T();
			// InitializeはPush時。Apply前。
			t.Initialize(this);
			m_stack.Push(t);
		}

		public void Switch<T>()
			where T : Entry, new()
		{
			Pop();
			Push<T>();
		}

		/// <summary>
		/// Switch follows each Pop with a Push. A bare Pop on the single seeded entry empties the
		/// stack, and the Peek in the next Apply then throws InvalidOperationException.
		/// </summary>
		public void Pop()
		{
			m_stack.Pop();
		}

		void Apply()
		{
			if (!PanelManager.Instance)
			{
				return; // 起動時は登録されてない
			}

			m_stack.Peek().Apply();
			// The LOD drops to 500 only when zoomed out to size 200 or more with no blur needed.
			// For example, size 250 without blur gives 500, and size 150 gives 2000.
			Shader.globalMaximumLOD = !(camera.orthographicSize < 200f) && !PanelManager.Instance.NeedBlur
				? 500
				: 2000;
		}

		public void Threshold(string layer, float threshold)
		{
			// A threshold of 0 hides the layer at any positive size, and PositiveInfinity always
			// shows it. A threshold of 300 shows the layer only at size 300 or below.
			if (camera.orthographicSize > threshold)
			{
				Hide(layer);
			}
			else
			{
				Show(layer);
			}
		}


		void Hide(string layer)
		{
			int mask = m_mask.value;
			// NameToLayer returns -1 for an unknown name. Masking with 31 keeps the shift in range
			// 0 to 31, so an unknown name toggles bit 31.
			mask &= ~(1 << (LayerMask.NameToLayer(layer) & 31));
			UpdateLayerMask(mask);
		}

		void Show(string layer)
		{
			int mask = m_mask.value;
			mask |= (1 << (LayerMask.NameToLayer(layer) & 31));
			UpdateLayerMask(mask);
		}

		void UpdateLayerMask(int mask)
		{
			// GridCameraに伝えるとカメラの方でmaskが固定されてしまう
			// LayerManagerのMask値で信用してもらう
			m_mask = mask;
			SingletonBehaviour<GridCamera>.Instance.SetMask(m_mask);
		}

		///////////////////////////////////
		/// モードの実体達
		///////////////////////////////////


		/// もともとの機能
		/// あとはモードのベース
		public abstract class Entry
		{
			protected LayerManager manager;
			protected Entry()
			{
			}

			/// <summary>
			/// This must run before Apply, because Set calls through manager.
			/// </summary>
			public void Initialize(LayerManager manager)
			{
				this.manager = manager;
			}

			protected void Set(string name, float threshold)
			{
				manager.Threshold(name, threshold);
			}

			public virtual void Apply()
			{
				var hideAreaEffect = false;
				if (Main.Instance)
				{
					PlayerPrefsModel prefs = Main.Instance.playerPrefsModel;
					hideAreaEffect = prefs.HideAreaEffect;
				}

				// When Main is absent the preference is not read, and AreaEffect stays visible.
				Set("AreaEffect", hideAreaEffect ? 0f : float.PositiveInfinity);
			}

		}




		/// <summary>
		/// 塗る時
		/// </summary>
		public class Plotting : Entry
		{
			public override void Apply()
			{
				Set("Avatar", 0f);
				Set("AvatarAnimated", 0f);
				Set("Balloon", 0f);
				Set("GameUI", 0f);

				// Plotting is the only mode that shows the Temporary layer.
				Set("Temporary", float.PositiveInfinity);// 塗る時
				base.Apply();
			}
		}


		/// <summary>
		/// 通常
		/// </summary>
		public class Normal : Entry
		{
			public override void Apply()
			{
				Set("Avatar", float.PositiveInfinity);
				// Animated avatars appear only when zoomed in to size 300 or below, while static
				// avatars always show.
				Set("AvatarAnimated", 300f);
				Set("Balloon", float.PositiveInfinity);
				Set("GameUI", float.PositiveInfinity);

				Set("Temporary", 0f);// 塗る時
				base.Apply();
			}
		}

		/// <summary>
		/// 初期ロード時の演出用
		/// </summary>
		public class InitialEffect : Entry
		{
			public override void Apply()
			{
				Set("Avatar", 0f);
				Set("AvatarAnimated", 0f);
				Set("Balloon", 0f);
				Set("GameUI", 0f);

				Set("Temporary", 0f);// 塗る時
				base.Apply();
			}
		}

		/// <summary>
		/// レベル・クエストのお知らせ表示
		/// </summary>
		public class GUI : Entry
		{
			public override void Apply()
			{
				Set("Avatar", 0f);
				Set("AvatarAnimated", 0f);
				Set("Balloon", 0f);
				Set("GameUI", 0f);

				Set("Temporary", 0f);
				base.Apply();
			}
		}

		/// <summary>
		/// メッセージ表示
		/// </summary>
		public class Message : Entry
		{
			public override void Apply()
			{
				Set("Avatar", 0f);
				Set("AvatarAnimated", 0f);
				Set("Balloon", 0f);
				// Message hides avatars and balloons but keeps GameUI visible at every zoom.
				Set("GameUI", float.PositiveInfinity);

				Set("Temporary", 0f);
				base.Apply();
			}
		}

	}
}

/*
 * Spawns a prefab object whose shared mesh gets its bounds from a rectangle. Unity's
 * OnBecameVisible and OnBecameInvisible callbacks then drive the enable and disable handlers
 * supplied by the caller. Acquire creates the object and runs onInitialize, then Setup stores the
 * handlers and the context, and finally the layer is set. Meshes are cached per rectangle, and one
 * material is shared by every instance. Discard and Freeze stop the visibility handling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using President.App;
using Core;

namespace President.Views {
	/// <summary>
	/// DynamicScrollView用の背景用オブジェクト
	/// </summary>
	public class DynamicScrollContent : MonoBehaviour, IScrollHandler {
	#region Variables
		/// <summary>
		/// Set by Discard or Freeze. While it is true, the visibility callbacks do nothing, until
		/// Setup clears it again.
		/// </summary>
		private bool m_discard = false;
		/// <summary>
		/// Records that onEnable has fired without a matching disable, so each handler runs once
		/// per change in visibility.
		/// </summary>
		private bool m_enabled = false;
		private Action<GameObject> m_onInitialize;
		private Action<GameObject> m_onEnable;
		private Action<GameObject> m_onDisable;
		private Action<GameObject> m_onUpdate;
		private object m_context;
		private static Material s_sharedMaterial;
		/// <summary>
		/// Meshes are keyed by the rectangle's corners, so equal rectangles share one Mesh. Entries
		/// are only ever added to this cache.
		/// </summary>
		private static Dictionary<string,Mesh> s_meshes = new Dictionary<string, Mesh>();
		private static Dictionary<string,Queue<DynamicScrollContent>> s_queues = new Dictionary<string, Queue<DynamicScrollContent>>();
	#endregion
	#region Properties
		public object context {
			get {
				return m_context;
			}
			set {
				m_context = value;
				// onUpdate runs on every assignment, including the one made in Setup, so it also
				// fires once when the object is acquired.
				m_onUpdate.SafeInvoke(gameObject);
			}
		}
		private static Material sharedMaterial {
			get {
				if (s_sharedMaterial == null) {
					// Created lazily on first use and then shared by every content object.
					s_sharedMaterial = new UnityEngine.Material(Shader.Find("President/RendererHook"));
				}
				return s_sharedMaterial;
			}
		}
	#endregion
		/// <summary>
		/// 背景用のMeshを取得もしくは生成する
		/// </summary>
		private static Mesh GetSharedMesh(Rect bb) {
			Mesh mesh = null;
			// Example: a rect at (0,0) sized 100x50 gives the key "0/0/100/50".
			string key = string.Format("{0}/{1}/{2}/{3}",bb.xMin,bb.yMin,bb.xMax,bb.yMax);
			if (!s_meshes.TryGetValue(key,out mesh)) {
				mesh = new Mesh();
				// The bounds are centered on the rectangle and take its size, with a z extent of
				// zero.
				mesh.bounds = new Bounds(bb.center,bb.size);
				s_meshes[key] = mesh;
			}
			return mesh;
		}
		/// <summary>
		/// DynamicScrollContentの表示リクエスト
		/// </summary>
		/// <param name="layer">レイヤー</param>
		/// <param name="tag">生成したオブジェクトのGameObject.name</param>
		/// <param name="bb">範囲指定用の内接矩形</param>
		/// <param name="onInitialize">メッシュの初期化等</param>
		/// <param name="onEnable">表示されたときに実行されるイベント</param>
		/// <param name="onDisable">非表示になったときに実行されるイベント</param>
		/// <param name="onUpdate">contextが更新されたときに実行されるイベント</param>
		public static DynamicScrollContent Acquire(LayerMask layer, string tag, Rect bb, object context, Action<GameObject> onInitialize, Action<GameObject> onEnable, Action<GameObject> onDisable, Action<GameObject> onUpdate=null) {
			// onInitialize runs inside Create, before Setup, so the handlers and the context are
			// not yet set while it runs.
			var content = Create(tag, bb, onInitialize);
			content.Setup(onEnable, onDisable, onUpdate, context);
			content.gameObject.SetLayer(layer);
			return content;
		}
		public static DynamicScrollContent Create(string tag, Rect bb, Action<GameObject> onInitialize) {
			// The prefab is loaded and instantiated on every call and must carry a MeshFilter, a
			// MeshRenderer and a DynamicScrollContent. onInitialize is invoked directly, so it
			// must not be null.
			var go = UnityEngine.Object.Instantiate(Resources.Load("Common/DynamicScrollContent")) as GameObject;
			go.name = tag;
			go.GetComponent<MeshFilter>().sharedMesh = GetSharedMesh(bb);
			go.GetComponent<MeshRenderer>().sharedMaterial = sharedMaterial;
			onInitialize.Invoke(go);
			return go.GetComponent<DynamicScrollContent>();
		}

		/// <summary>
		/// Clears both flags so the object starts hidden and responsive again. The context
		/// assignment comes last, so onUpdate sees the new handlers.
		/// </summary>
		public void Setup(Action<GameObject> onEnable, Action<GameObject> onDisable, Action<GameObject> onUpdate, object context) {
			m_discard = false;
			m_enabled = false;
			m_onEnable = onEnable;
			m_onDisable = onDisable;
			m_onUpdate = onUpdate;
			this.context = context;
		}
		void OnBecameVisible() {
			if (m_discard) return;
			// onEnable fires only on a change from hidden to visible, not on repeated visible
			// callbacks.
			if (!m_enabled) m_onEnable(gameObject);
			m_enabled = true;
		}
		void OnBecameInvisible() {
			if (m_discard) return;
			// The disable handler is deferred by one frame through InvokeAfterFrame, while
			// m_enabled is cleared at once.
			if (m_enabled) App.Main.Instance.InvokeAfterFrame(() => m_onDisable(gameObject));
			m_enabled = false;
		}
		/// <summary>
		/// DynamicScrollContentを破棄する
		/// </summary>
		public void Discard() {
			m_discard = true;
			// Unlike the visibility path, onDisable runs synchronously here, before the object is
			// destroyed.
			if (m_enabled) m_onDisable(gameObject);
			UnityEngine.Object.Destroy(gameObject);
		}
		/// <summary>
		/// DynamicScrollContentのOnBecameInvisible/Visibleのイベントを停止する
		/// </summary>
		public void Freeze() {
			// Only sets the flag: the handlers stay stored and m_enabled is unchanged, so a later
			// Discard still calls onDisable if the object was enabled.
			m_discard = true;
		}
	}
}
namespace Core {
	static class DynamicScrollExtensions {
		public static object GetDynamicScrollContext(this GameObject obj) {
			// Reads the context held by the object's DynamicScrollContent, as passed to Acquire or
			// set later.
			return obj.GetComponent<President.Views.DynamicScrollContent>().context;
		}
	}
}

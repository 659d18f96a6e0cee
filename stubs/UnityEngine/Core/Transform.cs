// Stand-in for the Unity engine (UnityEngine.Transform): the tree of objects (parent, children, Find by path).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}
		public Transform root
		{
			get
			{
				var t = this;
				while (t.m_parent != null) t = t.m_parent;
				return t;
			}
		}
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public void SetParent(Transform parent) { SetParent(parent, true); }

		// Moves in the tree only; world-space keeping is in Transform.Space.cs.
		internal void SetParentRaw(Transform p)
		{
			if (p == m_parent) return;
			bool was = gameObject.activeInHierarchy;
			m_parent?.m_children.Remove(this);
			m_parent = p;
			p?.m_children.Add(this);
			if (p != null) gameObject.m_dontDestroyOnLoad = false;
			bool now = gameObject.activeInHierarchy;
			if (was != now) PlayerLoop.ActiveChanged(gameObject, now);
		}

		public bool IsChildOf(Transform parent)
		{
			for (var t = this; t != null; t = t.m_parent)
				if (t == parent) return true;
			return false;
		}

		// A child by name, or by path "a/b/c"; inactive children are found too.
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				if (part == "") continue;
				if (part == "..") { t = t.m_parent; if (t == null) return null; continue; }
				Transform next = null;
				foreach (var c in t.m_children)
					if (!c.m_destroyed && c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}
}

// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, tag, layer, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		// Every live GameObject, in creation order (the scene).
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		[ThreadStatic] internal static bool s_creatingAsset;

		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		// A prefab or bundle asset: outside the scene, never woken.
		internal bool m_isAsset, m_destroying;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_isAsset = s_creatingAsset;
			if (!m_isAsset) s_all.Add(this);
			var t = new Transform();
			t.Attach(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here. Unity throws for a tag that is not defined in the
		/// project's tag list, and CompareTag logs an error for one.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept. Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (!t.gameObject.m_activeSelf) return false;
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) PlayerLoop.ActiveChanged(this, now);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		// --- components ---
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (rt != null && !rt.IsAbstract && GetComponent(rt) == null) AddComponent(rt);
			PlayerLoop.Created(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal IEnumerable<Component> Live { get { return m_components.Where(c => !c.m_destroyed); } }

		/// <summary>
		/// A type that is neither a Component nor an interface just finds nothing here. Unity
		/// throws an ArgumentException for such a type in GetComponent.
		/// </summary>
		public Component GetComponent(Type type) { return Live.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return Live.FirstOrDefault(c => c.GetType().Name == type); }
		public Component[] GetComponents(Type type) { return Live.Where(type.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() { return Live.OfType<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Live.OfType<T>()); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentsInChildren(typeof(T), includeInactive).FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(transform, type, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

		static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents(type));
			foreach (var child in t.m_children.ToArray()) Collect(child, type, includeInactive, list);
		}

		public Component GetComponentInParent(Type type)
		{
			for (var t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		// --- find ---
		// A name, or a path "a/b/c" from a root object; active objects only.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (var go in s_all.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (slash < 0)
				{
					if (go.name == path && (!name.StartsWith("/") || go.transform.parent == null)) return go;
				}
				else if (go.transform.parent == null && go.name == first)
				{
					var t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			// An unknown tag gives null here. Unity's FindWithTag throws when the tag is not
			// defined.
			return s_all.FirstOrDefault(go => !go.m_destroyed && go.activeInHierarchy && go.tag == tag);
		}

		// --- messages ---
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in Live.OfType<MonoBehaviour>().ToArray())
				received |= Messages.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		internal override void DestroyNow()
		{
			foreach (var go in Destroying()) go.Remove();
		}

		// As the engine does, every script of the tree hears OnDisable and OnDestroy before any component
		// goes, so an OnDestroy still finds the other components of its object and its children; the tree to remove.
		internal List<GameObject> Destroying()
		{
			var tree = new List<GameObject>();
			if (m_destroyed || m_destroying) return tree;
			Collect(tree);
			foreach (var go in tree) go.m_destroying = true;
			foreach (var go in tree)
				foreach (var c in go.m_components.ToArray().Reverse()) if (!(c is Transform) && !c.m_destroyed) PlayerLoop.Destroying(c, false);
			return tree;
		}

		void Collect(List<GameObject> tree)
		{
			foreach (var child in transform.m_children.ToArray()) child.gameObject.Collect(tree);
			tree.Add(this);
		}

		internal void Remove()
		{
			foreach (var c in m_components.ToArray()) if (!(c is Transform) && !c.m_destroyed) { PlayerLoop.Removing(c); c.m_destroyed = true; }
			transform.SetParentRaw(null);
			transform.m_destroyed = true;
			m_destroyed = true;
			s_all.Remove(this);
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	// Calls a method by name as Unity's messages do: public or not, on the type or its bases.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo[] Find(Type type, string name)
		{
			lock (s_cache)
			{
				if (s_cache.TryGetValue((type, name), out var found)) return found;
				var list = new List<MethodInfo>();
				var seen = new HashSet<int>();
				for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (var m in t.GetMethods(Flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && seen.Add(m.GetParameters().Length))
							list.Add(m.IsVirtual ? m.GetBaseDefinition() : m);
				return s_cache[(type, name)] = list.ToArray();
			}
		}

		// Calls the method with the value, or with nothing when it takes nothing. False when there is none.
		internal static bool Call(object target, string name, object value)
		{
			var methods = Find(target.GetType(), name);
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return false;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}
	}
}

// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are not written; the player registers, per scene name, the code that creates its root objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int m_handle;
		internal string m_name;

		public string name { get { return m_name; } }
		public bool IsValid() { return m_handle != 0; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		static readonly List<(string name, bool additive, AsyncOperation op)> s_pending = new List<(string, bool, AsyncOperation)>();
		static Scene s_active;
		static int s_nextHandle;

		// The player stand-in names each scene and the code that creates its root objects.
		public static void Register(string sceneName, Action createRootObjects)
		{
			s_builders[sceneName] = createRootObjects;
		}

		public static Scene GetActiveScene() { return s_active; }

		// The load happens at the end of the frame, as in Unity; the operation is done then.
		internal static AsyncOperation Load(string name, bool additive)
		{
			var op = new AsyncOperation();
			s_pending.Add((name, additive, op));
			return op;
		}

		internal static void RunPending()
		{
			while (s_pending.Count > 0)
			{
				var (name, additive, op) = s_pending[0];
				s_pending.RemoveAt(0);
				string key = s_builders.ContainsKey(name) ? name : s_builders.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
				if (key == null)
				{
					Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
					op.Complete();
					continue;
				}
				if (!additive)
				{
					// As the engine unloads a scene, every script of it hears OnDisable before any hears OnDestroy, and
					// OnDestroy before any object goes (a building's OnDestroy still finds the main scene's SlabPacker).
					var roots = GameObject.s_all.Where(go => !go.m_destroyed && go.transform.parent == null && !go.m_dontDestroyOnLoad).ToArray();
					foreach (var go in roots) PlayerLoop.ActiveChanged(go, false);
					foreach (var go in roots.SelectMany(go => go.Destroying()).ToList()) go.Remove();
				}
				var scene = new Scene { m_handle = ++s_nextHandle, m_name = key };
				if (!additive || !s_active.IsValid()) s_active = scene;
				try { s_builders[key](); }
				catch (Exception e) { Debug.LogException(e); }
				op.Complete();
			}
		}

		internal static void ResetState()
		{
			s_pending.Clear();
			s_active = default(Scene);
		}
	}
}

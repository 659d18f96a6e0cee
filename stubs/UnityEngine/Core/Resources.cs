// Stand-in for the Unity engine (UnityEngine.Resources): assets read from the Resources folder under Application.dataPath, in the form Assets.cs describes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public static class Resources
	{
		// Loaded once per path, as Unity keeps them.
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			var found = Find(path, systemTypeInstance);
			if (found != null) return found;
			// Missing art is a blank placeholder; a missing prefab, script asset or text is not there.
			if (systemTypeInstance.Assembly == typeof(Object).Assembly && !systemTypeInstance.IsAbstract
				&& systemTypeInstance != typeof(Object) && systemTypeInstance != typeof(GameObject) && systemTypeInstance != typeof(TextAsset)
				&& !typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				var blank = Assets.Blank(systemTypeInstance);
				blank.name = Path.GetFileName(path);
				return blank;
			}
			Debug.LogWarning("Resources: nothing at " + path);
			return null;
		}

		static Object Find(string path, Type type)
		{
			string file = Path.Combine(Folder, path);
			Object obj;
			lock (s_loaded)
				if (s_loaded.TryGetValue(path, out obj) && !obj.m_destroyed) return As(obj, type);
			if (type != typeof(TextAsset) && File.Exists(file + ".prefab.json"))
				obj = Assets.Prefab(Path.GetFileName(path), Json(file + ".prefab.json"));
			else if (type != typeof(TextAsset) && File.Exists(file + ".asset.json"))
				obj = Assets.Scriptable(Path.GetFileName(path), Json(file + ".asset.json"));
			else
			{
				string text = Assets.TextExtensions.Select(e => file + e).FirstOrDefault(File.Exists);
				obj = text == null ? null : new TextAsset(File.ReadAllBytes(text)) { name = Path.GetFileName(path) };
			}
			if (obj == null) return null;
			lock (s_loaded) s_loaded[path] = obj;
			return As(obj, type);
		}

		// The asset as the type asked for (a prefab's component when a component type is asked for).
		internal static Object As(Object obj, Type type)
		{
			if (obj is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return type.IsInstanceOfType(obj) ? obj : null;
		}

		static JsonElement Json(string file)
		{
			using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				return doc.RootElement.Clone();
		}

		// The load is done on the next frame.
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var request = new ResourceRequest { m_asset = Load(path, type) };
			PlayerLoop.Post(request.Complete);
			return request;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			lock (s_loaded)
				foreach (var key in s_loaded.Where(p => p.Value == (object)assetToUnload).Select(p => p.Key).ToList()) s_loaded.Remove(key);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}

// Stand-in for the Unity engine (UnityEngine.AssetBundle): a bundle's bytes are a UTF-8 JSON document
// {"mainAsset": "<name>", "assets": {"<name>": <entry>, ...}}, each entry in the form Assets.cs describes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_bundle;
		public AssetBundle assetBundle { get { return m_bundle; } }
	}

	public sealed class AssetBundle : Object
	{
		readonly JsonElement m_entries;
		readonly string m_main;
		readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();
		bool m_unloaded;

		AssetBundle(JsonElement root)
		{
			m_entries = root.GetProperty("assets");
			m_main = root.TryGetProperty("mainAsset", out var main) ? main.GetString() : m_entries.EnumerateObject().Select(p => p.Name).FirstOrDefault();
		}

		// Null when the bytes are no bundle, as Unity gives.
		static AssetBundle Read(byte[] binary)
		{
			try
			{
				using (var doc = JsonDocument.Parse(binary))
					return new AssetBundle(doc.RootElement.Clone()) { name = "AssetBundle" };
			}
			catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is ArgumentException)
			{
				Debug.LogError("Failed to read data for the AssetBundle: " + e.Message);
				return null;
			}
		}

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return Read(binary); }
		// The bundle is ready on the next frame.
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			var request = new AssetBundleCreateRequest { m_bundle = Read(binary) };
			PlayerLoop.Post(request.Complete);
			return request;
		}

		public Object mainAsset { get { return m_main == null ? null : Load(m_main); } }

		public bool Contains(string name) { return !m_unloaded && Entry(name).HasValue; }

		JsonElement? Entry(string name)
		{
			foreach (var p in m_entries.EnumerateObject())
				if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(p.Name), name, StringComparison.OrdinalIgnoreCase))
					return p.Value;
			return null;
		}

		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			if (m_unloaded) { Debug.LogError("The AssetBundle has been unloaded"); return null; }
			if (!m_loaded.TryGetValue(name, out var obj))
			{
				var entry = Entry(name);
				if (!entry.HasValue) return null;
				var outer = Assets.s_bundle;
				Assets.s_bundle = this;
				try { m_loaded[name] = obj = Assets.FromEntry(name, entry.Value); }
				finally { Assets.s_bundle = outer; }
			}
			return Resources.As(obj, type);
		}

		// With true, the assets loaded from it go too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (var obj in m_loaded.Values) DestroyImmediate(obj);
			m_loaded.Clear();
			// Unload only marks the bundle as unloaded; the bundle itself is not destroyed, so it
			// still compares unequal to null. Unity's Unload also destroys the AssetBundle object.
			m_unloaded = true;
		}
	}
}

// Stand-in for the Unity engine: assets read from their plainest form (prefabs, scriptable objects and text as JSON or raw files), shared by Resources and AssetBundle.
//
// A prefab ("<path>.prefab.json" under Resources, or {"prefab": {...}} in a bundle):
//   {"name": "Fade", "active": true, "tag": "Untagged", "layer": 0,
//    "position": [0,0,0], "rotation": [0,0,0] (local Euler angles), "scale": [1,1,1],
//    "components": [{"type": "Fade", "enabled": true, "fields": {"m_speed": 2, "m_label": "Panel/Label", "m_tex": {"resource": "UI/tex"}}}],
//    "children": [ {... the same ...} ]}
// A field naming a GameObject or Component takes the path of an object in the prefab ("" is the root); any other
// engine object takes {"resource": "<Resources path>"}. Numbers, strings, enums (by name), arrays, lists, vectors
// ([x,y,z] or {"x":..}), colors and plain classes ({"field": value}) are given as JSON; byte[] as base64.
// In a bundle, {"asset": "<name>"} takes another asset of the same bundle (its prefab, or an engine object given as
// {"asset": {"type": "Mesh", "fields": {"vertices": [...], "triangles": [...], "bounds": {...}}}}).
// A scriptable object ("<path>.asset.json", or {"asset": {...}} in a bundle): {"type": "TalkEventConfig", "fields": {...}};
// an engine type there ({"type": "UnityEngine.Texture2D"}) is a blank one, as missing art is.
// A text asset: a raw file "<path>.txt" (.json, .bytes, .xml, .csv...), or {"text": "..."} / {"base64": "..."} in a bundle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	internal static class Assets
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		internal static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };

		internal static Type FindType(string name)
		{
			lock (s_types)
			{
				if (s_types.TryGetValue(name, out var t)) return t;
				var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } });
				t = all.FirstOrDefault(x => x.FullName == name)
					?? all.Where(x => x.Name == name && typeof(Object).IsAssignableFrom(x)).OrderBy(x => x.Namespace == null ? 0 : 1).FirstOrDefault()
					?? all.FirstOrDefault(x => x.Name == name);
				if (t == null) throw new InvalidDataException("no type named " + name);
				return s_types[name] = t;
			}
		}

		// A blank engine object of the type (a texture is 2x2).
		internal static Object Blank(Type type)
		{
			var ctor = type.GetConstructor(Members, null, Type.EmptyTypes, null)
				?? type.GetConstructors(Members).Where(c => c.GetParameters().All(p => p.ParameterType == typeof(int))).OrderBy(c => c.GetParameters().Length).FirstOrDefault();
			// A material is made from no shader.
			if (ctor == null && type == typeof(Material)) return new Material((Shader)null);
			if (ctor == null) return (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			return (Object)ctor.Invoke(ctor.GetParameters().Select(p => (object)2).ToArray());
		}

		// An asset from a bundle entry: {"prefab": ...}, {"asset": ...}, {"text": ...} or {"base64": ...}.
		internal static Object FromEntry(string name, JsonElement entry)
		{
			if (entry.TryGetProperty("prefab", out var p)) return Prefab(name, p);
			if (entry.TryGetProperty("asset", out var a)) return Scriptable(name, a);
			if (entry.TryGetProperty("text", out var t)) return new TextAsset(t.GetString()) { name = name };
			if (entry.TryGetProperty("base64", out var b)) return new TextAsset(Convert.FromBase64String(b.GetString())) { name = name };
			throw new InvalidDataException("asset " + name + ": no prefab, asset, text or base64");
		}

		internal static Object Scriptable(string name, JsonElement desc)
		{
			var type = FindType(desc.GetProperty("type").GetString());
			// An engine asset (a texture) is a blank placeholder, as missing art is.
			var obj = type.Assembly == typeof(Object).Assembly ? Blank(type) : (Object)Activator.CreateInstance(type, true);
			obj.name = name;
			if (desc.TryGetProperty("fields", out var fields)) SetMembers(obj, fields, null);
			FillSerializable(obj, 0);
			if (obj is ScriptableObject)
			{
				Messages.Call(obj, "Awake", null);
				Messages.Call(obj, "OnEnable", null);
			}
			return obj;
		}

		// A prefab: an object tree outside the scene, never woken; Instantiate gives the live copies.
		internal static GameObject Prefab(string name, JsonElement desc)
		{
			bool was = GameObject.s_creatingAsset;
			GameObject.s_creatingAsset = true;
			try
			{
				var made = new List<(Component, JsonElement)>();
				var root = Build(desc, name, null, made);
				foreach (var (c, fields) in made) SetMembers(c, fields, root);
				foreach (var go in Tree(root).ToList())
					foreach (var c in go.m_components.ToArray()) FillSerializable(c, 0);
				foreach (var go in Tree(root).ToList())
					foreach (var c in go.m_components.ToArray()) FillPlaceholders(c, 0);
				return root;
			}
			finally { GameObject.s_creatingAsset = was; }
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.m_children)
				foreach (var x in Tree(child.gameObject)) yield return x;
		}

		static GameObject Build(JsonElement desc, string defaultName, Transform parent, List<(Component, JsonElement)> made)
		{
			var go = new GameObject(desc.TryGetProperty("name", out var n) ? n.GetString() : defaultName);
			if (desc.TryGetProperty("active", out var active)) go.m_activeSelf = active.GetBoolean();
			if (desc.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
			if (desc.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
			if (parent != null) go.transform.SetParentRaw(parent);
			if (desc.TryGetProperty("position", out var pos)) go.transform.localPosition = (Vector3)Value(pos, typeof(Vector3), null);
			if (desc.TryGetProperty("rotation", out var rot)) go.transform.localEulerAngles = (Vector3)Value(rot, typeof(Vector3), null);
			if (desc.TryGetProperty("scale", out var scale)) go.transform.localScale = (Vector3)Value(scale, typeof(Vector3), null);
			if (desc.TryGetProperty("components", out var comps))
			{
				var claimed = new HashSet<Component> { go.transform };
				foreach (var cd in comps.EnumerateArray())
				{
					var type = FindType(cd.GetProperty("type").GetString());
					// One added already for a RequireComponent is taken as this one.
					var c = type == typeof(Transform) ? go.transform : go.m_components.FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x)) ?? go.AddComponent(type);
					claimed.Add(c);
					if (cd.TryGetProperty("enabled", out var en) && c is Behaviour b) b.m_enabled = en.GetBoolean();
					if (cd.TryGetProperty("fields", out var fields)) made.Add((c, fields));
				}
			}
			if (desc.TryGetProperty("children", out var children))
				foreach (var cd in children.EnumerateArray()) Build(cd, "GameObject", go.transform, made);
			return go;
		}

		// As Unity's serializer does: a serialized field of a [Serializable] class type is never null (the class made with its
		// parameterless constructor when the data gives none).
		static void FillSerializable(object obj, int depth)
		{
			if (depth > 7) return;
			for (var t = obj.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				string asm = t.Assembly.GetName().Name;
				if (asm == "UnityEngine" || asm == "Plugins") continue;
				foreach (var f in t.GetFields(Members | BindingFlags.DeclaredOnly))
				{
					if (!Cloner.IsSerialized(f)) continue;
					var ft = f.FieldType;
					if (!ft.IsClass || ft.IsAbstract || ft.IsGenericType || typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft)
						|| !ft.IsDefined(typeof(SerializableAttribute), false) || (ft.Namespace ?? "").StartsWith("System") || ft.GetConstructor(Type.EmptyTypes) == null) continue;
					var value = f.GetValue(obj);
					if (value == null) f.SetValue(obj, value = Activator.CreateInstance(ft));
					FillSerializable(value, depth + 1);
				}
			}
		}

		// Every unassigned [SerializeField] reference of a script to a GameObject or a Component gets a blank object, as missing art would.
		static void FillPlaceholders(Component c, int depth)
		{
			if (depth > 1 || c is Transform) return;
			for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				string asm = t.Assembly.GetName().Name;
				if (asm == "UnityEngine" || asm == "Plugins") continue;
				foreach (var f in t.GetFields(Members | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || !f.IsDefined(typeof(SerializeField), false) || f.GetValue(c) != null) continue;
					var ft = f.FieldType;
					if (ft != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)) continue;
					var holder = new GameObject(f.Name);
					holder.transform.SetParentRaw(c.transform);
					if (ft == typeof(GameObject)) f.SetValue(c, holder);
					else if (ft == typeof(Transform)) f.SetValue(c, holder.transform);
					else
					{
						var pc = holder.AddComponent(ft);
						f.SetValue(c, pc);
						FillPlaceholders(pc, depth + 1);
					}
				}
			}
		}

		// Sets fields (any visibility, on the type or its bases) or settable properties by name.
		internal static void SetMembers(object target, JsonElement fields, GameObject root)
		{
			foreach (var prop in fields.EnumerateObject())
			{
				FieldInfo f = null;
				PropertyInfo p = null;
				for (var t = target.GetType(); t != null && f == null && p == null; t = t.BaseType)
				{
					f = t.GetField(prop.Name, Members | BindingFlags.DeclaredOnly);
					if (f == null) p = t.GetProperty(prop.Name, Members | BindingFlags.DeclaredOnly);
				}
				if (f != null) f.SetValue(target, Value(prop.Value, f.FieldType, root));
				else if (p != null && p.CanWrite) p.SetValue(target, Value(prop.Value, p.PropertyType, root));
				else throw new InvalidDataException(target.GetType().Name + " has no field " + prop.Name);
			}
		}

		internal static object Value(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			var nullable = Nullable.GetUnderlyingType(t);
			if (nullable != null) t = nullable;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(v.GetDouble(), t);
			if (t == typeof(byte[]) && v.ValueKind == JsonValueKind.String) return Convert.FromBase64String(v.GetString());
			if (typeof(Object).IsAssignableFrom(t)) return Reference(v, t, root);
			if (t.IsArray)
			{
				var et = t.GetElementType();
				var items = v.EnumerateArray().Select(x => Value(x, et, root)).ToArray();
				var array = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in v.EnumerateArray()) list.Add(Value(x, t.GetGenericArguments()[0], root));
				return list;
			}
			// A class with no parameterless constructor is made without one, as Unity's serializer makes it.
			object obj = t.IsValueType || t.GetConstructor(Members, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			if (v.ValueKind == JsonValueKind.Array)
			{
				// A struct given as its fields in order: [x, y, z], [r, g, b, a].
				var fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
				int i = 0;
				foreach (var x in v.EnumerateArray()) fs[i].SetValue(obj, Value(x, fs[i++].FieldType, root));
				return obj;
			}
			SetMembers(obj, v, root);
			return obj;
		}

		// The bundle whose asset is being read, for its {"asset": name} references.
		[ThreadStatic] internal static AssetBundle s_bundle;

		static Object Reference(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("asset", out var own))
				return s_bundle?.Load(own.GetString(), t) ?? throw new InvalidDataException("no asset " + own.GetString() + " in the bundle");
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("resource", out var res))
				return Resources.Load(res.GetString(), t);
			string path = v.GetString();
			if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && t != typeof(Object))
				return Resources.Load(path, t);
			if (root == null) throw new InvalidDataException("a reference to " + path + " outside a prefab");
			var target = path == "" || path == "." ? root.transform : root.transform.Find(path);
			if (target == null) throw new InvalidDataException("no object " + path + " in prefab " + root.name);
			if (t == typeof(GameObject) || t == typeof(Object)) return target.gameObject;
			return target.gameObject.GetComponent(t) ?? throw new InvalidDataException("no " + t.Name + " on " + path + " in prefab " + root.name);
		}
	}
}

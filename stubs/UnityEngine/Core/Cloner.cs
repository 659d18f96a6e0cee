// Stand-in for the Unity engine: Instantiate's copy of an object, its hierarchy and its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Action<Transform> place = null)
		{
			if (ReferenceEquals(original, null) || original.m_destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// An asset (material, mesh, scriptable object...): a copy of its fields.
				var asset = original.CopyAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool creatingAsset = GameObject.s_creatingAsset;
			GameObject.s_creatingAsset = false;
			GameObject copy;
			try { copy = CopyTree(srcGo, map); }
			finally { GameObject.s_creatingAsset = creatingAsset; }
			copy.name = srcGo.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from) CopyFields(from, pair.Value, map, 0);

			Transform.PlaceClone(copy.transform, srcGo.transform, parent, worldSpace);
			place?.Invoke(copy.transform);

			var all = new List<Component>();
			Collect(copy.transform, all);
			foreach (var c in all) PlayerLoop.Created(c);
			return original is GameObject ? copy : (Object)map[original];
		}

		static void Collect(Transform t, List<Component> list)
		{
			list.AddRange(t.gameObject.m_components);
			foreach (var child in t.m_children) Collect(child, list);
		}

		// The objects and components, unwoken; fields come after, once every reference has its copy.
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			foreach (var c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var nc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				c.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(nc, null);
				nc.Attach(go);
				if (nc is Behaviour b) b.m_enabled = ((Behaviour)c).m_enabled;
				map[c] = nc;
			}
			foreach (var child in src.transform.m_children)
			{
				if (child.m_destroyed) continue;
				var cc = CopyTree(child.gameObject, map);
				cc.transform.m_parent = go.transform;
				go.transform.m_children.Add(cc.transform);
			}
			return go;
		}

		// Unity copies what it serializes: public fields and [SerializeField] ones. The engine's and plug-ins' own stand-ins keep
		// their state in plain fields, so all of theirs are copied.
		static bool AllFields(Type t) { string a = t.Assembly.GetName().Name; return a == "UnityEngine" || a == "Plugins"; }

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral) return false;
			if (AllFields(f.DeclaringType)) return true;
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
				foreach (var f in t.GetFields(Fields))
				{
					if (!IsSerialized(f)) continue;
					if (CopyValue(f.GetValue(from), f.FieldType, map, depth, AllFields(t), out var v)) f.SetValue(to, v);
				}
			}
		}

		static bool CopyValue(object value, Type type, Dictionary<object, object> map, int depth, bool shallowRest, out object result)
		{
			result = value;
			if (value == null || value is string || type.IsPrimitive || type.IsEnum) return true;
			if (value is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			if (value.GetType().IsValueType) return true;
			// Handlers (events) are not serialized: the copy starts with none.
			if (value is Delegate) return false;
			// Nesting stops once depth passes 7, and the copy keeps what its constructor gave.
			// Unity's serializer goes down to ten levels before it stops.
			if (depth > 7) return false;
			if (value is Array array)
			{
				var et = array.GetType().GetElementType();
				var copy = Array.CreateInstance(et, array.Length);
				for (int i = 0; i < array.Length; i++)
					if (CopyValue(array.GetValue(i), et, map, depth + 1, shallowRest, out var e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			var vt = value.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = vt.GetGenericArguments()[0];
				var copy = (IList)Activator.CreateInstance(vt);
				foreach (var item in (IList)value)
					copy.Add(CopyValue(item, et, map, depth + 1, shallowRest, out var e) ? e : null);
				result = copy;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && !(vt.Namespace ?? "").StartsWith("System"))
			{
				// A class with no parameterless constructor is made without one, as Unity's serializer makes it.
				var copy = vt.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(vt) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				CopyFields(value, copy, map, depth + 1);
				result = copy;
				return true;
			}
			// Not serialized by Unity: engine stand-ins share it, scripts keep what their constructor made.
			return shallowRest;
		}
	}

	public partial class Object
	{
		internal Object CopyAsset()
		{
			// MemberwiseClone is shallow, so arrays, lists and other reference fields stay shared
			// between the asset and its copy. Unity's Instantiate gives the copy its own
			// serialized data.
			var copy = (Object)MemberwiseClone();
			copy.m_id = ++s_nextId;
			copy.m_destroyed = false;
			return copy;
		}
	}
}

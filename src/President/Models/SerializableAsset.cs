/*
 * Loads JSON text assets from Resources into typed objects and caches them by name. Each closed
 * SerializableAsset<T> has its own static table of weak references, so an asset is shared while
 * something holds it and is reloaded after collection. Ref stores only a name and resolves it
 * through Get on each access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace President.Models
{
	public abstract class SerializableAsset
	{
		public string name
		{
			get;
			set;
		}

		public abstract string GetPath(string name);
	}
	public abstract class SerializableAsset<T> : SerializableAsset where T : SerializableAsset, new()
	{
		private static Dictionary<string, WeakReference> s_table = new Dictionary<string, WeakReference>();

		public SerializableAsset()
		{
		}

		public static void Flush()
		{
			SerializableAsset<T>.s_table.Clear();
		}

		private static string LoadText(string name)
		{
			// GetPath is an instance method, so a throwaway T is made just to build the resource
			// path.
			T instance = Activator.CreateInstance<T>();
			TextAsset textAsset = UnityEngine.Resources.Load(instance.GetPath(name), typeof(TextAsset)) as TextAsset;
			// The text is read out before the asset is unloaded; a missing resource yields null.
			string result = (!(textAsset != null)) ? null : textAsset.text;
			UnityEngine.Resources.UnloadAsset(textAsset);
			return result;
		}

		/// <summary>
		/// Reads the resource text on each call rather than checking the cache.
		/// </summary>
		public static bool Contains(string name)
		{
			return SerializableAsset<T>.LoadText(name) != null;
		}

		public static T Get(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			WeakReference weakReference = null;
			SerializableAsset<T>.s_table.TryGetValue(name, out weakReference);
			// A live entry is reused; a collected one is dropped and the asset is loaded again.
			if (weakReference != null && weakReference.IsAlive)
			{
				return (T)weakReference.Target;
			}
			if (weakReference != null)
			{
				SerializableAsset<T>.s_table.Remove(name);
			}
			string text = SerializableAsset<T>.LoadText(name);
			if (text == null)
			{
				return null;
			}
			T asset = Serializer.jsonSerializer.Deserialize<T>(text, null);
			asset.name = name;
			weakReference = new WeakReference(asset);
			SerializableAsset<T>.s_table[name] = weakReference;
			// The local asset reference keeps the object alive, so Target here is the new asset.
			return (T)weakReference.Target;
		}

		public override string ToString()
		{
			return string.Format("{0} : {1}", base.GetType(), this.name);
		}

		public class Ref : IObjSerializable, IObjDeserializable
		{
			private string m_name;

			public string name
			{
				get
				{
					return this.m_name;
				}
			}

			public T value
			{
				get
				{
					return SerializableAsset<T>.Get(this.m_name);
				}
			}

			object IObjSerializable.Serialize(SerializationContext ctx)
			{
				return this.m_name;
			}

			void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
			{
				this.m_name = (string)o;
			}

			public static object GetSchema()
			{
				return typeof(string);
			}

			public override string ToString()
			{
				return string.Format("{0} : {1}", base.GetType(), this.m_name);
			}

			public Ref()
			{
			}

			public Ref(string name)
			{
				this.m_name = name;
			}
		}
	}
}

/*
 * Converts between model objects and the plain tree of maps, lists and scalars, in both
 * directions. Serialize recurses by the runtime type of each value and ends in SerializeFields for
 * ordinary classes. Deserialize looks up a reader function for the requested type and keeps it in
 * s_deserializers, then descends into fields, elements and keys through the same lookup. Field
 * lists and subclass tables are also built by reflection once per type. All three caches share
 * s_lock. New instances come from the generated registry when it is in the assembly, else from
 * subclass lookup and a parameterless constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace President
{
	/// <summary>
	/// Converts between typed objects and the plain object tree (Dictionary&lt;string, object&gt;,
	/// List&lt;object&gt;, numbers, strings, bools) that MsgPack and JSON carry.
	/// Objects are read and written through their [SerializableField] fields; types implementing
	/// IObjSerializable/IObjDeserializable or IStaticSerializable convert themselves; a base class
	/// with [SuperClass] is read as the subclass whose [SubClass] value is in the data.
	/// DateTime and TimeSpan travel as whole unix seconds and seconds, enums as their names.
	/// </summary>
	public static class ObjSerializer
	{
		/// <summary>
		/// Zero point for both directions: Serialize subtracts its ticks and DeserializeDateTime
		/// adds seconds to it, so both use UTC unix seconds.
		/// </summary>
		static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		/// <summary>
		/// DeclaredOnly makes each type return only its own fields, so GetFields walks the base
		/// chain itself; NonPublic lets private fields carry [SerializableField].
		/// </summary>
		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// One resolved [SerializableField] member of a type, kept in s_fields so attributes are
		/// read once per type.
		/// </summary>
		class FieldEntry
		{
			/// <summary>
			/// Read and written through reflection, so private fields work too.
			/// </summary>
			public FieldInfo field;
			public string key;
			public OptionalAttribute optional;
			public bool dontSerialize;
		}

		/// <summary>
		/// Concrete subclasses under one [SuperClass] root: byName is keyed by the [SubClass]
		/// value's ToString and byNumber by its Convert.ToInt64.
		/// </summary>
		class SubClassTable
		{
			public SuperClassAttribute attr;
			public Dictionary<string, Type> byName = new Dictionary<string, Type>();
			public Dictionary<long, Type> byNumber = new Dictionary<long, Type>();
		}

		/// <summary>
		/// The generated registry (StaticObjSerializer, CreateInstance(Type, map)) builds the
		/// instance for a map when it is in the build: it knows every serialized class and picks
		/// subclasses by its own tables. It names every model class, so it is found by name here
		/// rather than referenced, and the reflection below stands in while it is not built.
		/// </summary>
		static readonly Func<Type, Dictionary<string, object>, object> s_registryCreate = FindRegistry();

		/// <summary>
		/// Returns null when the type or a public static CreateInstance(Type, Dictionary&lt;string,
		/// object&gt;) is missing, which makes every creation go through reflection.
		/// </summary>
		static Func<Type, Dictionary<string, object>, object> FindRegistry()
		{
			var registry = typeof(ObjSerializer).Assembly.GetType("President.StaticObjSerializer");
			if (registry == null)
				return null;
			// The exact parameter types are required; an overload with other parameters is not
			// picked up.
			var m = registry.GetMethod("CreateInstance", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Type), typeof(Dictionary<string, object>) }, null);
			if (m == null)
				return null;
			return (Func<Type, Dictionary<string, object>, object>)Delegate.CreateDelegate(typeof(Func<Type, Dictionary<string, object>, object>), m);
		}

		/// <summary>
		/// A new instance for the map: from the registry when it gives one of type t, else of the
		/// subclass the map names.
		/// </summary>
		static object CreateInstance(SerializationContext ctx, Type t, Dictionary<string, object> dict)
		{
			// A registry result is kept only when it is an instance of t; null or an unrelated
			// object falls through to the subclass lookup.
			if (s_registryCreate != null)
			{
				var o = s_registryCreate(t, dict);
				if (o != null && t.IsInstanceOfType(o))
					return o;
			}
			// GetSubClass can throw SubClassNotFoundException when t is abstract and the map names
			// no known subclass.
			return CreateInstance(GetSubClass(ctx, t, dict));
		}

		/// <summary>
		/// Held only to look up and store cache entries, never while a table is built, so two
		/// threads may build the same entry and the later store replaces the earlier one.
		/// </summary>
		static readonly object s_lock = new object();
		static readonly Dictionary<Type, Func<SerializationContext, Type, object, object>> s_deserializers = new Dictionary<Type, Func<SerializationContext, Type, object, object>>();
		static readonly Dictionary<Type, FieldEntry[]> s_fields = new Dictionary<Type, FieldEntry[]>();
		static readonly Dictionary<Type, SubClassTable> s_subClasses = new Dictionary<Type, SubClassTable>();

		//============================================================
		// Serialize
		//============================================================
		public static object Serialize(object o, SerializationContext ctx)
		{
			if (o == null)
				return null;
			if (ctx == null)
				ctx = new SerializationContext();

			var t = o.GetType();
			// byte[] is checked here, before the IEnumerable branch, so raw bytes stay a byte
			// array and are not expanded into a list of numbers.
			if (o is string || t.IsPrimitive || o is decimal || o is byte[])
				return o;
			// Written as the member name; a value with no named member gives its number as text.
			if (t.IsEnum)
				return o.ToString();
			// Local and unspecified times are converted to UTC first; integer division drops the
			// fraction toward zero, so 1.9 s after the epoch gives 1 and 1.5 s before gives -1.
			if (o is DateTime)
				return Narrow((((DateTime)o).ToUniversalTime().Ticks - s_epoch.Ticks) / TimeSpan.TicksPerSecond);
			// The cast drops the fraction: 90.7 s is written as 90.
			if (o is TimeSpan)
				return Narrow((long)((TimeSpan)o).TotalSeconds);
			// Checked before the collection branches, so a type that is also a collection still
			// writes itself.
			if (o is IObjSerializable)
				return ((IObjSerializable)o).Serialize(ctx);
			if (o is IDictionary)
			{
				var ret = new Dictionary<string, object>();
				foreach (DictionaryEntry kv in (IDictionary)o)
					ret[Convert.ToString(kv.Key, CultureInfo.InvariantCulture)] = Serialize(kv.Value, ctx);
				return ret;
			}
			// Any other sequence, such as an array or a set, becomes a List<object>; strings were
			// handled above.
			if (o is IEnumerable)
			{
				var ret = new List<object>();
				foreach (var x in (IEnumerable)o)
					ret.Add(Serialize(x, ctx));
				return ret;
			}
			return SerializeFields(ctx, t, o);
		}

		/// <summary>
		/// Returns int when the value fits and long otherwise, so readers must accept both; the
		/// time readers go through Convert for this reason.
		/// </summary>
		static object Narrow(long v)
		{
			if (v >= int.MinValue && v <= int.MaxValue)
				return (int)v;
			return v;
		}

		static Dictionary<string, object> SerializeFields(SerializationContext ctx, Type t, object o)
		{
			var ret = new Dictionary<string, object>();
			// Compiler-generated types such as anonymous objects have no [SerializableField]
			// members, so their public properties are written instead.
			if (t.IsDefined(typeof(CompilerGeneratedAttribute), false))
			{
				// anonymous objects (e.g. small JSON headers) are written by their properties
				foreach (var p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public))
					ret[p.Name] = Serialize(p.GetValue(o, null), ctx);
				return ret;
			}
			foreach (var f in GetFields(t))
			{
				// Such a field is still read by DeserializeFields.
				if (f.dontSerialize)
					continue;
				ret[f.key] = Serialize(f.field.GetValue(o), ctx);
			}
			// the discriminator of a polymorphic class is written from its [SubClass] tag
			var table = GetSubClassTable(t);
			if (table != null && !ret.ContainsKey(table.attr.fieldName))
			{
				var sub = t.GetCustomAttributes(typeof(SubClassAttribute), false).FirstOrDefault() as SubClassAttribute;
				if (sub != null && sub.value != null)
				{
					// With INT an enum tag is written as its number; with STRING it is written as
					// its name.
					if (table.attr.type == SuperClassAttribute.Type.INT)
						ret[table.attr.fieldName] = Convert.ToInt32(sub.value, CultureInfo.InvariantCulture);
					else
						ret[table.attr.fieldName] = sub.value.ToString();
				}
			}
			return ret;
		}

		//============================================================
		// Deserialize
		//============================================================
		public static T Deserialize<T>(object o, SerializationContext ctx = null)
		{
			// The cast throws InvalidCastException when the reader returns something that is not
			// T.
			return (T)Deserialize(typeof(T), o, ctx);
		}

		public static object Deserialize(Type t, object o, SerializationContext ctx = null)
		{
			return DeserializeImpl(ctx ?? new SerializationContext(), t, o);
		}

		public static object DeserializeImpl(SerializationContext ctx, Type t, object o)
		{
			// Passes the given context on unchanged, so nested reads share one context.
			return GetDeserializer(t)(ctx, t, o);
		}

		/// <summary>
		/// The function that reads values of type t; it is chosen once per type and kept.
		/// </summary>
		public static Func<SerializationContext, Type, object, object> GetDeserializer(Type t)
		{
			Func<SerializationContext, Type, object, object> d;
			lock (s_lock)
			{
				if (s_deserializers.TryGetValue(t, out d))
					return d;
			}
			// Built outside the lock; CreateDeserializer may itself call GetDeserializer for a
			// Nullable's inner type.
			d = CreateDeserializer(t);
			lock (s_lock)
			{
				s_deserializers[t] = d;
			}
			return d;
		}

		/// <summary>
		/// The order of the checks matters: Nullable before the scalar cases, IObjDeserializable
		/// before arrays and lists, and byte[] before IsArray so bytes pass through whole.
		/// </summary>
		static Func<SerializationContext, Type, object, object> CreateDeserializer(Type t)
		{
			// A target of object keeps the raw tree value, map or list as it came.
			if (t == typeof(object))
				return (ctx, type, o) => o;
			var underlying = System.Nullable.GetUnderlyingType(t);
			if (underlying != null)
			{
				var inner = GetDeserializer(underlying);
				// A null value gives null for Nullable<T>; anything else goes to T's reader.
				return (ctx, type, o) => o == null ? null : inner(ctx, underlying, o);
			}
			if (t.IsEnum)
				return DeserializeEnum;
			if (t == typeof(DateTime))
				return DeserializeDateTime;
			if (t == typeof(TimeSpan))
				return DeserializeTimeSpan;
			if (t == typeof(string))
				return (ctx, type, o) => o == null ? null : (o as string ?? Convert.ToString(o, CultureInfo.InvariantCulture));
			if (t.IsPrimitive || t == typeof(decimal))
				return DeserializePrimitive;
			if (t == typeof(byte[]))
				return (ctx, type, o) => o;
			if (typeof(IObjDeserializable).IsAssignableFrom(t))
				return DeserializeIObjSerializable;
			if (t.IsArray)
				return DeserializeArray;
			// Only generic dictionaries and lists get these readers; non-generic collection types
			// fall to DeserializeObject.
			if (t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t))
				return DeserializeDictionary;
			if (t.IsGenericType && typeof(IList).IsAssignableFrom(t))
				return DeserializeList;
			return DeserializeObject;
		}

		/// <summary>
		/// null gives the type's default (0, false); a value of the exact type is returned as is;
		/// anything else goes through Convert.ChangeType, so a long 5 read as int gives 5 and a
		/// long above int.MaxValue throws OverflowException.
		/// </summary>
		static object DeserializePrimitive(SerializationContext ctx, Type t, object o)
		{
			if (o == null)
				return Activator.CreateInstance(t);
			if (o.GetType() == t)
				return o;
			return Convert.ChangeType(o, t, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A name (exact) or a number; an unknown name gives the enum's zero value.
		/// </summary>
		public static object DeserializeEnum(SerializationContext ctx, Type t, object o)
		{
			if (o is string)
			{
				// The name must match a member exactly, case included; an unknown name such as
				// "Foo" gives the zero value and raises no error.
				if (Enum.IsDefined(t, o))
					return Enum.Parse(t, (string)o);
				return Activator.CreateInstance(t);
			}
			// Numbers are accepted even when no member has that value.
			return Enum.ToObject(t, Convert.ToInt64(o, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Unix seconds (UTC).
		/// </summary>
		public static object DeserializeDateTime(SerializationContext ctx, Type t, object o)
		{
			if (o is DateTime)
				return o;
			// Fractional seconds are kept: 1.5 gives 1970-01-01 00:00:01.5 UTC.
			return s_epoch.AddSeconds(Convert.ToDouble(o, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Seconds.
		/// </summary>
		public static object DeserializeTimeSpan(SerializationContext ctx, Type t, object o)
		{
			if (o is TimeSpan)
				return o;
			return TimeSpan.FromSeconds(Convert.ToDouble(o, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// For types that read themselves (IObjDeserializable); others go through DeserializeObject.
		/// </summary>
		public static object DeserializeIObjSerializable(SerializationContext ctx, Type t, object o)
		{
			// A map goes through subclass and registry creation; a bare value such as 42 for an
			// XorInt creates the instance with its parameterless constructor and hands it the
			// value.
			if (o == null)
				return null;
			var dict = o as Dictionary<string, object>;
			var instance = dict != null ? CreateInstance(ctx, t, dict) : CreateInstance(t);
			var self = instance as IObjDeserializable;
			// Falls back to field-by-field reading when the created instance does not read itself.
			if (self == null)
				return DeserializeObject(ctx, t, o);
			self.Deserialize(ctx, o);
			var handler = instance as IDeserializationHandler;
			if (handler != null)
				handler.OnDeserialize();
			return instance;
		}

		/// <summary>
		/// DeserializeObject checks IStaticSerializable itself, so nothing more is needed here.
		/// </summary>
		public static object DeserializeIStaticSerializable(SerializationContext ctx, Type t, object o)
		{
			return DeserializeObject(ctx, t, o);
		}

		/// <summary>
		/// Reads a map into an instance of t or of the subclass the map names.
		/// </summary>
		public static object DeserializeObject(SerializationContext ctx, Type t, object o)
		{
			if (o == null)
				return null;
			// A value that is already of type t is returned without copying.
			if (t.IsInstanceOfType(o))
				return o;
			var dict = o as Dictionary<string, object>;
			if (dict == null)
				throw new InvalidCastException(string.Format("{0} cannot be read from {1}", t, o.GetType()));

			var instance = CreateInstance(ctx, t, dict);
			// IStaticSerializable takes precedence over IObjDeserializable; only when neither
			// applies are fields read by reflection.
			if (instance is IStaticSerializable)
				((IStaticSerializable)instance).Deserialize(ctx, dict);
			else if (instance is IObjDeserializable)
				((IObjDeserializable)instance).Deserialize(ctx, dict);
			else
				DeserializeFields(ctx, instance.GetType(), instance, dict);

			// OnDeserialize runs after every field has been set.
			var handler = instance as IDeserializationHandler;
			if (handler != null)
				handler.OnDeserialize();
			return instance;
		}

		static void DeserializeFields(SerializationContext ctx, Type t, object instance, Dictionary<string, object> dict)
		{
			foreach (var f in GetFields(t))
			{
				object value;
				bool found = dict.TryGetValue(f.key, out value);
				// A missing key throws unless the field is [Optional]; a present null on a
				// required field is still passed to the reader, so an int field gets 0 and a class
				// field gets null.
				if (!found || value == null)
				{
					if (f.optional == null)
					{
						if (!found)
							throw new FieldNotFoundException(ctx, t, f.key);
					}
					else
					{
						// An optional field keeps its initial value; with generateDefault an empty
						// field is filled with a new instance from its parameterless constructor.
						if (f.optional.generateDefault && f.field.GetValue(instance) == null)
							f.field.SetValue(instance, CreateInstance(f.field.FieldType));
						continue;
					}
				}
				f.field.SetValue(instance, DeserializeImpl(ctx, f.field.FieldType, value));
			}
		}

		static object DeserializeList(SerializationContext ctx, Type t, object o)
		{
			if (o == null)
				return null;
			// The source must be an IList such as List<object>; any other value throws
			// InvalidCastException here.
			var src = (IList)o;
			var elementType = t.GetGenericArguments()[0];
			// An interface target such as IList<T> is created as List<T>; a concrete list type is
			// created through its own constructor.
			var list = (IList)CreateInstance(t.IsInterface ? typeof(List<>).MakeGenericType(elementType) : t);
			var d = GetDeserializer(elementType);
			foreach (var x in src)
				list.Add(d(ctx, elementType, x));
			return list;
		}

		static object DeserializeArray(SerializationContext ctx, Type t, object o)
		{
			if (o == null)
				return null;
			var src = (IList)o;
			var elementType = t.GetElementType();
			// Sized from the source, so an empty list gives an empty array.
			var array = Array.CreateInstance(elementType, src.Count);
			var d = GetDeserializer(elementType);
			for (int i = 0; i < src.Count; i++)
				array.SetValue(d(ctx, elementType, src[i]), i);
			return array;
		}

		static object DeserializeDictionary(SerializationContext ctx, Type t, object o)
		{
			if (o == null)
				return null;
			var args = t.GetGenericArguments();
			var dict = (IDictionary)CreateInstance(t.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args) : t);
			var kd = GetDeserializer(args[0]);
			var vd = GetDeserializer(args[1]);
			foreach (DictionaryEntry kv in (IDictionary)o)
				dict[kd(ctx, args[0], kv.Key)] = vd(ctx, args[1], kv.Value);
			return dict;
		}

		//============================================================
		// Subclasses
		//============================================================
		/// <summary>
		/// The class that dict stands for: for a type under a [SuperClass] base, the subclass of t
		/// whose [SubClass] value matches the discriminator field (by name or number); t itself
		/// when there is none.
		/// </summary>
		public static Type GetSubClass(SerializationContext ctx, Type t, Dictionary<string, object> dict)
		{
			var table = GetSubClassTable(t);
			if (table == null)
				return t;
			object label;
			// Without a discriminator a concrete t is used as it is; only an abstract t fails.
			if (dict == null || !dict.TryGetValue(table.attr.fieldName, out label) || label == null)
			{
				if (t.IsAbstract)
					throw new SubClassNotFoundException(ctx, t, null);
				return t;
			}
			Type found;
			// A text label is looked up only by name and a number only by number, so the text "3"
			// does not find a class tagged 3.
			if (label is string)
				table.byName.TryGetValue((string)label, out found);
			else
				table.byNumber.TryGetValue(Convert.ToInt64(label, CultureInfo.InvariantCulture), out found);
			// Also rejects a tagged class that lies under the same root but not under t.
			if (found != null && t.IsAssignableFrom(found))
				return found;
			if (!t.IsAbstract)
				return t;
			throw new SubClassNotFoundException(ctx, t, label);
		}

		static SubClassTable GetSubClassTable(Type t)
		{
			lock (s_lock)
			{
				SubClassTable table;
				if (s_subClasses.TryGetValue(t, out table))
					return table;
			}
			Type root = t;
			SuperClassAttribute attr = null;
			// Walks up from t to the first class carrying its own [SuperClass]; root ends on that
			// class.
			for (var b = t; b != null && attr == null; b = b.BaseType)
			{
				attr = b.GetCustomAttributes(typeof(SuperClassAttribute), false).FirstOrDefault() as SuperClassAttribute;
				root = b;
			}
			SubClassTable ret = null;
			if (attr != null)
			{
				// A generic root is compared by its definition, so closed forms of a generic
				// subclass also match.
				var rootDef = root.IsGenericType ? root.GetGenericTypeDefinition() : root;
				ret = new SubClassTable { attr = attr };
				// Only t's assembly is scanned, so subclasses declared in other assemblies are not
				// found.
				foreach (var type in t.Assembly.GetTypes())
				{
					if (type.IsAbstract || type.ContainsGenericParameters || !IsSubclassOf(type, rootDef))
						continue;
					var sub = type.GetCustomAttributes(typeof(SubClassAttribute), false).FirstOrDefault() as SubClassAttribute;
					if (sub == null || sub.value == null)
						continue;
					// When two classes carry the same tag, the later one in GetTypes order
					// replaces the earlier.
					ret.byName[sub.value.ToString()] = type;
					if (sub.value is Enum || sub.value is IConvertible)
					{
						// A string tag with no numeric form throws FormatException here and then
						// gets only a name entry.
						try { ret.byNumber[Convert.ToInt64(sub.value, CultureInfo.InvariantCulture)] = type; }
						catch (FormatException) { }
						catch (InvalidCastException) { }
					}
				}
			}
			lock (s_lock)
			{
				// A null result is stored too, so types without a [SuperClass] are not scanned
				// again.
				s_subClasses[t] = ret;
			}
			return ret;
		}

		static bool IsSubclassOf(Type type, Type rootDef)
		{
			// The root itself counts as a match; it is skipped above only when abstract.
			for (var b = type; b != null; b = b.BaseType)
			{
				var d = b.IsGenericType ? b.GetGenericTypeDefinition() : b;
				if (d == rootDef)
					return true;
			}
			return false;
		}

		//============================================================
		// helpers
		//============================================================
		static FieldEntry[] GetFields(Type t)
		{
			lock (s_lock)
			{
				FieldEntry[] ret;
				if (s_fields.TryGetValue(t, out ret))
					return ret;
			}
			var list = new List<FieldEntry>();
			// Walks from the most derived type upward, so a derived field is seen before a base
			// field with the same key.
			for (var b = t; b != null && b != typeof(object); b = b.BaseType)
			{
				foreach (var f in b.GetFields(FieldFlags))
				{
					var attr = f.GetCustomAttributes(typeof(SerializableFieldAttribute), true).FirstOrDefault() as SerializableFieldAttribute;
					// A base field whose key is already taken by a derived field is skipped.
					if (attr == null || list.Any(x => x.key == attr.fieldName))
						continue;
					list.Add(new FieldEntry {
						field = f,
						key = attr.fieldName,
						optional = f.GetCustomAttributes(typeof(OptionalAttribute), true).FirstOrDefault() as OptionalAttribute,
						dontSerialize = f.IsDefined(typeof(DontSerializeAttribute), true),
					});
				}
			}
			var fields = list.ToArray();
			lock (s_lock)
			{
				s_fields[t] = fields;
			}
			return fields;
		}

		static object CreateInstance(Type t)
		{
			// true allows private parameterless constructors; a type with none throws
			// MissingMethodException.
			return Activator.CreateInstance(t, true);
		}

		/// <summary>
		/// Logs what the serializer has prepared so far (the readers and field tables per type).
		/// </summary>
		public static void Dump()
		{
			// Reads the three cache sizes under the same lock that guards their writes.
			lock (s_lock)
			{
				UnityEngine.Debug.Log(string.Format("deserializers: {0}, field tables: {1}, subclass tables: {2}", s_deserializers.Count, s_fields.Count, s_subClasses.Count));
			}
		}
	}
}

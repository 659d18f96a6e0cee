// Stand-in for the game's server: the program's own classes that the server uses, found by name in the
// President assembly. The server builds while parts of the program are still out of the build; what is
// not in it yet is reported (no api is served without its Api class, no def is read without its class).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GameServer
{
    static class Game
    {
        static readonly Assembly s_assembly = typeof(Cipher).Assembly;
        static Type[] s_types;

        public static Type[] types
        {
            get
            {
                if (s_types == null)
                {
                    try { s_types = s_assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { s_types = e.Types.Where(t => t != null).ToArray(); }
                }
                return s_types;
            }
        }

        public static Type Type(string fullName)
        {
            return s_assembly.GetType(fullName);
        }

        static MethodInfo Method(string type, string name, params Type[] args)
        {
            var t = Type(type);
            return t == null ? null : t.GetMethod(name, BindingFlags.Public | BindingFlags.Static, null, args, null);
        }

        static object Call(MethodInfo m, params object[] args)
        {
            try
            {
                return m.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>ObjSerializer.Deserialize(Type, object): an object tree read into the program's type.</summary>
        public static object ObjDeserialize(Type t, object tree)
        {
            var m = Method("President.ObjSerializer", "Deserialize", typeof(Type), typeof(object), Type("President.SerializationContext"));
            if (m == null) throw new MissingInBuildException("ObjSerializer");
            return Call(m, t, tree, null);
        }

        public static bool canDeserialize
        {
            get { return Type("President.ObjSerializer") != null && Type("President.SerializationContext") != null; }
        }

        // ------------------------------------------------------------ the Api classes

        public static Type apiBase { get { return Type("President.Networking.Api"); } }

        /// <summary>Every concrete Api class, with its [EntryPoint].</summary>
        public static IEnumerable<Type> Apis()
        {
            var api = apiBase;
            if (api == null) return Enumerable.Empty<Type>();
            return types.Where(t => !t.IsAbstract && api.IsAssignableFrom(t));
        }

        static Attribute AttributeNamed(MemberInfo m, string name)
        {
            return m.GetCustomAttributes(false).OfType<Attribute>().FirstOrDefault(a =>
            {
                for (var t = a.GetType(); t != null; t = t.BaseType)
                    if (t.Name == name) return true;
                return false;
            });
        }

        static string Property(object o, string name)
        {
            return o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance).GetValue(o) as string;
        }

        /// <summary>The [EntryPoint] path the client posts to (prefixedPartialUrl, "/ajax/users/login").</summary>
        public static string PrefixedPartialUrl(Type apiType)
        {
            var a = AttributeNamed(apiType, "EntryPointAttribute");
            return a == null ? null : Property(a, "prefixedPartialUrl");
        }

        /// <summary>The [EntryPoint] path as written ("/users/login").</summary>
        public static string PartialUrl(Type apiType)
        {
            var a = AttributeNamed(apiType, "EntryPointAttribute");
            return a == null ? null : Property(a, "partialUrl");
        }

        public static bool UsesDefaultKey(Type apiType)
        {
            return AttributeNamed(apiType, "UseDefaultKeyAttribute") != null;
        }

        /// <summary>The [PostParam] fields of the Api class, by name, as Api.GetPostParams walks them.</summary>
        public static Dictionary<string, FieldInfo> PostParams(Type apiType)
        {
            var ret = new Dictionary<string, FieldInfo>();
            for (var t = apiType; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
                {
                    var a = AttributeNamed(f, "PostParamAttribute");
                    if (a == null) continue;
                    var name = Property(a, "name");
                    if (!ret.ContainsKey(name)) ret[name] = f;
                }
            }
            return ret;
        }

        /// <summary>ApiResponse&lt;T&gt; for the T of the Api class's Api&lt;T&gt;.</summary>
        public static Type ResponseEnvelope(Type apiType)
        {
            var envelope = Type("President.Networking.ApiResponse`1");
            if (envelope == null) return null;
            for (var t = apiType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition().FullName == "President.Networking.Api`1")
                    return envelope.MakeGenericType(t.GetGenericArguments()[0]);
            }
            return null;
        }

        // ------------------------------------------------------------ the defs

        public class Master
        {
            public string slug;
            public Type type;
            public Type listType;
        }

        /// <summary>Def&lt;T&gt;.Load(list): the def's records, as DefManager loads them in the client.</summary>
        public static void LoadDef(Type defType, object list)
        {
            var def = Type("President.Def`1");
            if (def == null) return;
            Call(def.MakeGenericType(defType).GetMethod("Load", BindingFlags.Public | BindingFlags.Static), list);
        }

        /// <summary>DefTypes.GetMasters(): each def's slug ("building") and class.</summary>
        public static List<Master> Masters()
        {
            var m = Method("President.App.DefTypes", "GetMasters");
            if (m == null) return null;
            var ret = new List<Master>();
            foreach (var entry in (System.Collections.IEnumerable)Call(m))
            {
                var et = entry.GetType();
                ret.Add(new Master
                {
                    slug = (string)et.GetField("url").GetValue(entry),
                    type = (Type)et.GetField("type").GetValue(entry),
                    listType = (Type)et.GetField("listType").GetValue(entry),
                });
            }
            return ret;
        }
    }

    /// <summary>The clock of the server run on its own, for the program's TimeProvider (a PresidentAction
    /// takes its time at construction): this machine's time.</summary>
    class Clock : President.ITimeProvider
    {
        public bool isValid { get { return true; } }
        public DateTime GetTime() { return DateTime.UtcNow; }
        public void SetAuthorizedTime(DateTime time) { }
    }

    class MissingInBuildException : Exception
    {
        public MissingInBuildException(string what) : base(what + " is not in the build yet") { }
    }
}

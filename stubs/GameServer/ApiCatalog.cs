// Stand-in for the game's server: finds the program's own Api class for each request path, by the
// [EntryPoint] the class carries (the client posts to its prefixedPartialUrl), and reads the request's post parameters by its [PostParam] fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using President;
using President.Networking;

namespace GameServer
{
    static class ApiCatalog
    {
        static Dictionary<string, Type> s_byPath;

        static Dictionary<string, Type> byPath
        {
            get
            {
                if (s_byPath == null)
                {
                    var map = new Dictionary<string, Type>();
                    Type[] types;
                    try { types = typeof(Api).Assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types.Where(t => !t.IsAbstract && typeof(Api).IsAssignableFrom(t)).OrderBy(t => t.FullName))
                    {
                        var attr = t.GetCustomAttribute<EntryPointAttribute>(false);
                        if (attr == null) continue;
                        var path = attr.prefixedPartialUrl;
                        if (!map.ContainsKey(path)) map[path] = t;
                    }
                    s_byPath = map;
                }
                return s_byPath;
            }
        }

        public static Type Find(string path)
        {
            Type t;
            return byPath.TryGetValue(path, out t) ? t : null;
        }

        /// <summary>The path the Api names, without the prefix the client puts before it ("/users/login").</summary>
        public static string PartialUrl(Type apiType)
        {
            return apiType.GetCustomAttribute<EntryPointAttribute>(false).partialUrl;
        }

        public static bool UsesDefaultKey(Type apiType)
        {
            return apiType.GetCustomAttribute<UseDefaultKeyAttribute>(false) != null;
        }

        /// <summary>The [PostParam] fields of the Api class, by name, as Api.GetPostParams walks them.</summary>
        public static Dictionary<string, FieldInfo> PostParams(Type apiType)
        {
            var ret = new Dictionary<string, FieldInfo>();
            for (var t = apiType; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
                {
                    var attr = f.GetCustomAttribute<PostParamAttribute>(false);
                    if (attr != null && !ret.ContainsKey(attr.name)) ret[attr.name] = f;
                }
            }
            return ret;
        }

        /// <summary>The response type T of Api&lt;T&gt;.</summary>
        public static Type ResponseType(Type apiType)
        {
            for (var t = apiType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Api<>)) return t.GetGenericArguments()[0];
            }
            return null;
        }
    }
}

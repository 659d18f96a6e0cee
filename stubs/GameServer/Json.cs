// Stand-in for the game's server: reads the plain JSON data files into the object tree the program's
// msgpack works on (maps as Dictionary<string, object>, arrays as List<object>).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer
{
    static class Json
    {
        public static object Parse(string text)
        {
            using (var doc = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                return ToTree(doc.RootElement);
            }
        }

        static object ToTree(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) map[p.Name] = ToTree(p.Value);
                    return map;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var x in e.EnumerateArray()) list.Add(ToTree(x));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    if (e.TryGetInt32(out var i)) return i;
                    if (e.TryGetInt64(out var l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>Deep copy of a tree, so a stored template is never changed by a response built from it.</summary>
        public static object Copy(object o)
        {
            if (o is Dictionary<string, object> d)
            {
                var map = new Dictionary<string, object>();
                foreach (var kv in d) map[kv.Key] = Copy(kv.Value);
                return map;
            }
            if (o is List<object> l)
            {
                var list = new List<object>(l.Count);
                foreach (var x in l) list.Add(Copy(x));
                return list;
            }
            return o;
        }
    }
}

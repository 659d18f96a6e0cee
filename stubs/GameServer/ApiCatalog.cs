// Stand-in for the game's server: finds the program's own Api class for each request path, by the
// [EntryPoint] the class carries (the client posts to its prefixedPartialUrl).
using System;
using System.Collections.Generic;
using System.Linq;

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
                    foreach (var t in Game.Apis().OrderBy(t => t.FullName))
                    {
                        var path = Game.PrefixedPartialUrl(t);
                        if (path != null && !map.ContainsKey(path)) map[path] = t;
                    }
                    s_byPath = map;
                }
                return s_byPath;
            }
        }

        public static int count { get { return byPath.Count; } }

        public static Type Find(string path)
        {
            Type t;
            return byPath.TryGetValue(path, out t) ? t : null;
        }
    }
}

// Stand-in for the game's server: the master data (Defs). Reads one plain JSON list per def from the
// data folder (data/defs/<slug>.json, the slug DefTypes gives each def), and serves it as the client
// reads it: msgpack through the program's own Serializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using President;
using President.App;

namespace GameServer
{
    public class MasterData
    {
        public class Entry
        {
            public string slug;
            public Type type;
            public Type listType;
            public List<object> records;
            public int version;
            public byte[] packed;
            public string error;
        }

        readonly Dictionary<string, Entry> m_byName = new Dictionary<string, Entry>();
        public readonly List<Entry> entries = new List<Entry>();
        public readonly string directory;

        /// <summary>The version of the "Def" directory: the newest of the def versions.</summary>
        public int version { get; private set; }

        public MasterData(string dataDirectory)
        {
            directory = Path.Combine(dataDirectory, "defs");
            foreach (var master in DefTypes.GetMasters())
            {
                var slug = (string)master.GetType().GetField("url", BindingFlags.Public | BindingFlags.Instance).GetValue(master);
                var e = new Entry { slug = slug, type = master.type, listType = master.listType };
                var file = Path.Combine(directory, slug + ".json");
                if (File.Exists(file))
                {
                    e.records = (List<object>)Json.Parse(File.ReadAllText(file));
                    e.version = (int)new DateTimeOffset(File.GetLastWriteTimeUtc(file)).ToUnixTimeSeconds();
                }
                else
                {
                    e.records = new List<object>();
                    e.version = 1;
                }
                e.packed = Wire.Pack(e.records);
                entries.Add(e);
                m_byName[slug] = e;
                m_byName[TypeName(e.type)] = e;
            }
            version = entries.Max(x => x.version);
        }

        /// <summary>A def by its slug ("building") or by its class name ("BuildingDef"), as DefManager names it.</summary>
        public Entry Get(string name)
        {
            Entry e;
            return m_byName.TryGetValue(name, out e) ? e : null;
        }

        public List<object> Records(string slug)
        {
            var e = Get(slug);
            return e == null ? new List<object>() : e.records;
        }

        public Dictionary<string, object> Record(string slug, int id)
        {
            return Records(slug).OfType<Dictionary<string, object>>().FirstOrDefault(r => Users.Int(r, "id", -1) == id);
        }

        /// <summary>Reads each def's records through the program's own ObjSerializer into List&lt;TDef&gt;,
        /// as the client does; returns the defs that fail, with the reason.</summary>
        public List<string> Validate()
        {
            var failed = new List<string>();
            foreach (var e in entries)
            {
                try
                {
                    ObjSerializer.Deserialize(e.listType, President.MsgPack.Deserialize(e.packed));
                    e.error = null;
                }
                catch (Exception ex)
                {
                    var inner = ex;
                    while (inner is TargetInvocationException && inner.InnerException != null) inner = inner.InnerException;
                    e.error = inner.GetType().Name + ": " + inner.Message;
                    failed.Add(e.slug + ": " + e.error);
                }
            }
            return failed;
        }

        /// <summary>The /defs/index entries: every def under its slug and its class name.</summary>
        public Dictionary<string, object> Index()
        {
            var ret = new Dictionary<string, object>();
            foreach (var kv in m_byName) ret[kv.Key] = kv.Value.version;
            return ret;
        }

        static string TypeName(Type t)
        {
            // As DefManager.GetTypeName: the last part of the full name.
            return t.ToString().Split('.').Last();
        }
    }
}

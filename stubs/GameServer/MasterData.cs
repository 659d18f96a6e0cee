// Stand-in for the game's server: the master data (Defs). Reads one plain JSON list per def from the
// data folder (data/defs/<slug>.json, the slug DefTypes gives each def), and serves it as the client
// reads it: msgpack through the program's own MsgPack.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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
            var masters = Game.Masters();
            if (masters == null)
            {
                // DefTypes is not in the program's build yet: the data's own files, without their classes.
                Console.WriteLine("warning: DefTypes is not in the program's build yet: defs are served by slug only");
                masters = Directory.Exists(directory)
                    ? Directory.GetFiles(directory, "*.json").OrderBy(f => f).Select(f => new Game.Master { slug = Path.GetFileNameWithoutExtension(f) }).ToList()
                    : new List<Game.Master>();
            }
            foreach (var master in masters)
            {
                var e = new Entry { slug = master.slug, type = master.type, listType = master.listType };
                var file = Path.Combine(directory, master.slug + ".json");
                if (File.Exists(file))
                {
                    e.records = (List<object>)Json.Parse(File.ReadAllText(file));
                    e.version = (int)new DateTimeOffset(File.GetLastWriteTimeUtc(file)).ToUnixTimeSeconds();
                }
                else
                {
                    Console.WriteLine("master data: no " + file + ": " + master.slug + " is served empty");
                    e.records = new List<object>();
                    e.version = 1;
                }
                e.packed = Wire.Pack(e.records);
                entries.Add(e);
                m_byName[e.slug] = e;
                if (e.type != null) m_byName[TypeName(e.type)] = e;
            }
            version = entries.Count == 0 ? 1 : entries.Max(x => x.version);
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
        /// as the client does, and loads them into the program's Def&lt;TDef&gt; (the responses that the
        /// server reads back hold references to them); returns the defs that fail, with the reason.</summary>
        public List<string> Validate()
        {
            var failed = new List<string>();
            if (!Game.canDeserialize) return failed;
            foreach (var e in entries.Where(x => x.listType != null))
            {
                try
                {
                    var list = Game.ObjDeserialize(e.listType, President.MsgPack.Deserialize(e.packed));
                    Game.LoadDef(e.type, list);
                    e.error = null;
                }
                catch (Exception ex)
                {
                    e.error = ex.GetType().Name + ": " + ex.Message.Split('\n')[0].Trim();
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

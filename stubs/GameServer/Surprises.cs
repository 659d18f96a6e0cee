// Stand-in for the game's server: the hunts and surprises a tutorial step creates (/hunt/create, /surprise/create),
// each the record of its id in data/surprises.json, started now, none of its count used; a hunt's cat sits on the
// user's first building.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        Dictionary<string, object> m_surprises;

        void AddSurpriseRoutes()
        {
            var file = Path.Combine(m_server.dataDirectory, "surprises.json");
            m_surprises = File.Exists(file) ? (Dictionary<string, object>)Json.Parse(File.ReadAllText(file)) : new Dictionary<string, object>();
            m_routes["/hunt/create"] = r => CreateSurprise(r, "hunts", "huntId");
            m_routes["/surprise/create"] = r => CreateSurprise(r, "surprises", "surpriseId");
        }

        /// <summary>The HuntingModel or SurpriseModel of that id, started now.</summary>
        ApiResult CreateSurprise(ApiRequest r, string kind, string idParam)
        {
            var id = Convert.ToInt32(r.Raw(idParam) ?? 0);
            var record = (m_surprises.TryGetValue(kind, out var list) ? (List<object>)list : new List<object>())
                .OfType<Dictionary<string, object>>().FirstOrDefault(s => Users.Int(s, "id", 0) == id);
            if (record == null || r.user == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "no " + kind + " " + id) };
            var model = (Dictionary<string, object>)Json.Copy(record);
            model["totalCount"] = 0;
            model["startAt"] = Wire.UnixTime(DateTime.UtcNow);
            if (kind == "hunts")
                lock (r.user.actions) model["hash"] = r.user.buildings.Select(b => Users.Str(b, "hash", "")).FirstOrDefault() ?? "";
            return new ApiResult { response = model, note = kind + " " + id };
        }
    }
}

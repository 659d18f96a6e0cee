// Stand-in for the game's server: the running events (data/events.json: each an EventModel of its type, running
// from the server's start for its "days"), sent with the login and answered one by one at /event-information.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        List<object> m_events;
        readonly DateTime m_eventsStart = DateTime.UtcNow.AddHours(-1);

        void AddEventRoutes()
        {
            var file = Path.Combine(m_server.dataDirectory, "events.json");
            m_events = File.Exists(file) ? (List<object>)Json.Parse(File.ReadAllText(file)) : new List<object>();
            m_routes["/event-information"] = EventInformation;
        }

        List<object> RunningEvents()
        {
            return m_events.OfType<Dictionary<string, object>>().Select(e =>
            {
                var model = (Dictionary<string, object>)Json.Copy(e);
                model.Remove("days");
                model["startAt"] = Wire.UnixTime(m_eventsStart);
                model["endAt"] = Wire.UnixTime(m_eventsStart.AddDays(Users.Int(e, "days", 1)));
                return (object)model;
            }).ToList();
        }

        /// <summary>/event-information: the running event of that id.</summary>
        ApiResult EventInformation(ApiRequest r)
        {
            var id = Convert.ToInt32(r.Raw("eventId") ?? 0);
            var model = RunningEvents().OfType<Dictionary<string, object>>().FirstOrDefault(e => Users.Int(e, "id", 0) == id);
            if (model == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "no event " + id) };
            return new ApiResult { response = model, note = "event " + id };
        }
    }
}

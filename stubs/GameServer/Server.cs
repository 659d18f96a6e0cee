// Stand-in for the game's server: listens on 127.0.0.1 only (plain HTTP and TLS on one port), decodes
// each API request with the program's own classes and answers it; serves the master data and asset files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    /// <summary>
    /// Loads and checks the master data, then runs an ASP.NET Core Kestrel host on the loopback
    /// address, whose bound port is read back after it starts, so port 0 yields a free one; Start
    /// must run before stopping or Stop is used. Handle routes each request in turn: a WebSocket
    /// request on Sockets.PATH goes to Sockets, a path ApiCatalog knows goes to ServeApi, /assets/
    /// goes to ServeAsset and /ajax/defs/ goes to ServeRemoteDef; anything else gets 404, and an
    /// exception gets 500 if the response has not started. ServeApi finds the user by the token
    /// header, or else by the first candidate key that opens the data field (the user's key, the
    /// default key, then every other user's key). It hands the request to Handlers, then packs the
    /// result into an envelope, signs it, checks that it reads back as the Api's response type, and
    /// seals it with the key that opened the request. Each outcome goes into a shared log under a
    /// lock and, unless quiet is set, to the console.
    /// </summary>
    public class Server
    {
        public readonly string dataDirectory;
        public readonly MasterData master;
        public readonly Users users = new Users();
        public readonly Handlers handlers;
        public readonly Sockets sockets;
        public int port { get; private set; }
        /// <summary>Each request answered, as "METHOD PATH -> result", for the log and for tests.</summary>
        public readonly List<string> log = new List<string>();
        public bool quiet;

        WebApplication m_app;

        public Server(string dataDirectory)
        {
            this.dataDirectory = Path.GetFullPath(dataDirectory);
            master = new MasterData(this.dataDirectory);
            sockets = new Sockets(this);
            handlers = new Handlers(this);
            if (SigningKey.PublicKey() != CipherData.PUBLIC_KEY_STRING)
                Console.WriteLine("warning: CipherData.PUBLIC_KEY_STRING is not this server's key: the client's Cipher.verify will refuse its responses");
            foreach (var failed in master.Validate())
                Console.WriteLine("master data: " + failed);
            if (ApiCatalog.count == 0)
                Console.WriteLine("warning: no Api class is in the program's build yet: no api can be answered");
        }

        /// <summary>The project's data folder: the first "data" folder with defs in it, from the
        /// working directory or the program's folder upward.</summary>
        public static string FindDataDirectory()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "data");
                    if (Directory.Exists(Path.Combine(candidate, "defs"))) return candidate;
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "data");
        }

        public void Start(int port)
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = dataDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k =>
            {
                k.Listen(IPAddress.Loopback, port, listen =>
                {
                    listen.Protocols = HttpProtocols.Http1;
                    listen.Use(next => context => TlsSniffer.Run(context, next));
                });
            });
            m_app = builder.Build();
            m_app.UseWebSockets();
            m_app.Run(Handle);
            m_app.StartAsync().GetAwaiter().GetResult();
            var address = m_app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            this.port = new Uri(address).Port;
        }

        /// <summary>Cancelled when the host stops (it takes SIGTERM for itself).</summary>
        public System.Threading.CancellationToken stopping { get { return m_app.Lifetime.ApplicationStopping; } }

        public void Stop()
        {
            if (m_app == null) return;
            m_app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)m_app).Dispose();
            m_app = null;
        }

        void Log(string line)
        {
            lock (log) log.Add(line);
            if (!quiet) Console.WriteLine(line);
        }

        async Task Handle(HttpContext http)
        {
            var path = http.Request.Path.Value ?? "/";
            var what = http.Request.Method + " " + path;
            try
            {
                if (path == Sockets.PATH && http.WebSockets.IsWebSocketRequest)
                {
                    await sockets.Serve(http, Log);
                    return;
                }
                var apiType = ApiCatalog.Find(path);
                if (apiType != null)
                {
                    await ServeApi(http, Game.PartialUrl(apiType), apiType, what);
                    return;
                }
                if (path.StartsWith("/assets/"))
                {
                    await ServeAsset(http, path.Substring("/assets/".Length), what);
                    return;
                }
                if (path.StartsWith("/ajax/defs/"))
                {
                    await ServeRemoteDef(http, path.Substring("/ajax/defs/".Length), what);
                    return;
                }
                Log(what + " -> 404");
                http.Response.StatusCode = 404;
            }
            catch (Exception e)
            {
                Log(what + " -> 500 " + e);
                if (!http.Response.HasStarted) http.Response.StatusCode = 500;
            }
        }

        async Task ServeApi(HttpContext http, string path, Type apiType, string what)
        {
            string body;
            using (var reader = new StreamReader(http.Request.Body, Encoding.UTF8))
                body = await reader.ReadToEndAsync();
            var form = Wire.ParseForm(body);

            var user = users.ByToken(http.Request.Headers["X-BRAROVIK-BCITY-TOKEN"].ToString());
            string data;
            form.TryGetValue("data", out data);
            Dictionary<string, object> tree = null;
            string key = null;
            if (form.TryGetValue("debug", out var debug) && debug == "dontEncrypt")
            {
                tree = Json.Parse(data ?? "{}") as Dictionary<string, object>;
                key = user != null && !Game.UsesDefaultKey(apiType) ? user.key : Cipher.DEFAULT_NETWORKHASH;
            }
            else if (data != null)
            {
                // The client encrypts with the user's key, or the default key for [UseDefaultKey]
                // apis and before it has a key: the key that opens the request names the user.
                var candidates = new List<KeyValuePair<string, User>>();
                if (user != null) candidates.Add(new KeyValuePair<string, User>(user.key, user));
                candidates.Add(new KeyValuePair<string, User>(Cipher.DEFAULT_NETWORKHASH, null));
                candidates.AddRange(users.All().Where(u => u != user).Select(u => new KeyValuePair<string, User>(u.key, u)));
                foreach (var c in candidates)
                {
                    if (Wire.TryOpen(data, c.Key, out tree))
                    {
                        key = c.Key;
                        if (user == null) user = c.Value;
                        break;
                    }
                }
            }
            if (tree == null)
            {
                Log(what + " -> 400 (no data that opens)");
                http.Response.StatusCode = 400;
                return;
            }

            var request = new ApiRequest(this, path, apiType, tree, user);
            var result = handlers.Handle(request);

            var envelope = new Dictionary<string, object>
            {
                { "time", Wire.UnixTime(DateTime.UtcNow) },
                { "version", 1 },
            };
            if (result.response != null) envelope["response"] = result.response;
            if (result.error != null) envelope["error"] = result.error;
            if (result.assetVersion != null) envelope["assetVersion"] = result.assetVersion;
            if (result.currentGold >= 0) envelope["currentGold"] = result.currentGold;
            if (result.actions != null) envelope["actions"] = result.actions;

            var packed = Wire.Pack(envelope);
            var unreadable = Check(apiType, packed);
            http.Response.StatusCode = 200;
            http.Response.ContentType = "text/plain; charset=utf-8";
            http.Response.Headers["X-SIGNATURE"] = Wire.Sign(packed);
            foreach (var h in result.headers) http.Response.Headers[h.Key] = h.Value;
            await http.Response.WriteAsync(Wire.Seal(packed, key));
            Log(what + " -> 200 " + (request.user != null ? "user " + request.user.id : "no user") + (result.note != null ? " " + result.note : "") + unreadable);
        }

        /// <summary>Reads a response back as the client will, into ApiResponse&lt;T&gt; of the Api's T, so
        /// a response the client cannot read shows in the log.</summary>
        static string Check(Type apiType, byte[] packed)
        {
            var envelope = Game.ResponseEnvelope(apiType);
            if (envelope == null || !Game.canDeserialize) return "";
            try
            {
                Game.ObjDeserialize(envelope, President.MsgPack.Deserialize(packed));
                return "";
            }
            catch (Exception e)
            {
                return " [not readable as " + envelope.GetGenericArguments()[0].Name + ": " + e.GetType().Name + ": " + e.Message + "]";
            }
        }

        /// <summary>GET /assets/4.5/{platform}/{dir}/{file}, as SingleAssetBundleHolder.Decompress reads the
        /// downloaded file: a def ("Def" directory, an encrypted location) is the asset key's cipher over zlib
        /// over msgpack of its records; any other file, data/assets/{dir}/{file} (data/assets/_blank for one
        /// that is not there) under zlib.</summary>
        async Task ServeAsset(HttpContext http, string rest, string what)
        {
            var parts = rest.Split('/');
            if (parts.Length >= 4)
            {
                var dir = parts[2];
                var file = string.Join("/", parts.Skip(3));
                if (dir == "Def")
                {
                    var def = master.Get(file);
                    if (def != null)
                    {
                        Log(what + " -> 200 def " + def.slug);
                        http.Response.ContentType = "application/octet-stream";
                        await http.Response.Body.WriteAsync(Wire.SealAsset(def.packed));
                        return;
                    }
                }
                var root = Path.Combine(dataDirectory, "assets");
                var path = Path.GetFullPath(Path.Combine(root, dir, file));
                // Missing art is a blank placeholder: a file that is not there is answered with
                // data/assets/_blank, when the data holds one.
                var blank = Path.Combine(root, "_blank");
                var served = path.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(path) ? path : File.Exists(blank) ? blank : null;
                if (served != null)
                {
                    Log(what + " -> 200 " + (served == blank ? "blank" : "file"));
                    http.Response.ContentType = "application/octet-stream";
                    await http.Response.Body.WriteAsync(Wire.Compress(File.ReadAllBytes(served)));
                    return;
                }
            }
            Log(what + " -> 404");
            http.Response.StatusCode = 404;
        }

        /// <summary>GET /ajax/defs/{slug}: the def as DefTypes.EntryRemote reads it: base64 of the default
        /// key's cipher over zlib over msgpack of {response: [records]}.</summary>
        async Task ServeRemoteDef(HttpContext http, string slug, string what)
        {
            var def = master.Get(slug);
            if (def == null)
            {
                Log(what + " -> 404");
                http.Response.StatusCode = 404;
                return;
            }
            var packed = Wire.Pack(new Dictionary<string, object> { { "response", def.records } });
            Log(what + " -> 200 def " + def.slug);
            http.Response.ContentType = "text/plain; charset=utf-8";
            await http.Response.WriteAsync(Wire.Seal(packed, Cipher.DEFAULT_NETWORKHASH));
        }
    }
}

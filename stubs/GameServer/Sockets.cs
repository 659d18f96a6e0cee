// Stand-in for the game's server: the socket of the rooms (a visited city, an attack, a multiplay area,
// a matching) that the client's MsgStream opens. A bind api gives a token for a room; the socket brings
// it back in its Cookie ("token=...;"), is answered with a ConnectionMsg, and then carries the room's
// messages both ways. Each frame is a Msg as MsgStream reads it: msgpack, zlib, the user's key's cipher.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Decompression.Zlib;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
    public class Sockets
    {
        public const string PATH = "/socket";

        /// <summary>MsgType values (the field "c" of a Msg).</summary>
        public const int CONNECTION = 1, ACTION = 4, REFRESH = 5, COMPLETE_MATCHING = 6, SOCIAL_ROOM = 7, MULTI_ROOM = 8,
            SOCIAL_LEAVE = 9, MULTI_LEAVE = 10, LOG_MESSAGES = 12, MESSAGE_JOIN_SOCIAL = 13, MESSAGE_JOIN_MULTI = 14, USER = 15,
            MESSAGE_JOIN_ATTACK = 16;

        public class Member
        {
            public User user;
            public string room;
            public WebSocket socket;
            public readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        }

        class Binding
        {
            public User user;
            public string room;
        }

        readonly Server m_server;
        readonly object m_lock = new object();
        readonly Dictionary<string, Binding> m_bindings = new Dictionary<string, Binding>();
        readonly List<Member> m_members = new List<Member>();

        /// <summary>A member's socket is open in its room (after its ConnectionMsg).</summary>
        public event Action<Member> OnJoin = m => { };
        /// <summary>A member's socket closed.</summary>
        public event Action<Member> OnLeave = m => { };
        /// <summary>A Msg the client sent (its object tree).</summary>
        public event Action<Member, Dictionary<string, object>> OnReceive = (m, msg) => { };

        public Sockets(Server server)
        {
            m_server = server;
        }

        /// <summary>The url the client opens (MsgSettingModel.urls): this server, on 127.0.0.1.</summary>
        public string url { get { return "ws://127.0.0.1:" + m_server.port + PATH; } }

        /// <summary>A token for the user's socket in the room, as a bind api answers it.</summary>
        public string Bind(User user, string room)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            lock (m_lock) m_bindings[token] = new Binding { user = user, room = room };
            return token;
        }

        /// <summary>The MsgSettingModel of a binding: the urls and the token.</summary>
        public Dictionary<string, object> Setting(User user, string room)
        {
            return new Dictionary<string, object>
            {
                { "urls", new List<object> { url } },
                { "token", Bind(user, room) },
            };
        }

        /// <summary>The users with an open socket in the room.</summary>
        public List<User> Users(string room)
        {
            lock (m_lock) return m_members.Where(m => m.room == room).Select(m => m.user).Distinct().ToList();
        }

        /// <summary>The room of the user's newest open socket, or null.</summary>
        public string RoomOf(User user)
        {
            lock (m_lock) return m_members.LastOrDefault(m => m.user == user)?.room;
        }

        /// <summary>Sends a Msg to every member of the room (except one, when given).</summary>
        public void Send(string room, Dictionary<string, object> msg, User except = null)
        {
            List<Member> to;
            lock (m_lock) to = m_members.Where(m => m.room == room && m.user != except).ToList();
            foreach (var m in to) _ = SendAsync(m, msg);
        }

        /// <summary>Sends a Msg to the user's sockets in the room.</summary>
        public void SendTo(User user, string room, Dictionary<string, object> msg)
        {
            List<Member> to;
            lock (m_lock) to = m_members.Where(m => m.room == room && m.user == user).ToList();
            foreach (var m in to) _ = SendAsync(m, msg);
        }

        public static Dictionary<string, object> Msg(int c, params object[] kv)
        {
            var d = new Dictionary<string, object> { { "c", c } };
            for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        async Task SendAsync(Member m, Dictionary<string, object> msg)
        {
            var frame = Cipher.EncryptRJ128Byte(m.user.key, Cipher.DEFAULT_IV_128, ZlibStreamUtil.CompressBuffer(Wire.Pack(msg)));
            await m.sendLock.WaitAsync();
            try
            {
                if (m.socket.State == WebSocketState.Open)
                    await m.socket.SendAsync(new ArraySegment<byte>(frame), WebSocketMessageType.Binary, true, CancellationToken.None);
            }
            catch (Exception)
            {
                // The socket is closing: its reader ends the membership.
            }
            finally
            {
                m.sendLock.Release();
            }
        }

        /// <summary>GET /socket with a WebSocket upgrade.</summary>
        public async Task Serve(HttpContext http, Action<string> log)
        {
            var token = Token(http.Request.Headers["Cookie"].ToString());
            Binding binding;
            lock (m_lock) m_bindings.TryGetValue(token ?? "", out binding);
            if (binding == null)
            {
                log("GET " + PATH + " -> 403 (no binding for the token)");
                http.Response.StatusCode = 403;
                return;
            }
            var member = new Member { user = binding.user, room = binding.room, socket = await http.WebSockets.AcceptWebSocketAsync() };
            lock (m_lock) m_members.Add(member);
            log("socket open: user " + member.user.id + " in " + member.room);
            await SendAsync(member, Msg(CONNECTION));
            OnJoin(member);
            try
            {
                var buffer = new byte[16 * 1024];
                while (member.socket.State == WebSocketState.Open)
                {
                    using (var message = new System.IO.MemoryStream())
                    {
                        WebSocketReceiveResult result;
                        do
                        {
                            result = await member.socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                            message.Write(buffer, 0, result.Count);
                        } while (!result.EndOfMessage);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            await member.socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                            break;
                        }
                        Dictionary<string, object> msg = null;
                        try
                        {
                            var bytes = Cipher.DecryptRJ128Byte(member.user.key, Cipher.DEFAULT_IV_128, message.ToArray());
                            msg = President.MsgPack.Deserialize(ZlibStreamUtil.UncompressBuffer(bytes)) as Dictionary<string, object>;
                        }
                        catch (Exception e)
                        {
                            log("socket user " + member.user.id + ": a frame that does not open (" + e.Message + ")");
                        }
                        if (msg != null)
                        {
                            log("socket user " + member.user.id + " in " + member.room + ": msg " + GameServer.Users.Int(msg, "c", 0));
                            OnReceive(member, msg);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The client went away without a close.
            }
            finally
            {
                lock (m_lock) m_members.Remove(member);
                log("socket closed: user " + member.user.id + " in " + member.room);
                OnLeave(member);
            }
        }

        static string Token(string cookie)
        {
            foreach (var part in cookie.Split(';'))
            {
                var kv = part.Trim();
                if (kv.StartsWith("token=")) return kv.Substring("token=".Length);
            }
            return null;
        }
    }
}

// Plain stand-in of the game's server: a small HTTP server on 127.0.0.1 answering the five POST
// routes HttpData calls, from what was posted to it (users, saved stores, names, rank reports kept
// in memory for the server's lifetime). Bodies and answers are plain JSON (the client's
// AES.HttpDecrypt is a pass-through).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LitJson;

namespace Stubs
{
    public sealed class GameServer
    {
        const string BasePath = "/game";
        const int RankRows = 50;

        sealed class User { public string uid, name, metadata = "{}"; public bool ranked; public int level, power; public long reportSeq; }

        readonly HttpListener listener;
        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly object gate = new object();
        int nextUid = 10001;
        long reportSeq;

        /// <summary>Base url for MySettings.Report_Server_Url, e.g. "http://127.0.0.1:40123/game".</summary>
        public string Url { get; }

        GameServer(HttpListener l, int port) { listener = l; Url = "http://127.0.0.1:" + port + BasePath; }

        /// <summary>Starts a server on a free loopback port.</summary>
        public static GameServer Start()
        {
            for (int attempt = 0; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { l.Start(); }
                catch (HttpListenerException) when (attempt < 10) { l.Close(); continue; }
                var server = new GameServer(l, port);
                Task.Run(server.Serve);
                return server;
            }
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; } // stopped
                _ = Task.Run(() =>
                {
                    try { Handle(ctx); }
                    catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
                });
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            int status; string answer;
            string path = ctx.Request.Url.AbsolutePath;
            if (!path.StartsWith(BasePath + "/", StringComparison.Ordinal)) { status = 404; answer = Error("no such route"); }
            else if (ctx.Request.HttpMethod != "POST") { status = 405; answer = Error("POST only"); }
            else
            {
                JsonData body = ReadBody(ctx.Request, out string bad);
                if (body == null) { status = 400; answer = Error(bad); }
                else
                {
                    try { lock (gate) status = Route(path.Substring(BasePath.Length), body, out answer); }
                    catch (Exception ex) { status = 500; answer = Error(ex.Message); }
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static JsonData ReadBody(HttpListenerRequest req, out string bad)
        {
            bad = null;
            try
            {
                JsonData data = JsonMapper.ToObject(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd());
                if (data != null && data.IsObject) return data;
            }
            catch (Exception) { }
            bad = "body is not a JSON object";
            return null;
        }

        int Route(string route, JsonData body, out string answer)
        {
            string uid = Text(body, "uid");
            if (route == "/user/login.do")
            {
                if (!users.TryGetValue(uid ?? "", out User u))
                {
                    if (string.IsNullOrEmpty(uid)) { do uid = (nextUid++).ToString(); while (users.ContainsKey(uid)); }
                    u = new User { uid = uid, name = "Player" + uid };
                    users[uid] = u;
                }
                answer = Obj(w => { Prop(w, "uid", u.uid); Prop(w, "n", u.name); Prop(w, "metadata", u.metadata); });
                return 200;
            }
            if (route != "/user/saveUserData.do" && route != "/user/changeName.do"
                && route != "/rank/power/get.do" && route != "/rank/power/submit.do")
            { answer = Error("no such route"); return 404; }
            if (uid == null || !users.TryGetValue(uid, out User user)) { answer = Error("unknown uid"); return 404; }
            switch (route)
            {
                case "/user/saveUserData.do":
                    if (!Has(body, "metadata")) { answer = Error("metadata missing"); return 400; }
                    JsonData meta = body["metadata"];
                    // A string is kept as the store text itself; any other value as its JSON text.
                    user.metadata = meta == null ? "null" : meta.IsString ? (string)meta : meta.ToJson();
                    answer = Obj(w => Prop(w, "uid", user.uid));
                    return 200;
                case "/user/changeName.do":
                    string name = Text(body, "name");
                    if (string.IsNullOrEmpty(name)) { answer = Error("name missing"); return 400; }
                    user.name = name;
                    answer = Obj(w => { Prop(w, "uid", user.uid); Prop(w, "n", user.name); });
                    return 200;
                case "/rank/power/submit.do":
                    if (!int.TryParse(Text(body, "level"), out int level) || !int.TryParse(Text(body, "power"), out int power))
                    { answer = Error("level and power must be integers"); return 400; }
                    user.level = level; user.power = power; user.ranked = true; user.reportSeq = ++reportSeq;
                    answer = Obj(w => { Prop(w, "uid", user.uid); w.WritePropertyName("myRank"); w.Write(RankOf(user)); });
                    return 200;
                default: // "/rank/power/get.do"
                    List<User> order = Ranking();
                    answer = Obj(w =>
                    {
                        w.WritePropertyName("rank");
                        w.WriteArrayStart();
                        foreach (User r in order.Take(RankRows))
                        {
                            w.WriteObjectStart();
                            w.WritePropertyName("lv"); w.Write(r.level);
                            Prop(w, "n", r.name);
                            w.WritePropertyName("p"); w.Write(r.power);
                            w.WriteObjectEnd();
                        }
                        w.WriteArrayEnd();
                        w.WritePropertyName("myRank"); w.Write(RankOf(user));
                    });
                    return 200;
            }
        }

        // Highest power first, then highest level, then the earlier report.
        List<User> Ranking() => users.Values.Where(u => u.ranked)
            .OrderByDescending(u => u.power).ThenByDescending(u => u.level).ThenBy(u => u.reportSeq).ToList();

        /// <summary>1-based place among all reported players; 0 when the player never reported.</summary>
        int RankOf(User u) => u.ranked ? Ranking().IndexOf(u) + 1 : 0;

        static bool Has(JsonData o, string key) => ((System.Collections.IDictionary)o).Contains(key);

        /// <summary>A string or number member as text; null when missing or of another kind.</summary>
        static string Text(JsonData o, string key)
        {
            if (!Has(o, key) || o[key] == null) return null;
            JsonData v = o[key];
            if (v.IsString) return (string)v;
            if (v.IsInt || v.IsLong) return v.ToJson();
            return null;
        }

        static string Obj(Action<JsonWriter> members)
        {
            var w = new JsonWriter();
            w.WriteObjectStart(); members(w); w.WriteObjectEnd();
            return w.ToString();
        }

        static void Prop(JsonWriter w, string key, string value) { w.WritePropertyName(key); w.Write(value); }

        static string Error(string message) => Obj(w => Prop(w, "error", message));
    }
}

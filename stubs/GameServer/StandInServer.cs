// Stand-in for the game's API server and asset CDN: answers the endpoints of APIProxy's table that the game calls, on loopback, from
// in-memory player state, in the envelope APIProxy and BaseProxy read (status, time, asset_version, app_version,
// digest, data), and serves plain static files under /cdn/ from a folder; a zip or bundle that the folder holds as a
// folder of its files is packed into a zip when asked for. Server-side content the client cannot send (login bonus
// sheets, banners, quest/gacha/shop lists, a new player's first holdings) comes from a seed: a JSON file, or a folder
// with one file per key (seed/banners.json is the key "banners"; a subfolder is an object of its files).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    static class JsonNodeExtension
    {
        public static bool IsTrue(this JsonNode node) => node is JsonValue v && (v.ToString() == "true" || v.ToString() == "True" || v.ToString() == "1");
    }

    public partial class StandInServer : IDisposable
    {
        /// <summary>An error reply: the envelope's status (and message, for maintenance).</summary>
        public class ApiError : Exception
        {
            public readonly string Status;
            public ApiError(string status, string message = null) : base(message ?? status) { Status = status; }
        }

        /// <summary>One request: the caller (null before sign-in), its "data" object and the server time (unix ms).</summary>
        public class Call
        {
            public User User;
            public JsonObject Data;
            public long Now;
            public string Str(string key) => Data[key] is JsonValue v ? v.ToString() : string.Empty;
            public long Long(string key) => Data[key] is JsonValue v && long.TryParse(v.ToString(), out long l) ? l : 0;
        }

        public class User
        {
            public int Id;
            public string Uuid, Salt, Session, SakashoToken;
            /// <summary>The platform account (the sign-in SDK's user id) the player signed in with; 0 if none.</summary>
            public long Account;
            public long SessionExpire;
            /// <summary>The player's stored data: profile fields as GetUserData sends them, and the lists (chara, item, ...).</summary>
            public JsonObject D;
            public readonly Dictionary<string, string> Replies = new Dictionary<string, string>();
            /// <summary>Sessions this player had before the current one (signed in again, here or on another device).</summary>
            public readonly HashSet<string> OldSessions = new HashSet<string>();
            public JsonArray List(string key) => D[key] as JsonArray ?? (JsonArray)(D[key] = new JsonArray());
        }

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        const long SessionLifetime = 24L * 60 * 60 * 1000;
        static readonly string[] OpenApis = { "CreateUUID", "CreateSession", "ActivateDevice", "GetStaticData" };

        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        readonly Dictionary<string, (string name, Func<Call, JsonObject> handler)> routes = new Dictionary<string, (string, Func<Call, JsonObject>)>();
        readonly List<User> users = new List<User>();
        Thread thread;

        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port;
        public string CdnDir { get; }
        public JsonObject Seed { get; }
        /// <summary>asset_version.file_list: the asset version folder under the CDN folder.</summary>
        public string FileList { get; set; }
        /// <summary>asset_version.master.</summary>
        public int MasterVersion { get; set; } = 1;
        /// <summary>app_version.required; empty asks for no update.</summary>
        public string RequiredAppVersion { get; set; } = string.Empty;
        /// <summary>app_version.latest; null answers the version the request carries.</summary>
        public string LatestAppVersion { get; set; }
        /// <summary>When set, every API call answers errors.maintenance with this message.</summary>
        public string Maintenance { get; set; }
        /// <summary>The next this-many API calls get an empty reply, as when the connection is lost.</summary>
        public int DropCalls { get; set; }

        public StandInServer(string cdnDir = null, int port = 0, string seedPath = null)
        {
            CdnDir = Path.GetFullPath(string.IsNullOrEmpty(cdnDir) ? "." : cdnDir);
            Port = port;
            Seed = ReadSeed(seedPath) as JsonObject ?? new JsonObject();
            FileList = Directory.Exists(CdnDir) ? Directory.GetDirectories(CdnDir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).LastOrDefault() ?? string.Empty : string.Empty;
            AddRoutes();
            foreach (JsonObject u in (Seed["users"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()) Merge(NewUser().D, u);
        }

        public void Start()
        {
            if (Port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        public void Stop()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        public void Dispose() => Stop();

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                if (path.StartsWith("/cdn/"))
                {
                    ServeFile(ctx, Uri.UnescapeDataString(path.Substring(5)));
                    return;
                }
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                string reply;
                lock (gate) reply = Answer(path, ParseRequest(body));
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = reply.Length == 0 || routes.ContainsKey(path) ? 200 : 404;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("game server stand-in: " + e);
                try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
            }
        }

        static JsonNode ReadSeed(string path)
        {
            if (Directory.Exists(path))
            {
                var seed = new JsonObject();
                foreach (string dir in Directory.GetDirectories(path)) seed[Path.GetFileName(dir)] = ReadSeed(dir);
                foreach (string file in Directory.GetFiles(path, "*.json")) seed[Path.GetFileNameWithoutExtension(file)] = ReadSeed(file);
                return seed;
            }
            return !string.IsNullOrEmpty(path) && File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) : null;
        }

        void ServeFile(HttpListenerContext ctx, string relative)
        {
            string file = Path.GetFullPath(Path.Combine(CdnDir, relative));
            bool inside = file.StartsWith(CdnDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            string folder = Path.ChangeExtension(file, null);
            if (!inside || !File.Exists(file) && !Directory.Exists(folder))
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            byte[] bytes = File.Exists(file) ? File.ReadAllBytes(file) : Pack(folder);
            ctx.Response.ContentType = "application/octet-stream";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>A folder's files as a zip, each under its path inside the folder.</summary>
        static byte[] Pack(string folder)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    using (Stream entry = zip.CreateEntry(Path.GetRelativePath(folder, f).Replace('\\', '/')).Open(), source = File.OpenRead(f)) source.CopyTo(entry);
            return stream.ToArray();
        }

        /// <summary>The JSON object APIProxy builds (APICallCtrl posts it as the raw body).</summary>
        static JsonObject ParseRequest(string body)
        {
            try { return JsonNode.Parse(body) as JsonObject ?? new JsonObject(); }
            catch (Exception) { return new JsonObject(); }
        }

        string Answer(string path, JsonObject request)
        {
            if (DropCalls > 0)
            {
                DropCalls--;
                return string.Empty;
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var envelope = new JsonObject
            {
                ["status"] = "0",
                ["time"] = now,
                ["asset_version"] = new JsonObject { ["master"] = MasterVersion, ["file_list"] = FileList },
                ["app_version"] = new JsonObject { ["required"] = RequiredAppVersion, ["latest"] = LatestAppVersion ?? (request["version"]?.ToString() ?? string.Empty) },
                ["digest"] = new JsonObject { ["older"] = string.Empty, ["latest"] = string.Empty },
                ["data"] = new JsonObject(),
            };
            User user = null;
            string transaction = request["transaction_id"]?.ToString();
            try
            {
                if (Maintenance != null) throw new ApiError("errors.maintenance", Maintenance);
                if (!routes.TryGetValue(path, out var route)) throw new ApiError("errors.api.notfound");
                if (!OpenApis.Contains(route.name))
                {
                    string session = request["session"]?.ToString();
                    user = users.FirstOrDefault(u => !string.IsNullOrEmpty(session) && u.Session == session);
                    if (user == null) throw new ApiError(users.Any(u => u.OldSessions.Contains(session ?? string.Empty)) ? "errors.session.changed" : "errors.session.invalid");
                    if (user.SessionExpire < now) throw new ApiError("errors.session.expired");
                    // A retry resends the same transaction_id: it gets the reply the first attempt got.
                    if (!string.IsNullOrEmpty(transaction) && user.Replies.TryGetValue(transaction, out string earlier)) return earlier;
                }
                envelope["data"] = route.handler(new Call { User = user, Data = request["data"] as JsonObject ?? new JsonObject(), Now = now }) ?? new JsonObject();
            }
            catch (ApiError e)
            {
                envelope["status"] = e.Status;
                if (e.Message != e.Status) envelope["message"] = e.Message;
            }
            string reply = envelope.ToJsonString(JsonOptions);
            if (user != null && !string.IsNullOrEmpty(transaction)) user.Replies[transaction] = reply;
            return reply;
        }

        void Route(string name, string path, Func<Call, JsonObject> handler) => routes["/api/" + path] = (name, handler);

        User NewUser()
        {
            var user = new User { Id = users.Count + 1, Uuid = Guid.NewGuid().ToString("N"), Salt = Guid.NewGuid().ToString("N").Substring(0, 16) };
            user.D = NewUserData(user);
            users.Add(user);
            return user;
        }

        void OpenSession(User user, long now)
        {
            if (user.Session != null) user.OldSessions.Add(user.Session);
            user.Session = Guid.NewGuid().ToString("N");
            user.SessionExpire = now + SessionLifetime;
        }

        JsonObject AuthReply(User user, bool withUuid)
        {
            var reply = new JsonObject { ["session"] = user.Session, ["session_expire"] = user.SessionExpire, ["user_id"] = user.Id, ["salt"] = user.Salt };
            if (withUuid) reply["uuid"] = user.Uuid;
            return reply;
        }

        static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

        /// <summary>A JSON number as a long (null when absent or not a number), whatever CLR type the node holds.</summary>
        static long? Ln(JsonNode node) => node is JsonValue v && long.TryParse(v.ToString(), out long l) ? l : null;
        static int? In(JsonNode node) => (int?)Ln(node);

        /// <summary>The seed's value for key (a deep copy), or the fallback.</summary>
        JsonNode FromSeed(string key, JsonNode fallback) => Seed[key]?.DeepClone() ?? fallback;
    }
}

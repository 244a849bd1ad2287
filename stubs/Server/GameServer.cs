// Stands in for the game's server: a small HTTP server on 127.0.0.1 for the endpoints the game calls
// (APIs.cs, APIRequest*.cs, MasterDataService.cs) and its content files. Each endpoint works on the
// in-memory state below and on one data file (data.json) in its plainest form:
//   check_startup  the settings checkstartup answers with;
//   force_update   {active, url}: while active, checkstartup answers 426 with is_force_update and
//                  the url as action instead;
//   master_data    rows as sync_master_data sends them ({type: a MasterTypeEnum name, action: UPDATE
//                  or DELETE, id, data}); a row's version is its position (1, 2, ...), so new rows
//                  go at the end;
//   gifts          {version, type: USER_INFO, action: UPDATE, data: {field, param}} for
//                  sync_server_data;
//   resources      {id, action: INSERT or DELETE, type, file} for sync_resource, versioned by position
//                  like master_data; each file lies in the folder "resource" beside the data file and
//                  is served at /resource/<file> with the lower-case hex MD5 of its bytes as checksum.
// Bodies travel encrypted with SecurityService and the API key, both ways (a plain JSON request body
// is read as it is); a reply is the envelope APIResponse reads: status "200" with data, or another
// status with message. Sessions come from getsession: the sig is the hex SHA-256 of user id + device
// id + API key. Every endpoint but checkstartup, getuserid and getsession refuses a request without a
// valid x-sessionid (status "401"); sync_master_data, whose reader looks at no status, also fails its
// refusals at the HTTP level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer : IDisposable
{
    /// <summary>One request received: its path, its body decrypted (null for a GET), its x-sessionid.</summary>
    public class Request
    {
        public string Path;
        public string Body;
        public string Session;
    }

    /// <summary>A registered device: the user id and invite code issued to it, the codes it used.</summary>
    public class User
    {
        public string UserId;
        public string DeviceId;
        public string InviteCode;
        public HashSet<string> UsedCodes = new HashSet<string>();
    }

    public string Url { get; private set; }
    /// <summary>The data file as loaded; a change takes effect at the next request.</summary>
    public JsonObject Data;
    /// <summary>Rows per page of sync_master_data and sync_resource.</summary>
    public int PageSize = 50;
    public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
    /// <summary>Session id to user id.</summary>
    public readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
    /// <summary>Session id to the push token sent with it.</summary>
    public readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
    /// <summary>User id to the bodies of sync_app_data, in order.</summary>
    public readonly Dictionary<string, List<string>> AppData = new Dictionary<string, List<string>>();

    private static readonly JsonSerializerOptions Readable = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    private readonly List<Request> log = new List<Request>();
    private readonly HttpListener listener = new HttpListener();
    private readonly string contentFolder;

    public List<Request> Requests
    {
        get { lock (log) return new List<Request>(log); }
    }

    /// <summary>Port 0 picks a free one; the data file defaults to data.json beside the program.</summary>
    public static GameServer Start(int port, string dataFile = null)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        return new GameServer(port, dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
    }

    public static void Main(string[] args)
    {
        GameServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 5080, args.Length > 1 ? args[1] : null);
        Console.WriteLine("Server stand-in on " + server.Url);
        Thread.Sleep(Timeout.Infinite);
    }

    public static string Sig(string userId, string deviceId)
    {
        return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(userId + deviceId + ApiKey.Get())));
    }

    private GameServer(int port, string dataFile)
    {
        Data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
        contentFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "resource");
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    public void Dispose()
    {
        Stop();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Handle(ctx);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                ctx.Response.StatusCode = 500;
            }
            ctx.Response.Close();
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
        string session = ctx.Request.Headers["x-sessionid"] ?? "";
        string body = null;
        if (ctx.Request.HttpMethod == "POST")
        {
            string text = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            body = text.TrimStart().StartsWith("{") ? text : SecurityService.DecryptStringFromBase64(text, ApiKey.Get());
        }
        lock (log) log.Add(new Request { Path = path, Body = body, Session = session });
        Console.WriteLine(ctx.Request.HttpMethod + " " + path);

        if (body == null)
        {
            string file = path.StartsWith("/resource/") ? Path.Combine(contentFolder, path.Substring(10)) : "";
            if (!File.Exists(file))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.OutputStream.Write(File.ReadAllBytes(file));
            return;
        }

        JsonObject req = null;
        try
        {
            req = JsonNode.Parse(body) as JsonObject;
        }
        catch (Exception)
        {
        }
        JsonObject reply = req == null ? Refuse("400", "bad request") : Answer(path, req, body, session);
        if (reply == null)
        {
            ctx.Response.StatusCode = 404;
            return;
        }
        if (path == "/api/data/sync_master_data" && (string)reply["status"] != "200")
            ctx.Response.StatusCode = 401;
        ctx.Response.ContentType = "text/plain";
        ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes(SecurityService.EncryptStringToBase64(reply.ToJsonString(Readable), ApiKey.Get())));
    }

    private JsonObject CheckStartup()
    {
        JsonNode update = Data["force_update"];
        if (update != null && (bool)update["active"])
            return new JsonObject { ["status"] = "426", ["is_force_update"] = true, ["action"] = Text(update.AsObject(), "url"), ["message"] = "update required" };
        return Ok(Data["check_startup"].DeepClone());
    }

    private JsonObject GetUserId(JsonObject req)
    {
        string device = Text(req, "android_id") ?? "";
        User user = Users.Values.FirstOrDefault(u => u.DeviceId == device);
        if (user == null)
        {
            user = new User { UserId = (100001 + Users.Count).ToString(), DeviceId = device, InviteCode = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant() };
            Users[user.UserId] = user;
        }
        return Ok(new JsonObject { ["user_id"] = user.UserId, ["invite_code"] = user.InviteCode });
    }

    private JsonObject GetSession(JsonObject req)
    {
        User user;
        if (!Users.TryGetValue(Text(req, "user_id") ?? "", out user) || !string.Equals(Text(req, "sig"), Sig(user.UserId, user.DeviceId), StringComparison.OrdinalIgnoreCase))
            return Refuse("403", "unknown user or wrong sig");
        string session = Guid.NewGuid().ToString("N");
        Sessions[session] = user.UserId;
        return Ok(new JsonObject { ["session_id"] = session });
    }

    private JsonObject Answer(string path, JsonObject req, string body, string session)
    {
        switch (path)
        {
            case "/api/system/checkstartup":
                return CheckStartup();
            case "/api/user/getuserid":
                return GetUserId(req);
            case "/api/system/getsession":
                return GetSession(req);
        }
        string userId;
        if (!Sessions.TryGetValue(session, out userId))
            return Refuse("401", "invalid session");
        switch (path)
        {
            case "/api/system/addtoken":
                Tokens[session] = Text(req, "token");
                return Ok(null);
            case "/api/data/sync_master_data":
                return Ok(Page(Data["master_data"].AsArray(), Number(req, "segment_key"), "master_data", "data", row => row.DeepClone()));
            case "/api/data/sync_app_data":
                List<string> list;
                if (!AppData.TryGetValue(userId, out list))
                    AppData[userId] = list = new List<string>();
                list.Add(body);
                return Ok(null);
            case "/api/data/sync_server_data":
                return Gifts(Number(req, "version"));
            case "/api/data/sync_resource":
                return Ok(Page(Data["resources"].AsArray(), Number(req, "segment_key"), "resource_data", "resource", ResourceRow));
            case "/api/invitation/input_code":
                return InputCode(Users[userId], Text(req, "invite_code"));
            case "/api/purchase/verify_purchase_ios":
                return Refuse("400", "invalid receipt");
        }
        return null;
    }

    private JsonObject Gifts(long version)
    {
        JsonArray gifts = new JsonArray();
        long latest = version;
        foreach (JsonNode gift in Data["gifts"].AsArray())
        {
            long v = (long)gift["version"];
            if (v > version)
            {
                gifts.Add(gift.DeepClone());
                latest = Math.Max(latest, v);
            }
        }
        return Ok(new JsonObject { ["server_data"] = gifts, ["version"] = latest });
    }

    /// <summary>A code is the invite code of another user, taken once per user; the reward is the
    /// item of the first SerialCodeReward row of the master data.</summary>
    private JsonObject InputCode(User user, string code)
    {
        User owner = Users.Values.FirstOrDefault(u => string.Equals(u.InviteCode, code, StringComparison.OrdinalIgnoreCase));
        if (owner == null || owner == user || !user.UsedCodes.Add(owner.InviteCode))
            return Refuse("400", "invalid code");
        JsonNode reward = Data["master_data"].AsArray().First(row => (string)row["type"] == "SerialCodeReward")["data"];
        return Ok(new JsonObject { ["item_id"] = reward["item_id"].DeepClone(), ["item_num"] = reward["item_num"].DeepClone() });
    }

    /// <summary>The rows after the given version, PageSize at a time; segment_key is the version of
    /// the last row sent.</summary>
    private JsonObject Page(JsonArray rows, long version, string listKey, string totalName, Func<JsonNode, JsonNode> wire)
    {
        int start = (int)Math.Clamp(version, 0, rows.Count);
        int end = Math.Min(start + PageSize, rows.Count);
        JsonArray page = new JsonArray();
        for (int i = start; i < end; i++)
            page.Add(wire(rows[i]));
        return new JsonObject
        {
            [listKey] = page,
            [totalName + "_total"] = rows.Count - start,
            ["remain_" + totalName + "_total"] = rows.Count - end,
            ["page_size"] = end - start,
            ["data_size"] = PageSize,
            ["segment_key"] = end,
            ["end_of_data"] = end == rows.Count,
        };
    }

    private JsonNode ResourceRow(JsonNode row)
    {
        JsonObject r = row.DeepClone().AsObject();
        string file = Text(r, "file");
        if (file != null)
        {
            r.Remove("file");
            string path = Path.Combine(contentFolder, file);
            string checksum = File.Exists(path) ? Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(path))) : "";
            r["resource_file"] = new JsonArray(new JsonObject { ["url"] = file, ["checksum"] = checksum });
        }
        return r;
    }

    private static JsonObject Ok(JsonNode data)
    {
        return new JsonObject { ["status"] = "200", ["data"] = data ?? new JsonObject() };
    }

    private static JsonObject Refuse(string status, string message)
    {
        return new JsonObject { ["status"] = status, ["message"] = message };
    }

    /// <summary>A string value as it is, a number as its text, null when absent.</summary>
    private static string Text(JsonObject o, string key)
    {
        JsonNode n = o[key];
        string s;
        if (n == null)
            return null;
        return n is JsonValue && n.AsValue().TryGetValue(out s) ? s : n.ToJsonString();
    }

    private static long Number(JsonObject o, string key)
    {
        long n;
        return long.TryParse(Text(o, key), out n) ? n : 0;
    }
}

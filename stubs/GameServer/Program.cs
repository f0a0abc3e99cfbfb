// Stands in for the game's servers: the login server (accounts, server list, notice), the game server
// (roles, character creation, entering with the saved PlayerSaveInfo, a reply of the right type to
// every request, the pushes the client handles), the chat server and the HTTP server of the version
// and update files. Listens on 127.0.0.1 only.
// URLs: ws://127.0.0.1:<port>/login, /game?userID=<id>, /chat?userID=<id>; http://127.0.0.1:<port>/version/<file>.
// Frames: one text frame per message, {"type":"<message class name>","data":{<public fields>}}.
// Accounts, roles and saves are kept as JSON files in the data folder. Purchases are never paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    class Account
    {
        public string userID;
        public string password;
        public string roleId = "";
        public bool gm;     // set by the server's operator: the GM consoles' commands work for this account (Gm.cs)
    }

    class Session
    {
        public WebSocket socket;
        public string path;
        public string userID;
        public SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
    }

    static readonly string[] unpaid = { "PayMsg", "IABSuccessMsg", "testPaySuccess" };
    static readonly object gate = new object();
    static readonly List<Session> sessions = new List<Session>();
    static Dictionary<string, Type> replyTypes;
    static Dictionary<string, Account> accounts;
    static readonly Dictionary<string, int> tokens = new Dictionary<string, int>();
    static HttpListener listener;
    static string dataFolder, versionFolder;

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        Start(port, args.Length > 1 ? args[1] : "server-data", args.Length > 2 ? args[2] : "Assets/Resources/Version");
        Console.WriteLine("GameServer on 127.0.0.1:" + port + ", Enter stops it");
        if (Console.ReadLine() == null)
            Thread.Sleep(Timeout.Infinite);
        Stop();
    }

    /// <summary>Starts listening; data (accounts, roles) is kept in dataFolder, /version/ files come from versionFolder.</summary>
    public static void Start(int port, string dataFolder, string versionFolder = null)
    {
        GameServer.dataFolder = dataFolder;
        GameServer.versionFolder = versionFolder ?? Path.Combine(dataFolder, "version");
        MakeVersionFolder(port);
        Directory.CreateDirectory(Path.Combine(dataFolder, "roles"));
        string accountFile = Path.Combine(dataFolder, "accounts.json");
        accounts = File.Exists(accountFile) ? JsonConvert.DeserializeObject<Dictionary<string, Account>>(File.ReadAllText(accountFile)) : new Dictionary<string, Account>();
        replyTypes = ReplyTypes();
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Accept);
    }

    public static void Stop()
    {
        listener.Stop();
        listener.Close();
        lock (gate)
        {
            foreach (Session s in sessions)
            {
                s.socket.Abort();
            }
            sessions.Clear();
        }
    }

    // request class name -> reply class, from the NetworkManager channels (NetChannel<request, reply>)
    static Dictionary<string, Type> ReplyTypes()
    {
        Dictionary<string, Type> map = new Dictionary<string, Type>();
        IEnumerable<Type> channels = typeof(NetworkManager).GetFields().Select(f => f.FieldType)
            .Concat(new[] { typeof(LoginNetwork).BaseType, typeof(RegisterNetwork).BaseType });
        foreach (Type t in channels.Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(NetChannel<,>)))
        {
            map[t.GetGenericArguments()[0].Name] = t.GetGenericArguments()[1];
        }
        foreach (Type t in typeof(NetworkManager).Assembly.GetTypes().Where(t => t.Name.EndsWith("Reply") && !t.IsNested))
        {
            string request = t.Name.Substring(0, t.Name.Length - 5);
            if (!map.ContainsKey(request))
            {
                map[request] = t;
            }
        }
        return map;
    }

    static async Task Accept()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Handle(ctx));
        }
    }

    static async Task Handle(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath;
        if (ctx.Request.IsWebSocketRequest && (path == "/login" || path == "/game" || path == "/chat"))
        {
            Session s = new Session { path = path, userID = ctx.Request.QueryString["userID"] };
            s.socket = (await ctx.AcceptWebSocketAsync(null)).WebSocket;
            lock (gate)
            {
                sessions.Add(s);
            }
            await Serve(s);
            return;
        }
        string file = path.StartsWith("/version/") ? Path.Combine(versionFolder, Uri.UnescapeDataString(path.Substring(9))) : null;
        byte[] update = file != null && !file.Contains("..") ? UpdateFile(Uri.UnescapeDataString(path.Substring(9))) : null;
        if (update != null || (file != null && !file.Contains("..") && File.Exists(file)))
        {
            byte[] bytes = update ?? File.ReadAllBytes(file);
            ctx.Response.ContentLength64 = bytes.Length;
            await ctx.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
        }
        else
        {
            ctx.Response.StatusCode = 404;
        }
        ctx.Response.Close();
    }

    static async Task Serve(Session s)
    {
        byte[] buffer = new byte[8192];
        MemoryStream frame = new MemoryStream();
        try
        {
            while (s.socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult r = await s.socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    break;
                }
                frame.Write(buffer, 0, r.Count);
                if (r.EndOfMessage)
                {
                    JObject msg = JObject.Parse(Encoding.UTF8.GetString(frame.ToArray()));
                    frame.SetLength(0);
                    await OnMessage(s, (string)msg["type"], msg["data"] as JObject ?? new JObject());
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("GameServer " + s.path + ": " + e.Message);
        }
        lock (gate)
        {
            sessions.Remove(s);
        }
    }

    static async Task Send(Session s, string type, JObject data)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(new JObject { ["type"] = type, ["data"] = data }.ToString(Formatting.None));
        await s.sendLock.WaitAsync();
        try
        {
            await s.socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
        }
        catch (Exception)
        {
        }
        finally
        {
            s.sendLock.Release();
        }
    }

    static Task Push(Session s, string kind, string data)
    {
        return Send(s, "ReponseServerInfoMsg", new JObject { ["msg"] = kind, ["data"] = data });
    }

    static async Task OnMessage(Session s, string type, JObject data)
    {
        if (s.path == "/chat")
        {
            if (type == "BroadcastMsg")
            {
                await Broadcast(s, data);
            }
            return;
        }
        Type replyType;
        replyTypes.TryGetValue(type, out replyType);
        JObject reply = DefaultReply(replyType);
        JObject info = data["info"] as JObject ?? new JObject();
        List<Session> kicked = new List<Session>();
        List<(Session to, string kind, string data)> pushes = new List<(Session, string, string)>();
        lock (gate)
        {
            if (type == "LoginGameServerInfo" && s.userID == null)
            {
                s.userID = (string)info["userID"];
            }
            Account account = s.userID != null ? accounts.Values.FirstOrDefault(a => a.userID == s.userID) : null;
            switch (type)
            {
                case "RegUserMsg":
                    if (accounts.ContainsKey((string)info["username"] ?? ""))
                    {
                        reply["result"] = "exist";
                        break;
                    }
                    account = NewAccount((string)info["username"], (string)info["password"]);
                    reply["userID"] = account.userID;
                    break;
                case "LoginMsg":
                    accounts.TryGetValue((string)info["username"] ?? "", out account);
                    if ((string)data["type"] == "Platform" && account == null)
                    {
                        account = NewAccount((string)info["username"], "");
                    }
                    if (account == null)
                    {
                        reply["result"] = "notexist";
                    }
                    else if ((string)data["type"] != "Platform" && !PasswordMatches(account, (string)info["password"]))
                    {
                        reply["result"] = "passworderror";
                    }
                    else
                    {
                        reply["userID"] = account.userID;
                        reply["roleName"] = account.roleId != "" ? (string)LoadRole(account.roleId)["name"] : "";
                    }
                    break;
                case "VisitorsLoginMsg":
                    string guest = "guest_" + (string)info["mac"];
                    if (!accounts.TryGetValue(guest, out account))
                    {
                        account = NewAccount(guest, "");
                    }
                    reply["userID"] = account.userID;
                    break;
                case "ChangePassword":
                    accounts.TryGetValue((string)info["username"] ?? "", out account);
                    if (account == null)
                    {
                        reply["result"] = "notexist";
                    }
                    else if (!PasswordMatches(account, (string)info["oldpassword"]))
                    {
                        reply["result"] = "passworderror";
                    }
                    else
                    {
                        account.password = Hash((string)info["newpassword"]);
                        SaveAccounts();
                    }
                    break;
                case "RequestServerList":
                    reply["serverlist"] = new JArray(new JObject { ["serverID"] = 1, ["serverName"] = "1服", ["runState"] = 1, ["maintenanceInstructions"] = "" });
                    break;
                case "RequestServerNotice":
                    reply["info"] = "欢迎来到测试服务器。";
                    break;
                case "RequestTonken":
                    reply["token"] = new Random().Next(100000, 1000000);
                    break;
                case "LoginGameServerInfo":
                    if (account == null)
                    {
                        reply["result"] = "notexist";
                        break;
                    }
                    kicked = sessions.Where(o => o != s && o.path == "/game" && o.userID == s.userID).ToList();
                    reply["info"] = account.roleId;
                    break;
                case "SelectRoleEnterGameMsg":
                case "RequestPlayerServerInfo":
                    if (account == null || account.roleId == "")
                    {
                        reply["result"] = "nodata";
                        break;
                    }
                    JObject entering = LoadRole(account.roleId);
                    entering["logintime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    // a new day: the daily counts start again
                    long dayNow = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
                    if ((long?)entering["dailyDay"] != dayNow)
                    {
                        entering["dailyLimitList"] = new JArray();
                        entering["dailyLimitScore"] = 0;
                        entering["daytotalfinishbountynum"] = 0;
                        entering["daytotalfinishbountystarnum"] = 0;
                        entering["eatbunsflag"] = 0;
                        entering["costgolddailyawardfinishflag"] = entering["costgolddailyawardgetflag"] = 0;
                        // the day's bounty stars and KOF kills (the milestone awards' progress) start again with the day's claims
                        entering["daytotalfinishbountynum"] = entering["daytotalfinishbountystarnum"] = entering["kofTeamKill"] = 0;
                        entering["jjcCount"] = entering["jjcBuyCount"] = 0;
                        ArenaRankMail(entering);
                        entering["dailyDay"] = dayNow;
                        SaveRole(account, entering);
                    }
                    Regain(entering);
                    SiegeEntering(account, entering);
                    SaveRole(account, entering);
                    reply["info"] = entering.ToString(Formatting.None);
                    break;
                case "CreatePlayer":
                    string name = (string)info["rolename"];
                    if (account == null || account.roleId != "")
                    {
                        reply["result"] = "roleexist";
                        break;
                    }
                    if (accounts.Values.Any(a => a.roleId != "" && (string)LoadRole(a.roleId)["name"] == name))
                    {
                        reply["result"] = "exist";
                        break;
                    }
                    JObject save = JObject.Parse((string)info["data"] ?? "{}");
                    save["name"] = name;
                    save["sex"] = int.Parse((string)info["sex"] ?? "0");
                    save["mongodbID"] = NewId();
                    save["level"] = 1;
                    save["energy"] = Config()["max_energy"];
                    save["newPlayerGuide"] = (int)GuideStep.Step_Begin;
                    save["campaignProgerss"] = 19999; // campaign stages are numbered from 20000 (CampaignSceneData)
                    save["signingroupid"] = 1;
                    save["dailyDay"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400; // its first day (a second login today keeps the day's counts)
                    save["logintime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(); // its creation enters the game
                    GiveStarterCard(save);
                    save["shakemoneylevel"] = 1; // the money tree starts at level 1 (ShakeMoneyPanel reads its level-up rows as level-1)
                    account.roleId = (string)save["mongodbID"];
                    File.WriteAllText(RoleFile(account.roleId), save.ToString());
                    SaveAccounts();
                    reply["info"] = save.ToString(Formatting.None);
                    break;
                case "RequestOtherInfoMsg":
                    // another player's save, looked up by its role id
                    Account other = accounts.Values.FirstOrDefault(a => a.roleId != "" && a.roleId == (string)data["otherMongoID"]);
                    if (other == null)
                    {
                        reply["result"] = "nodata";
                        break;
                    }
                    reply["otherplayer"] = LoadRole(other.roleId);
                    break;
                case "SceneEnterMsg":
                case "SceneEndMsg":
                    if (type == "SceneEndMsg" && (int)(data["sceneType"] ?? 0) != 0)
                    {
                        if ((int)data["sceneType"] == 1) CampaignEnd(account, data, reply);
                        else BossComeOnEnd(account, data, reply);
                        break;
                    }
                    Stage(account, type, data, reply);
                    break;
                case "NewPlayerGuideMsg":
                case "AddGuideInfoMsg":
                    if (account == null || account.roleId == "")
                    {
                        break;
                    }
                    // the tutorial step and the finished guides are kept in the role's save
                    JObject role = LoadRole(account.roleId);
                    if (type == "NewPlayerGuideMsg")
                    {
                        role["newPlayerGuide"] = data["guideID"];
                    }
                    else
                    {
                        ((JArray)(role["guideinfo"] ?? (role["guideinfo"] = new JArray()))).Add(data["guideID"]);
                    }
                    File.WriteAllText(RoleFile(account.roleId), role.ToString());
                    break;
                case "GetSigninMsg":
                    // once a day: the next day's award of the role's sign-in group (SigninData; award 1 money, 2 gold)
                    JObject signer = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
                    JObject group = signer == null ? null : (JObject)JArray.Parse(File.ReadAllText(Path.Combine(versionFolder, "..", "..", "Tables", "SigninData.json"))).FirstOrDefault(r => (int)r["id"] == (int)signer["signingroupid"]);
                    long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    int day = signer == null ? 0 : (int)signer["signinid"] % 30 + 1;
                    string kind = group == null ? null : (int)group["award" + day] == 1 ? "money" : (int)group["award" + day] == 2 ? "gold" : null;
                    if (kind == null || (long)signer["lastsignintime"] / 86400 >= today / 86400)
                    {
                        reply["result"] = "nodata";
                        break;
                    }
                    // a double day (GameConfig signindoubleaward) pays twice to a role at or above its VIP level
                    bool doubled = Config()["signindoubleaward"].Any(r => (int)r["index"] == day && (int)(signer["vipLevel"] ?? 0) >= (int)r["viplevel"]);
                    signer[kind] = (int)signer[kind] + (int)group["num" + day] * (doubled ? 2 : 1);
                    signer["signinid"] = (int)signer["signinid"] + 1;
                    signer["lastsignintime"] = today;
                    File.WriteAllText(RoleFile(account.roleId), signer.ToString());
                    reply["signinid"] = signer["signinid"];
                    reply["signingroupid"] = signer["signingroupid"];
                    reply["lasttime"] = today;
                    reply["getitems"] = new JObject { ["getitems"] = new JArray(new JObject { ["type"] = kind, ["value"] = signer[kind].ToString() }) }.ToString(Formatting.None);
                    break;
                case "GetChapterAwardMsg":
                    // a chapter's star box (ChapterAwardData row of that chapter and star count), once the chapter's stars reach it
                    JObject winner = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
                    string tables = Path.Combine(versionFolder, "..", "..", "Tables");
                    JObject box = (JObject)JArray.Parse(File.ReadAllText(Path.Combine(tables, "ChapterAwardData.json"))).FirstOrDefault(r => (int)r["chapter"] == (int)data["chapterid"] && (int)r["star"] == (int)data["star"]);
                    List<int> chapterScenes = JArray.Parse(File.ReadAllText(Path.Combine(tables, "SceneData.json"))).Where(r => (int)r["chapterType"] == (int)data["chapterid"]).Select(r => (int)r["id"]).ToList();
                    int stars = winner == null ? 0 : ((JArray)(winner["sceneInfos"] ?? new JArray())).Where(i => chapterScenes.Contains((int)i["id"])).Sum(i => System.Numerics.BitOperations.PopCount((uint)(int)i["starIndex"] & 7));
                    // chapterAwards[chapter]: the highest star box taken in that chapter (Player.ChapterAwardInfo)
                    JArray boxes = winner == null ? null : (JArray)(winner["chapterAwards"] ??= new JArray());
                    int chapter = (int)data["chapterid"];
                    if (box == null || stars < (int)box["star"] || (boxes.Count > chapter && (int)boxes[chapter] >= (int)box["star"]))
                    {
                        reply["result"] = "nodata";
                        break;
                    }
                    while (boxes.Count <= chapter) boxes.Add(0);
                    boxes[chapter] = box["star"];
                    winner["money"] = (int)winner["money"] + (int)box["money"];
                    winner["gold"] = (int)winner["gold"] + (int)box["gold"];
                    JArray got = new JArray(new JObject { ["type"] = "money", ["value"] = winner["money"].ToString() }, new JObject { ["type"] = "gold", ["value"] = winner["gold"].ToString() });
                    JArray bag = (JArray)(winner["items"] ??= new JArray());
                    for (int i = 0; i < 5; i++)
                    {
                        if ((int)box["item" + i] == 0) continue;
                        JObject item = (JObject)bag.FirstOrDefault(b => (int)b["id"] == (int)box["item" + i]);
                        if (item == null) bag.Add(item = new JObject { ["id"] = box["item" + i], ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
                        item["curNum"] = (int)item["curNum"] + (int)box["num" + i];
                        got.Add(new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = new JArray(item) }.ToString(Formatting.None) });
                    }
                    File.WriteAllText(RoleFile(account.roleId), winner.ToString());
                    reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
                    break;
                default:
                    if (unpaid.Contains(type))
                    {
                        reply["result"] = "unpaid";
                    }
                    // a mode's requests are handled in its own file: static void On<request class>(Session, Account, JObject data, JObject reply)
                    else if (typeof(GameServer).GetMethod("On" + type, BindingFlags.NonPublic | BindingFlags.Static) is MethodInfo handler)
                    {
                        handler.Invoke(null, new object[] { s, account, data, reply });
                    }
                    else if (!answeredOk.Contains(type))
                    {
                        // no handler: nothing was done, so no goods, prices, counts or dates are given (the client's failure)
                        reply["result"] = "nodata";
                    }
                    break;
            }
        }
        foreach ((Session to, string kind, string text) in pushes)
        {
            await Push(to, kind, text);
        }
        foreach (Session old in kicked)
        {
            await Push(old, "otherdevicelogin", "");
        }
        await Send(s, replyType != null ? replyType.Name : type + "Reply", reply);
        if (type == "LoginGameServerInfo" && (string)reply["result"] == "ok")
        {
            await Push(s, "servertime", new JObject { ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["openServerDay"] = 1 }.ToString(Formatting.None));
            await FriendPushes(s);
        }
    }

    // a story stage: entering costs the stage's energy (SceneInfoData) and gives a token; a won end with that token
    // counts a pass, keeps the best stars and moves the main progress on
    static void Stage(Account account, string type, JObject data, JObject reply)
    {
        int id = (int)data["sceneID"];
        JObject row = (JObject)JArray.Parse(File.ReadAllText(Path.Combine(versionFolder, "..", "..", "Tables", "SceneInfoData.json"))).FirstOrDefault(r => (int)r["id"] == id);
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        reply["sceneID"] = id;
        reply["items"] = "";
        if (role == null || row == null)
        {
            reply["result"] = "nodata";
            return;
        }
        JArray infos = (JArray)(role["sceneInfos"] ??= new JArray());
        JObject info = (JObject)infos.FirstOrDefault(i => (int)i["id"] == id);
        Regain(role);
        if (type == "SceneEnterMsg")
        {
            if ((int)role["level"] < (int)row["limitLevel"]) reply["result"] = "limitlevel";
            else if ((int)role["energy"] < (int)row["energy"]) reply["result"] = "noenergy";
            else if (info != null && (int)info["passNum"] <= 0) reply["result"] = "notimes";
            else
            {
                Spend(role, "energy", (int)row["energy"]);
                tokens[account.roleId] = new Random().Next(1, int.MaxValue);
                reply["token"] = tokens[account.roleId];
                reply["items"] = RollStageDrops(account, row);
            }
        }
        else if ((int)data["victory"] != 1)
        {
            // a lost stage counts nothing; the client reads any result but "ok" as the defeat
            tokens.Remove(account.roleId);
            reply["result"] = "fail";
        }
        else if (tokens.Remove(account.roleId, out int token) && token == (int)data["token"])
        {
            if (info == null)
            {
                infos.Add(info = new JObject { ["id"] = id, ["passNum"] = (int)row["passtimes"], ["starIndex"] = 0, ["intraday_buy_count"] = 0 });
            }
            info["passNum"] = (int)info["passNum"] - 1;
            info["starIndex"] = (int)info["starIndex"] | (int)data["starIndex"];
            role["mainProgerss"] = Math.Max((int)role["mainProgerss"], id);
            SetDaily(role, "passPost", Daily(role, "passPost") + 1);
            HolidayStagesPassed(account, role, 1);
            reply["items"] = GiveStageDrops(account, role);
            reply["addExp"] = StagePay(role);
        }
        File.WriteAllText(RoleFile(account.roleId), role.ToString());
        reply["energy"] = role["energy"];
        reply["money"] = role["money"];
        reply["mainProgerss"] = role["mainProgerss"];
        reply["passNum"] = info != null ? info["passNum"] : row["passtimes"];
        reply["starIndex"] = info != null ? info["starIndex"] : 0;
    }

    // a chat message goes to every connected chat client (an army line: to the sender's army only), with the sender's role
    static async Task Broadcast(Session s, JObject data)
    {
        JObject role;
        List<Session> targets;
        lock (gate)
        {
            Account account = accounts.Values.FirstOrDefault(a => a.userID == s.userID);
            role = account != null && account.roleId != "" ? LoadRole(account.roleId) : new JObject();
            targets = sessions.Where(o => o.path == "/chat" && ((int?)data["type"] != 2 || ArmyMate(o, role))).ToList();
        }
        JObject info = new JObject
        {
            ["type"] = data["type"],
            ["info"] = data["info"],
            ["sendid"] = role["mongodbID"],
            ["sendname"] = role["name"],
            ["pro"] = role["sex"],
            ["viplevel"] = role["viplevel"] ?? 0,
        };
        foreach (Session o in targets)
        {
            await Send(o, "BroadcaseInfo", info);
        }
    }

    // a role as a friend list entry (FriendSaveInfo)
    static JObject FriendInfo(Account account)
    {
        JObject role = LoadRole(account.roleId);
        bool online = sessions.Any(o => o.path == "/game" && o.userID == account.userID);
        return new JObject { ["mongoID"] = account.roleId, ["name"] = role["name"], ["pro"] = role["sex"]?.ToString(), ["level"] = role["level"], ["vipLevel"] = role["vipLevel"] ?? 0, ["battleScore"] = role["battleinfo"]?["battle_point"] ?? 0, ["onLine"] = online };
    }

    // a reply object of the reply class with result "ok" and empty lists
    static JObject DefaultReply(Type type)
    {
        JObject reply = new JObject();
        if (type != null)
        {
            try
            {
                object obj = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields())
                {
                    if (f.GetValue(obj) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(obj, Activator.CreateInstance(f.FieldType));
                    }
                }
                reply = JObject.FromObject(obj);
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer reply " + type.Name + ": " + e.Message);
            }
        }
        reply["result"] = "ok";
        return reply;
    }

    // requests without a handler whose reply carries nothing but its result (leaving the game, device and push
    // registration, read marks, the server's version): the stand-in answers them "ok"
    static readonly HashSet<string> answeredOk = new HashSet<string>
    {
        "ExitGameMsg", "ActivationDeviceMsg", "PushRegistrationID", "ReadFriendNoticeMsg", "LastPlayerGuideMsg",
        "RequestServerVersion",
    };

    static Account NewAccount(string username, string password)
    {
        Account account = new Account { userID = NewId(), password = Hash(password) };
        accounts[username] = account;
        SaveAccounts();
        return account;
    }

    // the client sends MD5(password) (+ MD5(token) at login); a plain password is hashed the same way
    static string Hash(string password)
    {
        password = password ?? "";
        return password.Length == 32 && password.All(Uri.IsHexDigit) ? password.ToUpperInvariant() : FileToMD5.GetMd5FromString(password);
    }

    static bool PasswordMatches(Account account, string password)
    {
        password = password ?? "";
        return Hash(password.Length == 64 ? password.Substring(0, 32) : password) == account.password;
    }

    static string NewId()
    {
        return Guid.NewGuid().ToString("N").Substring(0, 24);
    }

    static string RoleFile(string roleId)
    {
        return Path.Combine(dataFolder, "roles", roleId + ".json");
    }

    static JObject LoadRole(string roleId)
    {
        return JObject.Parse(File.ReadAllText(RoleFile(roleId)));
    }

    static JArray Table(string name)
    {
        return JArray.Parse(File.ReadAllText(Path.Combine(versionFolder, "..", "..", "Tables", name + ".json")));
    }

    static void SaveRole(Account account, JObject role)
    {
        // gold spent since the last save counts toward the spending rebates (the day's and the event's whole)
        string file = RoleFile(account.roleId);
        int spent = File.Exists(file) && role["gold"] != null ? (int)(JObject.Parse(File.ReadAllText(file))["gold"] ?? 0) - (int)role["gold"] : 0;
        if (spent > 0)
            foreach (string ev in new[] { "costgolddailyaward", "costgoldaccumulateaward" })
                role[ev + "finishflag"] = ((int?)role[ev + "finishflag"] ?? 0) + spent;
        File.WriteAllText(file, role.ToString());
    }

    static void SaveAccounts()
    {
        File.WriteAllText(Path.Combine(dataFolder, "accounts.json"), JsonConvert.SerializeObject(accounts, Formatting.Indented));
    }
}

// Stand-in for the game's login server (HTTP, CSLoginHttps/CSDataManager), game server (the packet channel of
// BAHttpSocket) and the publisher's config (LoadConfigDB: api_config.json beside the replies file), on 127.0.0.1.
// Usage: GameServer <port> <replies file> <downloads folder>
// Replies file: { "XxxC2S": { reply body } or [ { body }, ... ] } -- a list answers with several packets in order;
// a body's "methodName" names the reply class when it is not XxxS2C. The server adds res (0 unless given), size
// (the packets still to come) and whatTime, and echoes the request's S_id. Each account's player is kept: LoginC2S
// answers 1005 (no player yet) until CreatePlayerC2S names one, then the replies with its name, boxer and own id. A
// reply keeps to what its request names and what the player holds (Keep); a chapter won gives the exp of the data
// tables (chapter_info, lv_info in the downloads folder) and the next chapter; a play takes its AP (refused without it),
// which recovers by the stand-in's clock as the client counts it, as her training points do; a purchase that the server
// prices charges what its screen shows (price_info at the times bought, the item, role, chapter and store tables, the
// gacha's prices), what the client prices itself is charged as it prices it (star-ups, makes and chips by fragment_info,
// points trained by price_info, skills bought and learnt by skill_growth_mode_info, in gold and training points), and
// each reply's coins stay hers. Her next login answers what she holds: level, AP, training points, coins, tutorials,
// progress, elite stage and HP, her boxer's trained points, the gear she advanced, starred up, made or buffed (quality,
// star level, buffs and their stats; a piece gained at quality 1), the skills she bought or learnt, each map chapter's
// stars, the mode its wins opened and the day's fights and resets, the day's sign-in (taken with no row left) and the
// day's purchase counts (from the first again on her first login of a day, by the stand-in's clock). The file's stay:
// rewards, drops, ranks, a buff's stats, the login's items and other gear.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class GameServer
{
    readonly HttpListener m_Listener = new HttpListener();
    readonly JsonObject m_Replies;
    readonly string m_Folder;
    readonly string m_ConfigFile;
    readonly Dictionary<string, string> m_Accounts = new Dictionary<string, string>();
    readonly Dictionary<string, JsonObject> m_Players = new Dictionary<string, JsonObject>();  // account: its login's player and role
    string m_Account;                                                                      // of the last game login
    readonly Dictionary<string, string> m_Playing = new Dictionary<string, string>();      // account: the chapter begun (PlayChapterC2S)
    readonly Dictionary<string, JsonObject> m_Rivals = new Dictionary<string, JsonObject>(); // account: the elite stage last reported, its rival's HP and rage
    readonly Dictionary<string, JsonObject> m_Gear = new Dictionary<string, JsonObject>();  // account/equipment or skill: what changed of it
                                                                                           // (quality, star level, buffs; a skill's levels)
    readonly Dictionary<string, int> m_Times = new Dictionary<string, int>();               // account/column: a store's refreshes, the slot removals
    readonly Dictionary<string, JsonObject> m_Chapters = new Dictionary<string, JsonObject>(); // account/chapter: its stars, the day's fights and resets
    readonly Dictionary<string, long> m_Opened = new Dictionary<string, long>();            // account/section: the mode its wins opened on the map
    readonly Dictionary<string, long> m_Days = new Dictionary<string, long>();              // account/Signin, account/chapter, account/Daily: the
                                                                                           // day of her last sign-in, of the chapter's counts,
                                                                                           // of her purchase counts
    readonly Dictionary<string, JsonArray> m_Stores = new Dictionary<string, JsonArray>();  // account/store: the goods last answered
    const long RecoveryAP = 360000;                                                        // ms for one AP, as CSDataCenter.s_RecoveryAPTime
    const long RecoveryTP = 600000;                                                        // ms for one training point (s_RecoveryPointTime)
    const long Daily = 86400000;                                                           // ms in a day
    const int NoAP = 1004;                                                                 // the result of a play refused for too little AP
    readonly ConcurrentQueue<JsonObject> m_Pushes = new ConcurrentQueue<JsonObject>();
    public Func<long> Clock = () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();       // the stand-in's time in ms (a host may run it with its frames)

    public static void Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: GameServer <port> <replies file> <downloads folder>");
            Environment.Exit(2);
        }
        new GameServer(int.Parse(args[0]), args[1], args[2]).Start();
        Console.WriteLine("GameServer on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public GameServer(int port, string repliesFile, string folder)
    {
        m_Replies = JsonNode.Parse(File.ReadAllText(repliesFile)).AsObject();
        m_Folder = folder;
        m_ConfigFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(repliesFile)), "api_config.json");
        m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Start()
    {
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        m_Listener.Close();
    }

    // Queues a server push; it goes out with the next packet answer.
    public void Push(string methodName, string paramJson)
    {
        JsonObject body = JsonNode.Parse(paramJson).AsObject();
        Complete(body, 0);
        m_Pushes.Enqueue(Envelope(methodName, body));
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = m_Listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + context.Request.Url + ": " + e.Message);
                Answer(context, 500, Encoding.UTF8.GetBytes(e.Message), "text/plain");
            }
        }
    }

    void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        switch (path)
        {
            case "/BALoginServer/Login/Create":
                Answer(context, Create(request.QueryString["acc"], request.QueryString["pwd"]));
                break;
            case "/BALoginServer/Login/Verify":
                Answer(context, Verify(request.QueryString["acc"], request.QueryString["pwd"], request.LocalEndPoint));
                break;
            case "/BALoginServer/Login/FastAccBinding":
                Answer(context, Binding(HttpUtility.ParseQueryString(ReadBody(request))));
                break;
            case "/BAGameServer/Packet":
                Answer(context, request.HttpMethod == "POST" ? Packet(JsonNode.Parse(ReadBody(request)).AsObject()) : new JsonArray());
                break;
            case "/reward/game-config/api_config.php":
                Answer(context, 200, File.ReadAllBytes(m_ConfigFile), "application/json");
                break;
            case "/BAGameServer/Push":
                JsonObject push = JsonNode.Parse(ReadBody(request)).AsObject();
                Push((string)push["methodName"], push["paramObject"].ToJsonString());
                Answer(context, new JsonObject());
                break;
            default:
                string file = Path.Combine(m_Folder, Uri.UnescapeDataString(path).TrimStart('/'));
                if (File.Exists(file))
                    Answer(context, 200, File.ReadAllBytes(file), "application/octet-stream");
                else
                    Answer(context, 404, Encoding.UTF8.GetBytes("not found"), "text/plain");
                break;
        }
    }

    // Login server: 1003 the account is taken, 1005 no such account or a wrong password.
    JsonObject Create(string account, string password)
    {
        if (m_Accounts.ContainsKey(account))
            return Result(1003);
        m_Accounts[account] = password;
        return Result(0);
    }

    JsonObject Verify(string account, string password, IPEndPoint self)
    {
        string known;
        if (!m_Accounts.TryGetValue(account, out known) || known != password)
            return Result(1005);
        JsonObject world = new JsonObject { ["id"] = 1, ["ip"] = self.Address.ToString(), ["name"] = "BoxingAngel",
            ["port"] = self.Port, ["psize"] = 0, ["status"] = 0 };
        JsonObject answer = Result(0);
        answer["game_list"] = new JsonArray(world);
        answer["token"] = Guid.NewGuid().ToString();
        return answer;
    }

    // Moves the fast (guest) account to the account it is bound to.
    JsonObject Binding(NameValueCollection form)
    {
        string known;
        if (!m_Accounts.TryGetValue(form["fast_acc"], out known) || known != form["fast_pwd"])
            return Result(1005);
        if (m_Accounts.ContainsKey(form["binding_acc"]))
            return Result(1003);
        m_Accounts.Remove(form["fast_acc"]);
        m_Accounts[form["binding_acc"]] = form["binding_pwd"];
        JsonObject player;
        if (m_Players.Remove(form["fast_acc"], out player))
            m_Players[form["binding_acc"]] = player;
        return Result(0);
    }

    // Game server: the replies to one packet ({methodName, paramObject: JSON text}), then the queued pushes.
    JsonArray Packet(JsonObject envelope)
    {
        string method = (string)envelope["methodName"];
        JsonNode param = envelope["paramObject"];
        JsonObject request = param is JsonValue ? JsonNode.Parse((string)param).AsObject() : param.AsObject();

        JsonArray answer = new JsonArray();
        JsonNode entry = method == "LoginC2S" || method == "CreatePlayerC2S" ? Player(method, request) : null;
        if (entry != null || m_Replies.TryGetPropertyValue(method, out entry))
        {
            List<JsonNode> bodies = new List<JsonNode>();
            if (entry is JsonArray)
                bodies.AddRange(entry.AsArray());
            else
                bodies.Add(entry);
            for (int i = 0; i < bodies.Count; i++)
            {
                JsonObject body = bodies[i].DeepClone().AsObject();
                if (!body.ContainsKey("res"))
                    Keep(method, request, body);
                string name = method.EndsWith("C2S") ? method.Substring(0, method.Length - 3) + "S2C" : method;
                JsonNode named;
                if (body.Remove("methodName", out named))
                    name = (string)named;
                Complete(body, bodies.Count - 1 - i);
                if (request.ContainsKey("S_id"))
                    body["S_id"] = request["S_id"].DeepClone();
                answer.Add(Envelope(name, body));
            }
        }
        else
        {
            Console.WriteLine("GameServer: no reply for " + method);
        }

        JsonObject push;
        while (m_Pushes.TryDequeue(out push))
        {
            answer.Add(push);
        }
        return answer;
    }

    // A game login answers for the account's player; CreatePlayerC2S makes the player of the account last logged in,
    // the login's with its name and boxer, and an id of its own: the file's, counted on by the players made before.
    JsonNode Player(string method, JsonObject request)
    {
        JsonArray login = m_Replies["LoginC2S"].DeepClone().AsArray();
        int step = login.IndexOf(login.First(body => body["player"] != null));
        JsonObject player;
        if (method == "CreatePlayerC2S")
        {
            player = login[step].DeepClone().AsObject();
            player["player"]["name"] = (string)request["player_name"];
            player["player"]["last_use"] = (string)request["rid"];
            player["role"]["rid"] = (string)request["rid"];
            player["role"]["auid"] = (long.Parse((string)player["role"]["auid"]) + m_Players.Count).ToString();
            m_Players[m_Account] = player;
            return m_Replies["CreatePlayerC2S"];
        }
        m_Account = (string)request["acc"];
        if (!m_Players.TryGetValue(m_Account, out player))
            return Result(1005);
        JsonNode held = player["player"];
        Recover(held);
        if (!Day("Daily"))                                      // her first login of a day: the day's purchase counts from the
        {                                                       // first again, as the client's midnight pushes reset them
            foreach (string times in new[] { "buy_ap_times", "buy_tp_times", "gold_finger_times", "buy_blood_times", "buy_pvp_times", "refresh_pvp_times" })
                held[times] = 0;
            m_Times.Remove(m_Account + "/SlotRemove");
            m_Times.Remove(m_Account + "/StoreRefresh_Normal");
            m_Days[m_Account + "/Daily"] = Now() / Daily;
        }
        held["signin_flag"] = Day("Signin") || Signin(held) == null ? 1 : 0;     // today's sign-in taken, or none left
        login[step] = player.DeepClone();
        login.First(body => body["score"] != null)["score"] = new JsonArray(m_Chapters.Keys.Where(Hers).Select(key => (JsonNode)Chapter(key.Substring(m_Account.Length + 1)).DeepClone()).ToArray());
        foreach (string key in m_Gear.Keys.Where(Hers))         // the gear and skills she changed as they are now, listed if
        {                                                       // they were not (a piece gained at quality 1, as the client
            string id = key.Substring(m_Account.Length + 1);    // holds it)
            bool skill = Field("skill_info", id, "id") != null;
            JsonArray list = List(login, skill ? "skill" : "equip");
            JsonNode piece = list.FirstOrDefault(listed => (string)listed["id"] == id);
            if (piece == null)
                list.Add(piece = skill ? new JsonObject { ["id"] = id } : new JsonObject { ["id"] = id, ["lv"] = 1, ["quality"] = 1, ["slot"] = new JsonArray(), ["prop"] = new JsonObject() });
            foreach (KeyValuePair<string, JsonNode> field in m_Gear[key])
                piece[field.Key] = field.Value.DeepClone();
        }
        return login;
    }

    // The list of a login's replies (equip, skill).
    static JsonArray List(JsonNode login, string list)
    {
        return login.AsArray().First(body => body[list] != null)[list].AsArray();
    }

    // The sign-in list's row of the days she signed; null for none left.
    JsonNode Signin(JsonNode held)
    {
        return m_Replies["GetSigninC2S"]["list"].AsArray().ElementAtOrDefault((int)held["signin_times"]);
    }

    // Whether a key (account/...) is the account's that logged in last.
    bool Hers(string key)
    {
        return key.StartsWith(m_Account + "/");
    }

    // What changed of her piece of gear or skill since the file's login, as her next login answers it; a field of it, as
    // changed, else as the file's login lists it (null for neither).
    JsonObject Piece(string id)
    {
        string key = m_Account + "/" + id;
        if (!m_Gear.ContainsKey(key))
            m_Gear[key] = new JsonObject();
        return m_Gear[key];
    }

    JsonNode Piece(string id, string field)
    {
        return m_Gear.GetValueOrDefault(m_Account + "/" + id)?[field] ?? List(m_Replies["LoginC2S"], "equip").Concat(List(m_Replies["LoginC2S"], "skill")).FirstOrDefault(listed => (string)listed["id"] == id)?[field];
    }

    // Her score of a chapter, as her login answers it (ch_id, score: its stars, times and refresh_times: the day's fights
    // and resets, both 0 again on the next day by the stand-in's clock).
    JsonObject Chapter(string id)
    {
        string key = m_Account + "/" + id;
        JsonObject score;
        if (!m_Chapters.TryGetValue(key, out score))
            m_Chapters[key] = score = new JsonObject { ["ch_id"] = id, ["score"] = new JsonArray(0, 0, 0) };
        if (!Day(id))
        {
            score["times"] = 0;
            score["refresh_times"] = 0;
            m_Days[key] = Now() / Daily;
        }
        return score;
    }

    // Whether her last day of that (account/what) is today by the stand-in's clock.
    bool Day(string what)
    {
        return m_Days.GetValueOrDefault(m_Account + "/" + what, -1) == Now() / Daily;
    }

    // A reply names what its request names (the item, friends, fragment, count, mail, fight result, boxer), never gives
    // the player less level or progress than she holds, answers the AP she holds and charges the price its screen shows;
    // the player keeps what the reply gives.
    void Keep(string method, JsonObject request, JsonObject body)
    {
        switch (method)
        {
            case "UseItemC2S":
            case "GiveFriendC2S":
            case "ReceiveFriendC2S":
            case "ReportEliteBattleC2S":
                foreach (KeyValuePair<string, JsonNode> field in request)
                {
                    if (body.ContainsKey(field.Key))
                        body[field.Key] = field.Value.DeepClone();
                }
                if (method == "ReportEliteBattleC2S")           // won: the stage after the one fought
                    body["progress"] = (int)request["index"] + ((int)request["role_hp"] > 0 ? 1 : 0);
                break;
            case "MakeC2S":                                     // what the fragment makes: its row of the fragment table
                string made = Field("fragment_info", (string)request["id"], "equipment");
                if (made != null)
                    body["id"] = made;
                break;
            case "StartGachaC2S":                               // as many drawn as the draw's count
                foreach (string key in new[] { "reward", "change_reward" })
                {
                    JsonArray drawn = body[key].AsArray(), all = new JsonArray();
                    for (int i = 0; i < (int)request["times"]; i++)
                        all.Add(drawn[i % drawn.Count].DeepClone());
                    body[key] = all;
                }
                break;
            case "ReceiveMailAnnexC2S":                         // the mail's own attachment
                foreach (JsonNode mail in m_Replies["GetMailC2S"]["list"].AsArray())
                {
                    if (mail["serial"].ToJsonString() == request["serial"].ToJsonString())
                        body["reward"] = new JsonArray(mail["annex"].AsArray().Select(item => (JsonNode)new JsonArray(item["id"].DeepClone(), item["amount"].DeepClone())).ToArray());
                }
                break;
            case "reportAssassinChapterC2S":                    // lost: -1, as CSGameManager takes it
                if (!(bool)request["isWin"])
                    body["rs"] = -1;
                break;
            case "PlayChapterC2S":                              // passed when won, as the client's offline reply has it: a map's
                string played = (string)request["ch_id"];        // section (pos_type 1) in its first three modes, opening the next
                body["isPass"] = Field("chapter_info", played, "pos_type") == "1" && long.Parse(played) % 10 < 3;
                break;
        }

        JsonObject player;
        if (m_Account == null || !m_Players.TryGetValue(m_Account, out player))
            return;
        JsonNode held = player["player"];
        Recover(held);
        switch (method)
        {
            case "ChangeRoleC2S":
                body["role"]["rid"] = (string)request["rid"];
                body["role"]["auid"] = player["role"]["auid"].DeepClone();
                break;
            case "ChangeTeachingFlagC2S":                       // the tutorials done, as her next login answers them
                held["teaching_flag"] = request["teaching_flag"].DeepClone();
                break;
            case "RegisterPvPContestantC2S":
                held["pvp_rank"] = body["rank"].DeepClone();
                break;
            case "ReportPvPBattleResultsC2S":                   // the player's wins or fails counted on; lost, her rank kept
                bool won = (int)request["result"] == 1;
                body["victory"] = (int)held["pvp_victory"] + (won ? 1 : 0);
                body["fail"] = (int)held["pvp_fail"] + (won ? 0 : 1);
                if (!won)
                {
                    body["rank"] = held["pvp_rank"].DeepClone();
                    body.Remove("record");
                }
                held["pvp_victory"] = body["victory"].DeepClone();
                held["pvp_fail"] = body["fail"].DeepClone();
                held["pvp_rank"] = body["rank"].DeepClone();
                break;
            case "CodeRedemptionC2S":                           // its AP, and its coins (vcoin: each coin's)
                held["ap"] = (int)held["ap"] + (int)body["give_ap"];
                for (int coin = 0; coin < Coins.Length; coin++)
                    Pay(held, coin, -(int)body["vcoin"][coin]);
                Keep(body, held, "lv", "exp");
                break;
            case "PlayChapterC2S":                              // refused without the chapter's AP; else what a lost fight
            case "playAssassinC2S":                             // costs (ap_fail), as the client takes it at the fight's start
                string begun = (string)(request["ch_id"] ?? request["chapterId"]);
                if ((int)held["ap"] < Number("chapter_info", begun, "ap"))
                {
                    body[method == "PlayChapterC2S" ? "res" : "rs"] = NoAP;
                    break;
                }
                held["ap"] = (int)held["ap"] - Number("chapter_info", begun, "ap_fail");
                m_Playing[m_Account] = begun;
                break;
            case "reportAssassinChapterC2S":                    // won, the rest of the chapter's AP (lost, the client keeps what it took)
                string boss = m_Playing.GetValueOrDefault(m_Account);
                held["ap"] = (int)held["ap"] - ((bool)request["isWin"] ? Number("chapter_info", boss, "ap") - Number("chapter_info", boss, "ap_fail") : 0);
                if ((bool)request["isWin"])                     // won, each of the reply's gold as gold
                    Pay(held, 0, -body["gold"].AsArray().Sum(coin => (int)coin));
                Keep(body, held, "player_lv", "player_exp");
                break;
            case "ReportChapterC2S":                            // the chapter's exp (and the boxer's), the gold given kept; the rest
            case "StraightAheadChapterC2S":                     // of its AP, a sweep's AP (refused without it) and the panel's gold
                string chapter = method == "StraightAheadChapterC2S" ? (string)request["ch_id"] : m_Playing.GetValueOrDefault(m_Account);
                int times = method == "ReportChapterC2S" ? 1 : (int)request["times"];
                int ap = times * Number("chapter_info", chapter, "ap") - (method == "ReportChapterC2S" ? Number("chapter_info", chapter, "ap_fail") : 0);
                if (method == "StraightAheadChapterC2S")
                {
                    if ((int)held["ap"] < ap)
                    {
                        body["res"] = NoAP;
                        break;
                    }
                    body["gold"] = times * Gold(chapter);
                }
                held["ap"] = (int)held["ap"] - ap;
                int exp = times * Number("chapter_info", chapter, "exp_hallroad");
                Gain(body, held, "player_", "hallroad_exp", exp);
                Pay(held, 0, -(body["gold"] is JsonArray gold ? gold.Sum(coin => (int)coin) : (int)body["gold"]));
                if (body.ContainsKey("get_player_exp"))
                    body["get_player_exp"] = exp;
                else
                    Gain(body, player["role"], "role_", "role_exp", Number("chapter_info", chapter, "exp_player"));
                Keep(body, held, "player_lv", "player_exp");
                if (method == "ReportChapterC2S")
                {
                    string next = chapter == null ? null : (long.Parse(chapter) + 10).ToString();
                    if (Field("chapter_info", next, "id") != null)  // won: the next section of the chapter table
                        body["progress"] = next;
                    if (long.Parse((string)body["progress"]) < long.Parse((string)held["ch_progress"]))
                        body["progress"] = held["ch_progress"].DeepClone();
                    held["ch_progress"] = body["progress"].DeepClone();
                }
                if (chapter == null || !chapter.StartsWith("10"))  // the map's (type 10) keep her score, as the client does
                    break;                                          // (CSGameManager.OnReportChapterRespond, CSInterfaceMapInfo)
                JsonObject score = Chapter(chapter);
                if (method == "StraightAheadChapterC2S" || chapter[6] == '1')   // the day's fights: a sweep's, a hard mode won
                    score["times"] = (int)score["times"] + times;
                if (method == "StraightAheadChapterC2S")
                    break;
                for (int i = 0; i < 3; i++)                     // won: each star at its best (the least but 0)
                {
                    int star = (int)request["score"][i], best = (int)score["score"][i];
                    score["score"][i] = star != 0 && (best == 0 || star < best) ? star : best;
                }
                string opened = (long.Parse(chapter) + 1).ToString(), section = m_Account + "/" + chapter.Substring(0, 6);
                if ((bool)request["isPass"] && Field("chapter_info", opened, "id") != null)     // passed: its next mode on the map
                    m_Opened[section] = Math.Max(m_Opened.GetValueOrDefault(section), long.Parse(opened));
                break;
            case "getGeneralChapterC2S":                        // each section of the map reached (its pos_type 1 chapter, to her
                long reached = long.Parse((string)held["ch_progress"]);     // progress), at the mode her wins opened
                string[][] chapters = Table("chapter_info");
                body["chapters"] = new JsonArray(chapters.Skip(1)
                    .Where(row => row[0].StartsWith("10") && row[0][6] == '0' && row[Array.IndexOf(chapters[0], "pos_type")] == "1" && long.Parse(row[0]) <= reached)
                    .Select(row => (JsonNode)Math.Max(long.Parse(row[0]), m_Opened.GetValueOrDefault(m_Account + "/" + row[0].Substring(0, 6)))).ToArray());
                break;
            case "BuyAPC2S":                                    // the AP screen's offer at her purchases so far
                body["ap"] = Price("BuyAP_Value", Purchase(body, held, "BuyAP", "buy_ap_times"));
                held["ap"] = (int)held["ap"] + (int)body["ap"];
                break;
            case "BuyTPC2S":                                    // the training points' offer, hers from now
                body["tp"] = Price("TrainingPoint_Value", Purchase(body, held, "TrainingPoint", "buy_tp_times"));
                held["tp"] = (int)held["tp"] + (int)body["tp"];
                held["tp_time"] = Now();
                body["tp_time"] = held["tp_time"].DeepClone();
                break;
            case "ConfigurationPtC2S":                          // each point trained: a training point and the gold of its
                foreach (KeyValuePair<string, JsonNode> trained in request["prop"].AsObject())  // level (TrainBasePointCost,
                {                                               // CSUITrainingItem), the level kept on her boxer
                    int points = (int)trained.Value, level = (int?)player["role"]["prop"][trained.Key] ?? 0;
                    for (int i = 0; i < points; i++)
                        Pay(held, 0, Price("TrainBasePointCost", level + i));
                    held["tp"] = (int)held["tp"] - points;
                    player["role"]["prop"][trained.Key] = level + points;
                }
                break;
            case "BuySkillC2S":                                 // the first level of each of its growths, in gold (CSUIRoleAttribute)
                string bought = (string)request["id"];
                JsonArray growths = JsonNode.Parse(Field("skill_info", bought, "growth")).AsArray();
                Pay(held, 0, Enumerable.Range(0, growths.Count).Sum(each => Growth(bought, each, 0, "coin")));
                Piece(bought)["strengthen_prop"] = new JsonArray(growths.Select(each => (JsonNode)1).ToArray());
                break;
            case "LevelUpSkillC2S":                             // the growth learnt (the one asked) at its level: its gold and
                string learnt = (string)request["id"];          // training points (CSUITrainingSuperSkillLearnPanel), one level up
                int growth = request["strengthen_prop"].AsArray().Select(asked => (int)asked).ToList().FindIndex(asked => asked > 0);
                JsonArray levels = (Piece(learnt, "strengthen_prop") ?? new JsonArray(0, 0, 0, 0)).DeepClone().AsArray();
                Pay(held, 0, Growth(learnt, growth, (int)levels[growth], "coin"));
                held["tp"] = (int)held["tp"] - Growth(learnt, growth, (int)levels[growth], "trainpoint");
                levels[growth] = (int)levels[growth] + 1;
                Piece(learnt)["strengthen_prop"] = levels;
                break;
            case "GoldFingerC2S":                               // the exchange's gold times the reply's magnification (hundredths)
                body["give"] = Price("ChangeCoin_Value", Purchase(body, held, "ChangeCoin", "gold_finger_times"));
                body["actual_give_gcoin"] = (int)body["give"] * (int)body["magnification"] / 100;
                Pay(held, 0, -(int)body["actual_give_gcoin"]);
                break;
            case "BuyBloodC2S":                                 // the intermission's blood
                held["buy_blood_times"] = Purchase(body, held, "BuyBlood", (int)held["buy_blood_times"], "times", 1, "need_coin");
                break;
            case "RestartChapterC2S":                           // the map's reset, at that chapter's resets today; its fights from 0
                JsonObject restarted = Chapter((string)request["ch_id"]);
                restarted["refresh_times"] = Purchase(body, held, "ResetLevel", (int)restarted["refresh_times"], "refresh_times");
                restarted["times"] = 0;
                break;
            case "GetStoreC2S":                                 // a store's goods, and its refreshes so far
            case "RefreshStoreC2S":                             // a refresh paid in the store's coin (1 diamonds, 2 arena, 3 elite)
                int store = (int)request["store_id"];
                string column = new[] { "StoreRefresh_Normal", "StoreRefresh_PVP", "StoreRefresh_Elite" }[store - 1], refreshed = m_Account + "/" + column;
                if (method == "RefreshStoreC2S")
                    m_Times[refreshed] = Purchase(body, held, column, m_Times.GetValueOrDefault(refreshed), "refresh_times", store);
                body["refresh_times"] = m_Times.GetValueOrDefault(refreshed);
                m_Stores[m_Account + "/" + store] = (body["commodity_list"] ?? body["new_commodity_list"]).AsArray();
                break;
            case "StoreShoppingC2S":                            // the good's price in its coin (the normal store's by the good)
                int shop = (int)request["store_id"];
                JsonNode good = m_Stores[m_Account + "/" + shop][(int)request["index"]];
                Pay(held, shop == 1 ? (int)good[4] : shop, (int)good[3]);
                break;
            case "BuyRoleC2S":                                  // the boxer's price in diamonds (role_info)
                Pay(held, 1, Number("role_info", (string)request["rid"], "price"));
                break;
            case "DoSigninC2S":                                 // the sign-in list's row of the days she signed, once a day; a coin
                JsonNode day = Signin(held);
                if (day == null || Day("Signin"))               // as its coin
                {
                    body["res"] = 1003;
                    break;
                }
                body["reward"] = day.DeepClone();
                held["signin_times"] = (int)held["signin_times"] + 1;
                m_Days[m_Account + "/Signin"] = Now() / Daily;
                Give(held, (string)day["id"], (int)day["amount"]);
                break;
            case "ReceiveActivityRewardC2S":                    // its coins
                foreach (string coin in Coins)
                    Give(held, coin, (int)body[coin]);
                break;
            case "RefreshPvPCoolDownC2S":
                Purchase(body, held, "PVP_CD", "refresh_pvp_times");
                break;
            case "BuyPvPTimesC2S":
                Purchase(body, held, "PVP_Times", "buy_pvp_times");
                break;
            case "UseItemC2S":                                  // a stamina item's AP (item_info effect 5)
                held["ap"] = (int)held["ap"] + (Effect((string)request["id"], "5") ?? 0) * (int)request["amount"];
                break;
            case "ReceiveFriendC2S":                            // each friend's stamina, as the friends screen counts it (CSDataCenter.s_GetApValue)
                held["ap"] = (int)held["ap"] + 2 * body["list"].AsArray().Count;
                body["ap"] = held["ap"].DeepClone();
                break;
            case "ReportPassersC2S":                            // the lobby fighter's AP, added by the client
                held["ap"] = (int)held["ap"] + (int)body["ap"];
                break;
            case "SellC2S":                                     // the sell panel's price of one, for each sold: a diamond bag's
                string sold = (string)request["id"];            // diamonds, else the item's, fragment's or equipment's sell
                int? diamonds = Effect(sold, "4");
                body["coin"] = (int)request["amount"] * (diamonds ?? int.Parse(Field("item_info", sold, "sell") ?? Field("fragment_info", sold, "sell") ?? Field("equip_info", sold, "sell") ?? "0"));
                Pay(held, diamonds == null ? 0 : 1, -(int)body["coin"]);
                break;
            case "StartGachaC2S":                               // free, or the lottery's price of the draw, in gold or diamonds
                int type = (int)request["type"];
                body["coin"] = (int)request["free"] == 1 ? 0 : DrawPrice(type, (int)request["times"]);
                Pay(held, type == 1 ? 0 : 1, (int)body["coin"]);
                break;
            case "AdvancedEquipC2S":                            // the price of the equipment's quality (price_info), one quality up:
                string advanced = (string)request["id"];        // as held, else her login's, else a piece gained's (1)
                int quality = (int?)Piece(advanced, "quality") ?? 1;
                body["coin"] = Price("EquipQualityUp", quality);
                Piece(advanced)["quality"] = quality + 1;
                Pay(held, 0, (int)body["coin"]);
                break;
            case "MakeC2S":                                     // what is made from its fragments: the first star's cost for each,
                string made = (string)body["id"], initial = Field("equip_info", made, "quality");  // in gold; a piece at its
                Pay(held, 0, Number("fragment_info", (string)request["id"], "cost1") * (int)request["amount"]);    // equip_info
                if (initial != null && Piece(made, "quality") == null)  // quality, as the client holds it
                    Piece(made)["quality"] = int.Parse(initial);
                break;
            case "LevelUpEquipC2S":                             // a star up: its fragment's cost at the piece's star level (the
                string raised = (string)request["id"];          // last star's beyond), in gold; the level kept
                string fragment = Field("fragment_info", "id", ("equipment", raised));
                int current = (int?)Piece(raised, "lv") ?? 1, stars = Enumerable.Range(1, 5).TakeWhile(each => Number("fragment_info", fragment, "star" + each) > 0).Count();
                Pay(held, 0, Number("fragment_info", fragment, "cost" + Math.Min(current + 1, stars)));
                Piece(raised)["lv"] = current + 1;
                break;
            case "addBuffC2S":                                  // the buff panel's price at the buffs the piece holds (price_info
                string buffed = (string)request["equipid"];     // PlusBuffGeneral in gold for type 0, PlusBuffVirtual in diamonds),
                int paidIn = (int)request["type"];              // the buff and its stats kept on it; the coins she holds
                JsonArray buffs = (Piece(buffed, "buff_item") ?? new JsonArray()).DeepClone().AsArray();
                Pay(held, paidIn, Price(paidIn == 0 ? "PlusBuffGeneral" : "PlusBuffVirtual", buffs.Count));
                buffs.Add((string)request["item_id"]);
                Piece(buffed)["buff_item"] = buffs;
                Piece(buffed)["buff"] = new JsonObject(body["buff"].AsObject().Select(stat => KeyValuePair.Create((24 + Array.IndexOf(BuffStats, int.Parse(stat.Key))).ToString(), stat.Value.DeepClone())));
                body["coin"] = held["coin"].DeepClone();
                break;
            case "EquipDetachPartsC2S":                         // a slot removal at her removals so far, in the coin asked (0 gold:
                string removals = m_Account + "/SlotRemove";    // SlotRemove, 1 diamonds: SlotRemove_Value); the next prices
                int coinType = (int)request["coin_type"];
                int removed = m_Times[removals] = Purchase(body, held, coinType == 0 ? "SlotRemove" : "SlotRemove_Value", m_Times.GetValueOrDefault(removals), "detach_parts_times", coinType);
                body["g_coin"] = Price("SlotRemove", removed);
                body["v_coin"] = Price("SlotRemove_Value", removed);
                break;
            case "ReportEliteBattleC2S":                        // her HP and rage for her next login, the stage's rival as left; its gold
                Pay(held, 0, -(int)body["gcoin"]);
                player["role"]["elite_battle_hp"] = request["role_hp"].DeepClone();
                player["role"]["elite_battle_anger"] = request["role_anger"].DeepClone();
                held["eb_progress"] = body["progress"].ToString();  // the stages won
                m_Rivals[m_Account] = request.DeepClone().AsObject();
                break;
            case "GetEliteBattleRivalC2S":                      // the stage last fought: its rival with the HP and rage left
                JsonObject left;
                if (m_Rivals.TryGetValue(m_Account, out left) && (int)left["index"] == (int)request["index"])
                {
                    body["rival"]["hp"] = left["tag_hp"].DeepClone();
                    body["rival"]["anger"] = left["tag_anger"].DeepClone();
                }
                break;
        }
        if (body.ContainsKey("ap_time"))
            body["ap_time"] = held["ap_time"].DeepClone();
        if (body.ContainsKey("server_time"))
            body["server_time"] = Now();
    }

    // The stand-in's clock in whole seconds, as the client counts its time.
    long Now()
    {
        return Clock() / 1000 * 1000;
    }

    // Her AP and training points recovered as the client counts them (PacketHallRoad.UpdateTime): one AP each RecoveryAP
    // from her ap_time, up to her level's max_ap (lv_info); one point each RecoveryTP from her tp_time, up to her VIP's
    // most (vip_info's type 3, VIP1 with a month card).
    void Recover(JsonNode held)
    {
        Recover(held, "ap", Number("lv_info", held["lv"].ToString(), "max_ap"), RecoveryAP);
        Recover(held, "tp", Number("vip_info", "3", (int)held["vip_times"] > 0 ? "VIP1" : "VIP0"), RecoveryTP);
    }

    // One of what (ap, tp) each period from its time (what_time), up to max; while she has as much or more, its time is now.
    void Recover(JsonNode held, string what, int max, long period)
    {
        int amount = (int)held[what];
        long since = (long)held[what + "_time"];
        long recovered = Math.Clamp((Clock() - since) / period, 0, Math.Max(max - amount, 0));
        held[what] = amount + (int)recovered;
        held[what + "_time"] = amount >= max ? Now() : since + recovered * period;
    }

    // A purchase dearer each time, its times held under the reply's name. Returns the times before.
    int Purchase(JsonObject body, JsonNode held, string column, string times)
    {
        int done = (int)held[times];
        held[times] = Purchase(body, held, column, done, times);
        return done;
    }

    // A purchase dearer each time: price_info's price (column) at the times bought before (done), paid in that coin
    // (1 diamonds), and the next one's; the reply's times counted on. Returns the times after.
    int Purchase(JsonObject body, JsonNode held, string column, int done, string times, int coin = 1, string price = "coin")
    {
        body[price] = Price(column, done);
        body["next_coin"] = Price(column, done + 1);
        body[times] = done + 1;
        Pay(held, coin, (int)body[price]);
        return done + 1;
    }

    // The player's coins (0 gold, 1 diamonds, 2 arena, 3 elite) less what she paid.
    static void Pay(JsonNode held, int coin, int paid)
    {
        held["coin"][coin] = (int)held["coin"][coin] - paid;
    }

    static readonly string[] Coins = { "gcoin", "vcoin", "pcoin", "ecoin" };

    // A buff reply's stats (CSDatabase.PropertyCode) in the order of the login's (eBuffProperty, from 24).
    static readonly int[] BuffStats = { 1, 2, 3, 4, 5, 6, 7, 8, 11, 12, 13, 21, 22, 23, 24 };

    // A skill's price of a growth (its index in the skill's growth list) at that level: the column (coin, trainpoint) of
    // skill_growth_mode_info's next level in the growth's mode (CSDatabase.GetSkillLevelCost).
    int Growth(string skill, int growth, int level, string column)
    {
        return int.Parse(Field("skill_growth_mode_info", column, ("mode", Field("skill_info", skill, "growthmode" + (growth + 1))), ("lv", (level + 1).ToString())) ?? "0");
    }

    // A reward given: a coin (by its name) added to her coins.
    static void Give(JsonNode held, string id, int amount)
    {
        if (Array.IndexOf(Coins, id) >= 0)
            Pay(held, Array.IndexOf(Coins, id), -amount);
    }

    // A price of price_info: the column's in the row of that many times before (its rows by times), the last beyond.
    int Price(string column, int times)
    {
        return Number("price_info", Math.Min(times + 1, File.ReadLines(Path.Combine(m_Folder, "Data", "price_info.txt")).Count() - 1).ToString(), column);
    }

    // A draw's price as the lottery shows it (CSInterfaceLotteryItem, CSDataCenter.GetLotteryItemDataOK): price_info's
    // of the type (the choice's second for the cosplay), the ten-draw's second, as GetGachaInfo's prices replace them.
    int DrawPrice(int type, int times)
    {
        int column = Math.Min(type, 3), index = type == 4 || times == 10 ? 1 : 0;
        JsonObject info = m_Replies["GetGachaInfoC2S"].AsObject();
        JsonArray given = info["coin"].AsArray().ElementAtOrDefault(column - 1)?.AsArray();
        if (given != null && column < 3 && index < given.Count)
            return (int)given[index];
        if (given != null && column == 3 && index == ((int)info["type"] == 1 ? 0 : 1))
            return (int)given[0];
        return Price(new[] { "Lottery_Normal", "Lottery_Virtual", "Lottery_Choice" }[column - 1], index);
    }

    // The gold the chapter's panel shows among its rewards: the first gcoin of chapter_info's reward.
    int Gold(string chapter)
    {
        string reward = Field("chapter_info", chapter, "reward");
        JsonNode gold = reward == null ? null : JsonNode.Parse(reward).AsObject().Select(star => star.Value["gcoin"]).FirstOrDefault(coin => coin != null);
        return gold == null ? 0 : (int)gold["amount"];
    }

    // The value of an item's effect of that code (item_info effect {"code": value}); null for none.
    int? Effect(string item, string code)
    {
        string effect = Field("item_info", item, "effect");
        JsonNode value = effect == null ? null : JsonNode.Parse(effect)[code];
        return value == null ? null : (int)value;
    }

    // The level (with its exp) of a reply, not below the player's, which she then holds; the AP she holds.
    static void Keep(JsonObject body, JsonNode held, string lv, string exp)
    {
        if ((int)body[lv] < (int)held["lv"] || (int)body[lv] == (int)held["lv"] && (int)body[exp] < (int)held["exp"])
        {
            body[lv] = held["lv"].DeepClone();
            body[exp] = held["exp"].DeepClone();
        }
        body["ap"] = held["ap"].DeepClone();
        held["lv"] = body[lv].DeepClone();
        held["exp"] = body[exp].DeepClone();
    }

    // The reply's level and exp (prefix lv, prefix exp): the held ones with the exp gained, a level up for each level's
    // exp of the level table (column) reached, as the game counts them offline (CSGameManager.SendReportChapter).
    void Gain(JsonObject body, JsonNode held, string prefix, string column, int gained)
    {
        int lv = (int)held["lv"], exp = (int)held["exp"] + gained;
        string need;
        while ((need = Field("lv_info", lv.ToString(), column)) != null && exp >= int.Parse(need))
        {
            exp -= int.Parse(need);
            lv++;
        }
        body[prefix + "lv"] = lv;
        body[prefix + "exp"] = exp;
        held["lv"] = lv;
        held["exp"] = exp;
    }

    // A number of a data table's row (Field); 0 for no such row.
    int Number(string table, string id, string column)
    {
        return int.Parse(Field(table, id, column) ?? "0");
    }

    // A field of a data table: the column's in the row whose first field is id; null for no such row or table.
    string Field(string table, string id, string column)
    {
        return Field(table, column, (null, id));
    }

    // The column's field in the first row whose fields are the keys' (a column, null for the first, and its value).
    string Field(string table, string column, params (string column, string value)[] keys)
    {
        string[][] rows = Table(table);
        string[] row = rows.Skip(1).FirstOrDefault(fields => keys.All(key => fields[Math.Max(Array.IndexOf(rows[0], key.column), 0)] == key.value));
        return row == null ? null : row[Array.IndexOf(rows[0], column)];
    }

    // A data table's rows, its header first; none for no such table.
    string[][] Table(string table)
    {
        string file = Path.Combine(m_Folder, "Data", table + ".txt");
        return File.Exists(file) ? File.ReadLines(file).Select(line => line.Split('\t')).ToArray() : new string[0][];
    }

    static void Complete(JsonObject body, int size)
    {
        if (!body.ContainsKey("res"))
            body["res"] = 0;
        body["size"] = size;
        body["whatTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
    }

    static JsonObject Envelope(string methodName, JsonObject body)
    {
        return new JsonObject { ["methodName"] = methodName, ["paramObject"] = body };
    }

    static JsonObject Result(int res)
    {
        return new JsonObject { ["res"] = res };
    }

    static string ReadBody(HttpListenerRequest request)
    {
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }

    static void Answer(HttpListenerContext context, JsonNode json)
    {
        Answer(context, 200, Encoding.UTF8.GetBytes(json.ToJsonString()), "application/json");
    }

    static void Answer(HttpListenerContext context, int status, byte[] body, string type)
    {
        context.Response.StatusCode = status;
        context.Response.ContentType = type;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}

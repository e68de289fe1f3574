// Stand-in for the game's server: answers the paths NetManager calls on 127.0.0.1, with bodies
// encrypted by the game's own AES class (key = IV = GAME_SECRET). State lives in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

public class GameServer
{
    class PlayerRecord
    {
        public string Id;
        public string ShowId;
        public int LastSaveTime;
        // the server's date of the player's last request
        public DateTime Day;
        // get path -> the JSON last posted to its update path
        public Dictionary<string, JsonObject> Data = new Dictionary<string, JsonObject>();
    }

    // update path -> the get path that returns what it saved
    static readonly Dictionary<string, string> SavePaths = new Dictionary<string, string>
    {
        { "updateUserInfo", "userInfo" },
        { "updateSignInData", "getSignInData" },
        { "updateShopInfo", "getShopInfo" },
        { "updateUserSystemSetting", "getUserSystemSetting" },
        { "updateDragonData", "getDragonData" },
        { "updateTaskInfo", "getTaskList" },
        { "updateTurntableData", "getTurntableData" },
        { "updateHatchRoomDateInfo", "getHatchRoomDataInfo" },
        { "updateBagDataInfo", "getBagDataInfo" },
        { "updateEGGbeaterData", "getEggbeaterData" },
        { "updateUserRewardBagInfo", "getUserRewardBagInfo" },
        { "updateStoryData", "getStoryData" },
        { "updateRankInfo", "getRankInfo" },
    };

    // get path -> a daily count in what it returns, zeroed on a player's first request of a new day
    static readonly Dictionary<string, string> DailyCounts = new Dictionary<string, string>
    {
        { "userInfo", "curAds" },
        { "getTurntableData", "dailyNumber" },
        { "getEggbeaterData", "dailyNumber" },
        { "getHatchRoomDataInfo", "dailyNumber" },
        { "getRankInfo", "isReward" },
    };

    // "index" is the last name of api/user/login/index/{wxCode}
    static readonly HashSet<string> Paths = new HashSet<string>(SavePaths.Keys.Concat(SavePaths.Values))
    {
        "version", "loginUserByImei", "index", "getNowRankingListInfos", "getYesterdayRankListInfos"
    };

    static string Secret;
    static string Version;
    // The version reply's download address: the server's own, for want of a store page.
    static string Address;
    // "imei:<imei>" or "wx:<code>" -> guid
    static Dictionary<string, string> Logins = new Dictionary<string, string>();
    static Dictionary<string, PlayerRecord> Players = new Dictionary<string, PlayerRecord>();
    static DateTime Today = DateTime.Now.Date;
    // The top ten as the date changed; before the server has seen a date change, the current one.
    static JsonArray YesterdayTopTen;

    public static void Main(string[] args)
    {
        Secret = Environment.GetEnvironmentVariable("GAME_SECRET") ?? "";
        Version = Environment.GetEnvironmentVariable("GAME_VERSION") ?? "";
        if (Encoding.UTF8.GetByteCount(Secret) != 16)
        {
            Console.WriteLine("GAME_SECRET must be 16 characters");
            return;
        }
        string prefix = Address = "http://127.0.0.1:" + args[0] + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Game server stand-in listening on " + prefix);
        while (true)
        {
            Handle(listener.GetContext());
        }
    }

    static void Handle(HttpListenerContext context)
    {
        // The path is the first known name in the URL (after whatever base the game uses); the
        // segment after it is the guid or WeChat code.
        string[] segments = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
        int at = Array.FindIndex(segments, s => Paths.Contains(s));
        string path = at < 0 ? "" : segments[at];
        string id = at >= 0 && at + 1 < segments.Length ? Uri.UnescapeDataString(segments[at + 1]) : "";
        string reply;
        try
        {
            JsonObject body = null;
            if (context.Request.HttpMethod == "POST")
            {
                string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                body = (JsonObject)JsonNode.Parse(AES.AESDecrypt(HttpUtility.ParseQueryString(form)["data"], Secret));
            }
            reply = "{\"msg\":\"ok\",\"code\":200,\"data\":" + Answer(path, id, body).ToJsonString() + "}";
        }
        catch (Exception e)
        {
            reply = "{\"msg\":\"" + e.GetType().Name + "\",\"code\":400}";
        }
        Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + reply);
        byte[] bytes = Encoding.UTF8.GetBytes(AES.AESEncrypt(reply, Secret));
        context.Response.ContentType = "text/plain";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static JsonObject Answer(string path, string id, JsonObject body)
    {
        int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        DateTime today = DateTime.Now.Date;
        if (today != Today)
        {
            YesterdayTopTen = TopTen();
            Today = today;
        }
        switch (path)
        {
            case "version":
                return new JsonObject { ["url"] = Address, ["version"] = Version, ["packageDays"] = 0 };
            case "loginUserByImei":
                return new JsonObject { ["guid"] = Login("imei:" + (string)body["imei"]) };
            case "index":
                return new JsonObject { ["guid"] = Login("wx:" + id) };
            case "getNowRankingListInfos":
                return new JsonObject { ["topTen"] = TopTen() };
            case "getYesterdayRankListInfos":
                return new JsonObject { ["yesterdayTopTen"] = (YesterdayTopTen ?? TopTen()).DeepClone() };
        }
        if (SavePaths.TryGetValue(path, out string getPath))
        {
            PlayerRecord saver = Find((string)body["guid"]);
            if (getPath == "userInfo") saver.LastSaveTime = now;
            if (getPath == "getRankInfo") body["showId"] = saver.ShowId;
            saver.Data[getPath] = body;
            return body;
        }
        PlayerRecord player = Find(id);
        JsonObject data = Get(player, path);
        if (path == "userInfo")
        {
            data["curOnlineTime"] = now;
            data["lastOfflineTime"] = player.LastSaveTime == 0 ? now : player.LastSaveTime;
        }
        return data;
    }

    static string Login(string key)
    {
        if (!Logins.TryGetValue(key, out string guid))
        {
            guid = Guid.NewGuid().ToString("N");
            Logins[key] = guid;
            Players[guid] = new PlayerRecord { Id = guid, ShowId = (Players.Count + 1).ToString() };
        }
        return guid;
    }

    // A player's first request of a new day: what the game counts per day starts again.
    static PlayerRecord Find(string guid)
    {
        PlayerRecord player = Players[guid];
        if (player.Day == Today) return player;
        player.Day = Today;
        foreach (KeyValuePair<string, string> count in DailyCounts)
        {
            if (player.Data.TryGetValue(count.Key, out JsonObject data)) data[count.Value] = 0;
        }
        if (player.Data.TryGetValue("getSignInData", out JsonObject sign))
        {
            sign["todayState"] = false;
            // The seven-day cycle starts again after its seventh day, as the game's own reset does.
            if ((int)sign["dayIndex"] >= 7) sign["dayIndex"] = 0;
        }
        if (player.Data.TryGetValue("getShopInfo", out JsonObject shop))
        {
            foreach (JsonNode info in (JsonArray)shop["infoDatas"])
            {
                info["getTimes"] = 0;
                info["lookTimes"] = 0;
            }
        }
        if (player.Data.TryGetValue("getTaskList", out JsonObject tasks))
        {
            // type 0: the daily tasks
            foreach (JsonNode task in ((JsonArray)tasks["taskDataList"]).Where(t => (int)t["type"] == 0))
            {
                task["taskState"] = 0;
                task["curTaskProgress"] = 0;
            }
        }
        return player;
    }

    static JsonArray TopTen()
    {
        JsonArray list = new JsonArray();
        foreach (JsonObject rank in Players.Values.Select(p => Get(p, "getRankInfo")).OrderByDescending(r => (int)r["fighting"]).Take(10))
        {
            list.Add(rank.DeepClone());
        }
        return list;
    }

    static JsonObject Get(PlayerRecord player, string path)
    {
        if (player.Data.TryGetValue(path, out JsonObject saved)) return saved;
        // A new player: what the game's parsers read as "nothing saved yet".
        string guid = player.Id;
        switch (path)
        {
            case "userInfo":
                return new JsonObject
                {
                    ["ads"] = 0, ["curAds"] = 0, ["signDays"] = 0, ["loginTime"] = 0, ["days"] = 0,
                    ["headPortrait"] = "", ["wXName"] = "", ["guid"] = guid, ["coins"] = 0, ["diamonds"] = 0,
                    ["level"] = 0, ["exp"] = 0, ["guideState"] = 0, ["lastOfflineTime"] = 0, ["curOnlineTime"] = 0,
                    ["sceneLevel"] = 0
                };
            case "getSignInData": return new JsonObject { ["guid"] = guid, ["dayIndex"] = 0, ["todayState"] = false };
            case "getShopInfo": return new JsonObject { ["guid"] = guid, ["infoDatas"] = new JsonArray() };
            case "getUserSystemSetting": return new JsonObject { ["guid"] = guid, ["playSound"] = true };
            case "getDragonData": return new JsonObject { ["guid"] = guid, ["myDragonDatas"] = new JsonArray() };
            case "getTaskList": return new JsonObject { ["guid"] = guid, ["taskDataList"] = new JsonArray() };
            case "getTurntableData": return new JsonObject { ["guid"] = guid, ["dailyNumber"] = 0, ["number"] = 0 };
            case "getHatchRoomDataInfo": return new JsonObject { ["guid"] = guid, ["roomList"] = new JsonArray(), ["dailyNumber"] = 0 };
            case "getBagDataInfo": return new JsonObject { ["guid"] = guid, ["bagDataList"] = new JsonArray() };
            case "getEggbeaterData": return new JsonObject { ["guid"] = guid, ["dailyNumber"] = 0, ["number"] = 0 };
            case "getUserRewardBagInfo": return new JsonObject { ["guid"] = guid, ["receivedId"] = 0, ["times"] = 0 };
            case "getStoryData": return new JsonObject { ["guid"] = guid, ["maxLevel"] = 0 };
            case "getRankInfo": return new JsonObject { ["guid"] = guid, ["showId"] = player.ShowId, ["fighting"] = 0, ["isReward"] = 0 };
        }
        throw new ArgumentException("unknown path " + path);
    }
}

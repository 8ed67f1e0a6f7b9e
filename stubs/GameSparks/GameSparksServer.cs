// Stand-in for the game's GameSparks server, not the real service: a plain in-process server that keeps players, goods and scores in memory and answers the SDK stand-in's requests from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameSparks.Core
{
    public static class GameSparksServer
    {
        public class Player
        {
            public string UserId;
            public string DisplayName = "";
            public string UserName;
            public string Password;
            public long Currency1;
            public Dictionary<string, long> VirtualGoods = new Dictionary<string, long>();
            public Dictionary<string, string> ExternalIds = new Dictionary<string, string>();
            public List<string> Achievements = new List<string>();
            public Dictionary<string, long> Records = new Dictionary<string, long>();
            internal DateTime? survivalDay;
            internal bool seenSurvivalAd;
        }

        public static readonly List<Player> Players = new List<Player>();

        /// <summary>Board short code -> every score posted to it.</summary>
        public static readonly Dictionary<string, List<(string UserId, long Score)>> Scores = new Dictionary<string, List<(string UserId, long Score)>>();

        static readonly Dictionary<string, long> prices = new Dictionary<string, long>();

        static Player device;
        static Player current;

        static GameSparksServer()
        {
            foreach (string colour in new[] { "Red", "Orange", "Yellow", "Green", "Blue", "Indigo", "Violet" })
            {
                prices["TrailColourItem" + colour] = 500;
                prices["Ball" + colour] = 750;
            }
        }

        internal static void Reset()
        {
            Players.Clear();
            Scores.Clear();
            device = null;
            current = null;
        }

        internal static GSObject Answer(string type, GSData request)
        {
            if (!GS.Available)
            {
                return Error("connection", "OFFLINE");
            }
            if (current == null && type != "DeviceAuthenticationRequest" && type != "FacebookConnectRequest")
            {
                return Error("authentication", "NOTAUTHORIZED");
            }
            switch (type)
            {
                // The request's device details are not read, so every device authentication in the
                // process signs into the same player; GameSparks tells devices apart by their
                // device ID.
                case "DeviceAuthenticationRequest":
                    bool newDevice = device == null;
                    if (newDevice)
                    {
                        device = NewPlayer();
                    }
                    return SignIn(device, newDevice);
                case "FacebookConnectRequest":
                    // The switchIfPossible and syncDisplayName flags are not read here; in
                    // GameSparks they decide whether to switch to an already linked player and
                    // whether to copy the Facebook name.
                    return FacebookConnect(Facebook.Unity.FB.UserOf(request.GetString("accessToken")));
                case "AccountDetailsRequest":
                    return Obj("userId", current.UserId, "displayName", current.DisplayName, "currency1", current.Currency1,
                        "virtualGoods", Data(current.VirtualGoods), "externalIds", Data(current.ExternalIds));
                case "ChangeUserDetailsRequest":
                    if (request.ContainsKey("displayName")) current.DisplayName = request.GetString("displayName");
                    if (request.ContainsKey("userName")) current.UserName = request.GetString("userName");
                    if (request.ContainsKey("newPassword")) current.Password = request.GetString("newPassword");
                    return Obj();
                case "SocialDisconnectRequest":
                    if (current != device && current.UserName == null) return Error("userName", "REQUIRED");
                    if (current != device && current.Password == null) return Error("password", "REQUIRED");
                    current.ExternalIds.Remove(request.GetString("systemId") ?? "");
                    return Obj();
                case "LeaderboardDataRequest":
                    return Leaderboard(request.GetString("leaderboardShortCode") ?? "", request.GetNumber("entryCount") ?? int.MaxValue);
                case "LogEventRequest":
                    return LogEvent(request.GetString("eventKey") ?? "", request);
                // Every challenge event is refused, since no challenges exist in this stub.
                case "LogChallengeEventRequest":
                    return Error("challengeInstanceId", "INVALID");
                case "BuyVirtualGoodsRequest":
                    // currencyType is not read, so the price is always taken from currency1; in
                    // GameSparks it chooses which currency pays.
                    return Buy(request.GetString("shortCode") ?? "", request.GetNumber("quantity") ?? 1);
                // Store purchases are always refused here; GameSparks checks the receipt with
                // Google Play or Amazon and can grant the goods.
                case "GooglePlayBuyGoodsRequest":
                case "AmazonBuyGoodsRequest":
                    return Error("verificationError", "UNPAID");
            }
            return Error("@class", "UNKNOWN");
        }

        static GSObject FacebookConnect(string facebookUser)
        {
            if (facebookUser == null)
            {
                return Error("accessToken", "NOTAUTHORIZED");
            }
            Player player = Players.Find(p => p.ExternalIds.GetValueOrDefault("FB") == facebookUser);
            bool newPlayer = player == null && current == null;
            if (player == null)
            {
                player = newPlayer ? NewPlayer() : current;
                player.ExternalIds["FB"] = facebookUser;
            }
            return SignIn(player, newPlayer);
        }

        static GSObject Leaderboard(string shortCode, long entryCount)
        {
            var rows = new List<GSData>();
            foreach (var best in Scores.GetValueOrDefault(shortCode, new List<(string UserId, long Score)>())
                .GroupBy(s => s.UserId, (userId, scores) => new { userId, score = scores.Max(s => s.Score) })
                .OrderByDescending(b => b.score).Take((int)Math.Min(entryCount, int.MaxValue)))
            {
                rows.Add(Obj("userId", best.userId, "userName", Players.Find(p => p.UserId == best.userId).DisplayName,
                    "rank", (long)rows.Count + 1, "score", best.score));
            }
            return Obj("leaderboardShortCode", shortCode, "data", rows);
        }

        static GSObject LogEvent(string eventKey, GSData request)
        {
            long? number = request.GetNumber(eventKey == "addCoins" ? "coinsToAdd" : "score");
            switch (eventKey)
            {
                case "postScore":
                    if (number == null) return Error("score", "REQUIRED");
                    DateTime now = DateTime.UtcNow.Date;
                    int week = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(now, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
                    Post("highScoreLeaderboard", number.Value);
                    Post("highScoreLeaderboardDaily.day." + now.ToString("yyyyMMdd", CultureInfo.InvariantCulture), number.Value);
                    Post("highScoreLeaderboardWeekly.week." + now.Year.ToString() + week.ToString("00"), number.Value);
                    Post("highScoreLeaderboardMonthly.month." + now.ToString("yyyyMM", CultureInfo.InvariantCulture), number.Value);
                    return Obj();
                case "postSurvivalScore":
                    if (number == null) return Error("score", "REQUIRED");
                    Post("highScoreLeaderboardSurvival", number.Value);
                    return Obj();
                case "addCoins":
                    if (number == null) return Error("coinsToAdd", "REQUIRED");
                    current.Currency1 += number.Value;
                    return Obj();
                case "getItemCoinPrice":
                    long price;
                    if (!prices.TryGetValue(request.GetString("itemID") ?? "", out price)) return Error("itemID", "INVALID");
                    return Obj("scriptData", Obj("itemCoinPrice", price));
                case "canPlaySurvival":
                    bool enable = current.survivalDay != DateTime.UtcNow.Date;
                    current.survivalDay = DateTime.UtcNow.Date;
                    return Obj("scriptData", Obj("enableSurvivalMode", enable));
                case "resetSurvivalMode":
                    current.survivalDay = null;
                    return Obj();
                case "hasWatchedSurvivalAd":
                    return Obj("scriptData", Obj("seenSurvivalAd", current.seenSurvivalAd));
                case "survivalAdWatched":
                    current.seenSurvivalAd = true;
                    return Obj();
            }
            if (eventKey.StartsWith("award") && eventKey.EndsWith("Achievement"))
            {
                string achievement = eventKey.Substring(5, eventKey.Length - 16);
                if (!current.Achievements.Contains(achievement)) current.Achievements.Add(achievement);
                return Obj();
            }
            if (eventKey.StartsWith("record"))
            {
                long amount = request.data.Values.OfType<long>().DefaultIfEmpty(1).First();
                current.Records[eventKey] = current.Records.GetValueOrDefault(eventKey) + amount;
                return Obj();
            }
            return Error("eventKey", "INVALID");
        }

        static GSObject Buy(string shortCode, long quantity)
        {
            long price;
            if (!prices.TryGetValue(shortCode, out price)) return Error("shortCode", "INVALID");
            if (current.Currency1 < price * quantity) return Error("currency1", "INSUFFICIENT_FUNDS");
            current.Currency1 -= price * quantity;
            current.VirtualGoods[shortCode] = current.VirtualGoods.GetValueOrDefault(shortCode) + quantity;
            return Obj();
        }

        static void Post(string shortCode, long score)
        {
            if (!Scores.ContainsKey(shortCode)) Scores[shortCode] = new List<(string UserId, long Score)>();
            Scores[shortCode].Add((current.UserId, score));
        }

        static Player NewPlayer()
        {
            var player = new Player { UserId = "player" + (Players.Count + 1) };
            Players.Add(player);
            return player;
        }

        static GSObject SignIn(Player player, bool newPlayer)
        {
            current = player;
            return Obj("userId", player.UserId, "displayName", player.DisplayName, "newPlayer", newPlayer);
        }

        static GSData Data<T>(Dictionary<string, T> values) => new GSData(values.ToDictionary(kv => kv.Key, kv => (object)kv.Value));

        static GSObject Error(string key, string value) => Obj("error", Obj(key, value));

        static GSObject Obj(params object[] pairs)
        {
            var data = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                data[(string)pairs[i]] = pairs[i + 1];
            }
            return new GSObject(data);
        }
    }
}

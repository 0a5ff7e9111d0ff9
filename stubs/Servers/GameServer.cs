// Stands in for the DalreTro master and game servers: players, sign-in and the zone requests, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace DalreTro.StandIn
{
    class Player
    {
        public string id, key, name, country = "", fbId = "0", image;
        public bool isHouse, fbBonusPending;
        public long bankroll = World.START_BANKROLL, maxChipsWon, weeklyWinnings, spinClaimTime;
        public int level = 1, xps, freeSpins = 1, handsWon, handsLost, streak, bestStreak;
        public JsonNode userData;
        public readonly List<int> owned = new List<int>();
        public readonly Dictionary<string, bool> milestones = new Dictionary<string, bool>();
        public readonly Dictionary<string, int> collectables = new Dictionary<string, int>();
        public Conn conn;
        public Table table;
        public string levelName => World.LEVEL_NAMES[Math.Min(level, World.LEVEL_NAMES.Length) - 1];
    }

    class World
    {
        public const long START_BANKROLL = 50000, FB_BONUS = 5000, AD_REWARD = 500, DAY_MS = 24L * 3600 * 1000;
        public const int MIN_BB = 20, MAX_BB = 100;
        public static readonly string[] LEVEL_NAMES = { "Rookie", "Amateur", "Regular", "Semi-Pro", "Pro", "Shark", "Expert", "Master", "Champion", "Legend" };
        public static readonly string[] HAND_NAMES = { "", "High Card", "Pair", "Two Pair", "Three of a Kind", "Straight", "Flush", "Full House", "Four of a Kind", "Straight Flush", "Royal Flush" };
        static readonly long[] STAKES = { 10, 25, 50, 100, 250, 500, 1000 };
        static readonly int[] SPIN_REWARDS = { 100, 200, 300, 500, 750, 1000, 1500, 2000, 2500, 5000 };
        static readonly string[] ARTICLE_TYPES = { "", "Skin", "Dress", "Short Hair", "Long Hair", "Cap", "Glasses" };
        static readonly long[] ARTICLE_PRICES = { 0, 2000, 250000 };
        static readonly string[] HOUSE_NAMES = { "Rosa", "Milo", "Vera", "Hugo", "Nina" };

        public readonly int webPort, masterPort, gamePort;
        public readonly Random rnd = new Random();
        readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        int nextPlayer = 1000, nextSession, nextTable;

        public World(int webPort, int masterPort, int gamePort)
        {
            this.webPort = webPort; this.masterPort = masterPort; this.gamePort = gamePort;
        }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public void Later(double seconds, Action action)
        {
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
            {
                lock (StandInServers.gate) if (StandInServers.world == this) action();
            });
        }

        public void Closed(Conn c)
        {
            if (c.player != null && c.player.conn == c) c.player.conn = null;
        }

        #region Master
        public void Master(Conn c, byte type, string payload)
        {
            switch (type)
            {
                case Conn.KEEP_ALIVE:
                    c.Respond(type, 0, null);
                    break;
                case Conn.ALL_SERVERS:
                    var address = new JsonObject { ["host"] = "127.0.0.1", ["port"] = gamePort };
                    c.Respond(type, 0, new JsonArray(new JsonObject { ["address"] = address, ["zones"] = new JsonArray("casino_zone") }));
                    break;
                case Conn.CUSTOM:
                    var q = Parse(payload);
                    string rt = Str(q?["request_type"]) ?? "";
                    var r = new JsonObject { ["response_type"] = rt };
                    if (rt == "game_server")
                    {
                        players.TryGetValue(Str(q["auth_type"]) + ":" + Str(q["auth_id"]), out Player p);
                        r["host"] = "127.0.0.1";
                        r["port"] = gamePort;
                        r["app_key"] = Str(q["app_name"]) ?? "casino_zone";
                        r["room_id"] = p?.table?.id ?? "-1";
                    }
                    else
                        r["status_code"] = 4;
                    c.Notify(Conn.BROADCAST, r);
                    break;
            }
        }
        #endregion

        #region Game
        public void Game(Conn c, byte type, string payload)
        {
            if (type == Conn.KEEP_ALIVE) { c.Respond(type, 0, null); return; }
            var q = Parse(payload);
            if (type == Conn.AUTH) { Auth(c, q); return; }
            Player p = c.player;
            q ??= new JsonObject();
            if (p == null)
            {
                if (type == Conn.ZONE || type == Conn.JOIN || type == Conn.LEAVE) c.Respond(type, 6, null);
                return;
            }
            switch (type)
            {
                case Conn.ZONE:
                    c.Respond(type, 0, Zone(p, q));
                    break;
                case Conn.JOIN:
                    Join(c, p, q);
                    break;
                case Conn.LEAVE:
                    p.table?.Leave(p);
                    c.Respond(Conn.ZONE, 0, Zone(p, new JsonObject { ["request_type"] = "my_info" }));
                    c.Respond(type, 0, new JsonObject { ["response_type"] = "leave_room" });
                    break;
                case Conn.ROOM_UPDATE:
                    Room(p, q, true);
                    break;
                case Conn.CHAT:
                    p.table?.Chat(p, q);
                    break;
            }
        }

        void Auth(Conn c, JsonNode q)
        {
            string authType = Str(q?["auth_type"]) ?? "guest";
            string authId = Str(q?["fb_id"]);
            if (string.IsNullOrEmpty(authId)) authId = Str(q?["guest_id"]);
            if (string.IsNullOrEmpty(authId)) { c.Respond(Conn.AUTH, 4, null); return; }
            string key = authType + ":" + authId;
            if (!players.TryGetValue(key, out Player p))
            {
                p = NewPlayer(Str(q["player_name"]) ?? authId);
                p.key = key;
                players[key] = p;
                if (authType == "fb")
                {
                    p.fbId = authId;
                    p.bankroll += FB_BONUS;
                    p.fbBonusPending = true;
                }
            }
            if (!string.IsNullOrEmpty(Str(q["player_name"]))) p.name = Str(q["player_name"]);
            p.country = Str(q["country"]) ?? p.country;
            if (p.conn != null && p.conn != c) p.conn.player = null;
            p.conn = c;
            c.player = p;
            c.Respond(Conn.AUTH, 0, new JsonObject { ["response_type"] = "auth", ["auth_type"] = authType, ["player_id"] = p.id, ["session_id"] = ++nextSession });
        }

        Player NewPlayer(string name)
        {
            var p = new Player { id = (++nextPlayer).ToString(), name = name, spinClaimTime = Now };
            players[p.id] = p;
            foreach (var code in MilestoneCodes) p.milestones[code] = false;
            for (int i = 16; i <= 25; i++) p.collectables[i.ToString()] = 0;
            for (int gender = 0; gender < 2; gender++)
                for (int type = 1; type <= 6; type++) p.owned.Add(ArticleId(gender, type, 1));
            return p;
        }

        public Player NewHouse(Table t, JsonNode userData)
        {
            var p = NewPlayer(HOUSE_NAMES[t.number % HOUSE_NAMES.Length]);
            p.isHouse = true;
            p.image = (t.number % HOUSE_NAMES.Length + 1).ToString();
            p.bankroll = 100 * START_BANKROLL;
            p.userData = userData?.DeepClone();
            return p;
        }

        JsonObject Zone(Player p, JsonNode q)
        {
            string rt = Str(q["request_type"]) ?? "";
            var r = new JsonObject { ["response_type"] = rt };
            switch (rt)
            {
                case "what_is":
                    WhatIs(q, r);
                    break;
                case "my_info":
                    MyInfo(p, r);
                    break;
                case "global_ranking":
                    var ranked = players.Values.Distinct().Where(x => !x.isHouse).OrderByDescending(x => x.weeklyWinnings).ThenByDescending(x => x.bankroll).ToList();
                    r["players_rank"] = new JsonArray(ranked.Select((x, i) => (JsonNode)new JsonObject
                    {
                        ["fb_id"] = x.fbId, ["name"] = x.name, ["level_name"] = x.levelName,
                        ["weekly_winning_chips"] = x.weeklyWinnings, ["country"] = x.country, ["rank"] = i + 1
                    }).ToArray());
                    break;
                case "get_user_data":
                    r["player_id"] = p.id;
                    if (p.userData != null) r["user_data"] = p.userData.DeepClone();
                    break;
                case "set_user_data":
                    if (q["user_data"] is JsonObject) p.userData = q["user_data"].DeepClone();
                    r["status_code"] = 0;
                    break;
                case "all_claims":
                    r["claims"] = new JsonArray(p.milestones.Where(m => m.Value).Select(m => (JsonNode)new JsonObject
                    {
                        ["claim_code"] = m.Key, ["claim_id"] = int.Parse(m.Key), ["reward_amount"] = 1000, ["claim_count"] = 1
                    }).ToArray());
                    break;
                case "spin_rewards":
                    r["reward_details"] = new JsonArray(SPIN_REWARDS.Select((a, i) => (JsonNode)new JsonObject
                    {
                        ["reward_id"] = i + 1, ["reward_amount"] = a, ["desc"] = a + " chips"
                    }).ToArray());
                    break;
                case "claim_spin_reward":
                    int id = (int)Long(q["reward_id"]);
                    bool ok = p.freeSpins > 0 && id >= 1 && id <= SPIN_REWARDS.Length;
                    if (ok)
                    {
                        p.bankroll += SPIN_REWARDS[id - 1];
                        if (--p.freeSpins == 0) p.spinClaimTime = Now;
                    }
                    SpinStatus(p, r, ok);
                    break;
                case "claim_spin_reward_by_time":
                    ok = p.freeSpins == 0 && Now - p.spinClaimTime >= DAY_MS;
                    if (ok) p.freeSpins = 1;
                    SpinStatus(p, r, ok);
                    break;
                case "player_info":
                    players.TryGetValue(Str(q["player_id"]) ?? "", out Player other);
                    r["player_details"] = Details(other ?? p);
                    break;
                case "avatar_available_articles":
                    int gender = (int)Long(q["avatar_type"]), articleType = (int)Long(q["article_type_code"]);
                    r["article_type_code"] = articleType.ToString();
                    r["avatar_type"] = gender;
                    r["articles"] = new JsonArray(Enumerable.Range(1, ArticleCount(gender, articleType)).Select(k => (JsonNode)new JsonObject
                    {
                        ["article_id"] = ArticleId(gender, articleType, k), ["element"] = 1, ["render"] = 0, ["material"] = k,
                        ["price"] = ARTICLE_PRICES[(k - 1) % ARTICLE_PRICES.Length], ["desc"] = ARTICLE_TYPES[Math.Clamp(articleType, 0, 6)] + " " + k
                    }).ToArray());
                    break;
                case "avatar_owned_articles":
                    r["articles_owned"] = new JsonArray(p.owned.Select(a => (JsonNode)a).ToArray());
                    break;
                case "avatar_buy_articles":
                    BuyArticles(p, q, r);
                    break;
                case "ad_reward":
                    p.bankroll += AD_REWARD;
                    r["status_code"] = 0;
                    r["reward_amount"] = AD_REWARD;
                    r["bankroll"] = p.bankroll;
                    break;
                case "verify_purchase":
                    r["status_code"] = 0;
                    r["valid"] = 1;
                    r["bankroll"] = p.bankroll;
                    r["status_message"] = "purchase " + Str(q["purchase_token"]) + " could not be verified";
                    break;
                case "update_inquiry":
                    r["is_available"] = !string.IsNullOrEmpty(StandInServers.UpdateLink);
                    r["play_store_link"] = StandInServers.UpdateLink ?? "";
                    break;
                case "update_bonus":
                    r["status_code"] = 1;
                    break;
                case "products_catalog":
                    r["products_id"] = new JsonArray();
                    break;
                case "player_action":
                case "ready_to_play":
                case "refresh_table":
                case "rejoin_table":
                    r["status_code"] = p.table == null ? 1 : 0;
                    Room(p, q, false);
                    break;
                default:
                    r["status_code"] = 4;
                    break;
            }
            return r;
        }

        void Room(Player p, JsonNode q, bool viaRoom)
        {
            Table t = p.table;
            if (t == null) return;
            switch (Str(q["request_type"]))
            {
                case "player_action":
                    t.Act(t.SeatOf(p), Str(q["action"]), Long(q["action_money"]));
                    break;
                case "ready_to_play":
                    t.TryStart();
                    break;
                case "refresh_table":
                    t.SendState(p);
                    break;
                case "rejoin_table":
                    t.Rebuy(p, Long(q["amount"]));
                    break;
                case "player_info":
                    if (!viaRoom) break;
                    players.TryGetValue(Str(q["player_id"]) ?? "", out Player other);
                    var n = t.Note("player_info");
                    n["player_details"] = Details(other ?? p);
                    t.Send(p, n);
                    break;
            }
        }

        void Join(Conn c, Player p, JsonNode q)
        {
            var fail = new JsonObject { ["response_type"] = "join_room", ["room_name"] = "cash_games", ["status_code"] = 1 };
            if (Find(q, "user_data") is JsonObject userData) p.userData = userData.DeepClone();
            if (Find(q, "small_blind") == null && Find(q, "big_blind") == null)
            {
                string roomId = Str(Find(q, "room_id"));
                if (p.table == null || !string.IsNullOrEmpty(roomId) && roomId != p.table.id) { c.Respond(Conn.JOIN, 6, fail); return; }
                c.Respond(Conn.JOIN, 0, JoinOk(p.table));
                p.table.SendState(p);
                p.table.Later(1, p.table.TryStart);
                return;
            }
            long amount = Long(Find(q, "amount")), sb = Long(Find(q, "small_blind")), bb = Long(Find(q, "big_blind"));
            if (bb <= 0) bb = 2 * sb;
            p.table?.Leave(p);
            if (sb <= 0 || amount < bb || amount > p.bankroll) { c.Respond(Conn.JOIN, 6, fail); return; }
            ++nextTable;
            var t = new Table(this, nextTable, sb, bb);
            t.Sit(p, 0, amount);
            c.Respond(Conn.JOIN, 0, JoinOk(t));
            t.SendState(p);
            Player house = NewHouse(t, p.userData);
            t.Later(0.3, () => { t.Sit(house, 1, amount); t.Joined(house); });
            t.Later(1, t.TryStart);
        }

        static JsonObject JoinOk(Table t) => new JsonObject { ["response_type"] = "join_room", ["room_id"] = t.id, ["room_name"] = "cash_games" };

        void WhatIs(JsonNode q, JsonObject r)
        {
            var asked = q["milestone_codes"] as JsonArray ?? q["collectable_codes"] as JsonArray;
            bool Wanted(string code) => asked == null || asked.Count == 0 || asked.Any(a => Str(a) == code);
            if (q["table_stakes"] != null)
                r["table_stakes"] = new JsonObject
                {
                    ["min_bb_multiple"] = MIN_BB, ["max_bb_multiple"] = MAX_BB,
                    ["stake_values"] = new JsonArray(STAKES.Select(s => (JsonNode)new JsonObject { ["small_blind"] = s, ["big_blind"] = 2 * s }).ToArray())
                };
            else if (q["milestone_codes"] != null)
            {
                var desc = new JsonObject();
                var names = new JsonObject();
                foreach (var code in MilestoneCodes.Where(Wanted))
                {
                    int c = int.Parse(code);
                    int[] wins = { 0, 0, 1, 10, 50, 100 };
                    names[code] = c <= 5 ? wins[c] + (c == 2 ? " Win" : " Wins") : HAND_NAMES[c - 5] + " Winner";
                    desc[code] = c <= 5 ? "Win " + wins[c] + (c == 2 ? " hand" : " hands") : "Win a showdown holding " + HAND_NAMES[c - 5];
                }
                r["milestones_description"] = desc;
                r["milestones_name"] = names;
            }
            else if (q["collectable_codes"] != null)
            {
                var desc = new JsonObject();
                for (int c = 16; c <= 25; c++)
                    if (Wanted(c.ToString())) desc[c.ToString()] = c == 25 ? "Cool Streak" : HAND_NAMES[c - 15];
                r["collectable_description"] = desc;
            }
        }

        void MyInfo(Player p, JsonObject r)
        {
            r["player_id"] = p.id;
            r["name"] = p.name;
            r["badge"] = p.level < 5 ? "bronze" : p.level < 10 ? "silver" : "gold";
            r["level_name"] = p.levelName;
            r["xps"] = p.xps;
            r["level"] = p.level;
            r["free_spin_count"] = p.freeSpins;
            r["spin_claim_time"] = p.spinClaimTime;
            r["bankroll"] = p.bankroll;
            r["max_chips_won"] = p.maxChipsWon;
            r["total_hands_won"] = p.handsWon;
            r["total_hands_lost"] = p.handsLost;
            r["offer"] = 0;
            r["milestones"] = Map(p.milestones);
            r["collectables"] = Map(p.collectables);
            r["fb_claim"] = p.fbBonusPending ? 0 : 1;
            p.fbBonusPending = false;
        }

        static JsonObject Details(Player p) => new JsonObject
        {
            ["player_id"] = p.id, ["name"] = p.name, ["level_name"] = p.levelName, ["level"] = p.level, ["milestones"] = Map(p.milestones),
            ["bankroll"] = p.bankroll, ["total_hands_won"] = p.handsWon, ["total_hands_lost"] = p.handsLost, ["max_chips_won"] = p.maxChipsWon
        };

        static void SpinStatus(Player p, JsonObject r, bool ok)
        {
            r["status_code"] = ok ? 0 : 1;
            r["free_spin_count"] = p.freeSpins;
            r["bankroll"] = p.bankroll;
            r["spin_claim_time"] = p.spinClaimTime;
        }

        void BuyArticles(Player p, JsonNode q, JsonObject r)
        {
            var ids = (q["articles_to_buy"] as JsonArray ?? new JsonArray()).Select(a => (int)Long(a)).Distinct().ToList();
            long price = ids.Sum(a => ArticlePrice(a));
            int status = ids.Count == 0 || ids.Any(a => ArticlePrice(a) < 0) ? 1 : ids.Any(p.owned.Contains) ? 3 : price > p.bankroll ? 2 : 0;
            if (status == 0)
            {
                p.bankroll -= price;
                p.owned.AddRange(ids);
            }
            r["status_code"] = status;
            r["bankroll"] = p.bankroll;
            r["articles_owned"] = new JsonArray((status == 0 ? ids : new List<int>()).Select(a => (JsonNode)a).ToArray());
        }

        static int ArticleId(int gender, int type, int k) => gender * 100 + type * 10 + k;

        // As many articles as the game's art strips hold: a girl has 2 long and 8 short hair styles.
        static int ArticleCount(int gender, int type) => gender == 1 && type == 3 ? 8 : gender == 1 && type == 4 ? 2 : 3;

        static long ArticlePrice(int id)
        {
            int gender = id / 100, type = id / 10 % 10, k = id % 10;
            return gender > 1 || type < 1 || type > 6 || k < 1 || k > ArticleCount(gender, type) ? -1 : ARTICLE_PRICES[(k - 1) % ARTICLE_PRICES.Length];
        }

        public static IEnumerable<string> MilestoneCodes => new[] { 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15 }.Select(c => c.ToString());
        #endregion

        #region Json
        static JsonObject Map<T>(Dictionary<string, T> d)
        {
            var o = new JsonObject();
            foreach (var kv in d) o[kv.Key] = JsonValue.Create(kv.Value);
            return o;
        }

        public static JsonNode Parse(string text)
        {
            try { return JsonNode.Parse(text); } catch (Exception) { return null; }
        }

        public static string Str(JsonNode n)
        {
            if (n == null) return null;
            return n is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : n.ToJsonString();
        }

        public static long Long(JsonNode n)
        {
            string s = Str(n);
            return long.TryParse(s, out long l) ? l : double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (long)d : 0;
        }

        static JsonNode Find(JsonNode n, string key)
        {
            if (n is JsonObject o)
            {
                if (o.TryGetPropertyValue(key, out JsonNode v)) return v;
                foreach (var kv in o)
                    if (Find(kv.Value, key) is JsonNode f) return f;
            }
            else if (n is JsonArray a)
                foreach (var item in a)
                    if (Find(item, key) is JsonNode f) return f;
            return null;
        }
        #endregion
    }
}

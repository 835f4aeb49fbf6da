// Stand-in for the game's HTTP server: the per-path handlers and the per-user state kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        const int StartPoint = 8000;           // the client's own default PVP point (csPopupPvpController)
        const int PointStep = 100;
        const int MailLifeSeconds = 2592000;   // 30 days, as the client's local mails

        sealed class User
        {
            public string Id, Token, Nick = string.Empty, Adid = string.Empty;
            public List<KeyValuePair<string, string>> Auths = new List<KeyValuePair<string, string>>();
            public JsonObject Data = new JsonObject();
            public int Version;
            public List<Mail> Mails = new List<Mail>();
            public List<string> Logs = new List<string>();
            public HashSet<string> UsedCoupons = new HashSet<string>();
            public JsonArray Heros;
            public int Point = StartPoint, WinKeep;
            public HashSet<string> Played = new HashSet<string>(), Claimed = new HashSet<string>();
            public Dictionary<string, string> Products = new Dictionary<string, string>();
            public Dictionary<string, int> Hunt = new Dictionary<string, int>(), HuntRewarded = new Dictionary<string, int>();
        }

        sealed class Mail { public int No; public bool Read; public DateTime Expire; public JsonObject Info; }
        sealed class Room { public string Key, Owner, Target, Result; }

        readonly Dictionary<string, User> byAuth = new Dictionary<string, User>();
        readonly Dictionary<string, User> byToken = new Dictionary<string, User>();
        readonly Dictionary<string, User> byId = new Dictionary<string, User>();
        readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        int nextUser, nextMail, nextRoom;

        // Coupon code -> COUPON_INFO.TYPE (the reward branch csPopupSetting.CouponItemGet picks). Main adds --coupon CODE=TYPE.
        public Dictionary<string, string> Coupons = new Dictionary<string, string>();

        object Handle(string path, Dictionary<string, string> f, string token)
        {
            DateTime now = DateTime.Now;
            switch (path)
            {
                case "/public/auth/login": return Login(f);
                case "/public/auth/connect": return Connect(f, token);
                case "/public/util/time": return With(Ok(), "DATE", now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "TIME", now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
                case "/public/util/versionCheck": return With(Ok(), "android", "0");
                case "/public/util/serverCheck": return With(Ok(), "android", "1");
                case "/game.state/SAK/state.json": return With(Ok(), "android", "1");
                case "/project/api/checkusertime.php": return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
                case "/sak/pvp/checkPvpTime": return With(Ok(), "isPvpTime", "Y");
            }
            Func<User, JsonObject> h = UserHandler(path, f, now);
            if (h == null) return null;
            User u;
            if (!byToken.TryGetValue(token, out u)) return Fail("99", "unknown access token");
            return h(u);
        }

        Func<User, JsonObject> UserHandler(string path, Dictionary<string, string> f, DateTime now)
        {
            switch (path)
            {
                case "/public/userdata/getAll": return u => u.Data.Count == 0 ? Fail("-4", "no saved data") : Ok(new JsonObject { ["VERSION"] = Str(u.Version), ["DATA"] = u.Data.DeepClone() });
                case "/public/userdata/setAll": return u => SetData(u, Arg(f, "userdata"), true);
                case "/public/userdata/setElements": return u => SetData(u, Arg(f, "elements"), false);
                case "/public/userdata/getElements": return u => GetElements(u, Arg(f, "elementKeys"));
                case "/public/user/getInfo": return u => Ok(UserInfo(u));
                case "/public/user/setInfo": return u => { if (f.ContainsKey("ADID")) u.Adid = f["ADID"]; return Ok(UserInfo(u)); };
                case "/public/user/setNick": return u => SetNick(u, Arg(f, "nick").Trim());
                case "/public/log/set": return u => { u.Logs.Add(Arg(f, "type") + ":" + Arg(f, "exp")); return Ok(); };
                case "/public/coupon/check": return u => Coupon(u, Arg(f, "couponId"), false);
                case "/public/coupon/use": return u => Coupon(u, Arg(f, "couponId"), true);
                case "/public/mail/getList": return u => MailList(u, Arg(f, "mailNo"), now);
                case "/public/mail/send": return u => MailSend(u, f, now);
                case "/public/mail/delete": return u => MailDelete(u, Arg(f, "mailNo"), now);
                case "/irobo/term/setProduct": return u => { u.Products[Arg(f, "productKey")] = Arg(f, "day"); return Ok(Product(u, Arg(f, "productKey"))); };
                case "/irobo/term/getProduct": return u => u.Products.ContainsKey(Arg(f, "productKey")) ? Ok(Product(u, Arg(f, "productKey"))) : Fail("-3", "no such product");
                case "/irobo/term/getList": return u => Ok(new JsonArray(u.Products.Keys.Select(k => (JsonNode)Product(u, k)).ToArray()));
                case "/irobo/connect/info":
                case "/irobo/info/getDailyDungeon":
                case "/irobo/info/getExEventKey": return u => Ok(new JsonObject { ["USER_ID"] = u.Id, ["DATE"] = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) });
                case "/irobo/eventhunt/info": return u => Ok(HuntInfo(u));
                case "/irobo/eventhunt/setPoint": return u => Hunt(u, u.Hunt, Arg(f, "eventKey"), Arg(f, "huntCnt"));
                case "/irobo/eventhunt/reward": return u => Hunt(u, u.HuntRewarded, Arg(f, "eventKey"), Arg(f, "rewardPoint"));
                case "/sak/pvp/setHeros": return u => SetHeros(u, Arg(f, "heroInfo"));
                case "/sak/pvp/getInfo": return u => PvpMyInfo(u, now);
                case "/sak/pvp/getRank": return u => Ok(new JsonArray(Ranked().Take(10).Select(r => (JsonNode)RankRow(r)).ToArray()));
                case "/sak/pvp/matching": return u => Matching(u);
                case "/sak/pvp/getUserInfo": return u => byId.TryGetValue(Arg(f, "targetUserId"), out User t) && t.Heros != null ? Ok(EnemyInfo(t)) : Fail("-1", "no such pvp user");
                case "/sak/pvp/makeRoom": return u => MakeRoom(u, Arg(f, "targetUserId"));
                case "/sak/pvp/resultRoom": return u => ResultRoom(u, Arg(f, "roomId").Trim('"'), Arg(f, "result"), now);
                case "/sak/pvp/checkReward": return u => RewardState(u, Arg(f, "type"), now, false);
                case "/sak/pvp/setReward": return u => RewardState(u, Arg(f, "type"), now, true);
            }
            return null;
        }

        // ---- auth ----

        JsonObject Login(Dictionary<string, string> f)
        {
            string type = Arg(f, "authType"), id = Arg(f, "authId");
            if (type.Length == 0 || id.Length == 0) return Fail("-3", "authType and authId are required");
            User u;
            if (!byAuth.TryGetValue(type + "\n" + id, out u))
            {
                u = new User { Id = (++nextUser).ToString(CultureInfo.InvariantCulture), Token = Guid.NewGuid().ToString("N") };
                byToken[u.Token] = u;
                byId[u.Id] = u;
                Link(u, type, id);
            }
            return LoginReply(u);
        }

        // Links the platform account to the caller; an account that already has another user's game is refused.
        JsonObject Connect(Dictionary<string, string> f, string token)
        {
            string type = Arg(f, "authType"), id = Arg(f, "authId");
            if (type.Length == 0 || id.Length == 0) return Fail("-3", "authType and authId are required");
            User u, owner;
            if (!byToken.TryGetValue(token, out u)) return Fail("-2", "unknown access token");
            if (byAuth.TryGetValue(type + "\n" + id, out owner)) return owner == u ? LoginReply(u) : Fail("-3", "account already has a game");
            Link(u, type, id);
            return LoginReply(u);
        }

        void Link(User u, string type, string id)
        {
            byAuth[type + "\n" + id] = u;
            u.Auths.Add(new KeyValuePair<string, string>(type, id));
        }

        JsonObject LoginReply(User u)
        {
            JsonObject o = Ok(new JsonObject { ["ACCESSTOKEN"] = u.Token, ["USER_ID"] = u.Id, ["NICK"] = u.Nick, ["DATA_VERSION"] = Str(u.Version) });
            o["authTypes"] = new JsonArray(u.Auths.Select(a => (JsonNode)new JsonObject { ["AUTH_TYPE"] = a.Key, ["AUTH_TYPE_UID"] = a.Value }).ToArray());
            return o;
        }

        // ---- user data ----

        // setAll's field arrives URL-encoded twice (WWW.EscapeURL, then the form): decode once more.
        // Only a full upload over a copy already held raises the version: other devices' local copies must then be replaced.
        JsonObject SetData(User u, string text, bool all)
        {
            JsonObject data = ParseJson(all ? WebUtility.UrlDecode(text) : text) as JsonObject;
            if (data == null) return Fail("-3", (all ? "userdata" : "elements") + " must be a JSON object");
            if (all && u.Data.Count > 0) u.Version++;
            if (all) u.Data = data;
            else foreach (KeyValuePair<string, JsonNode> kv in data.ToList()) { data.Remove(kv.Key); u.Data[kv.Key] = kv.Value; }
            return Ok(new JsonObject { ["VERSION"] = Str(u.Version) });
        }

        JsonObject GetElements(User u, string text)
        {
            JsonArray keys = ParseJson(text) as JsonArray;
            if (keys == null) return Fail("-3", "elementKeys must be a JSON array");
            JsonObject data = new JsonObject();
            foreach (JsonNode k in keys)
            {
                string key = k?.ToString();
                if (key != null && u.Data.ContainsKey(key)) data[key] = u.Data[key]?.DeepClone();
            }
            return Ok(new JsonObject { ["VERSION"] = Str(u.Version), ["DATA"] = data });
        }

        JsonObject UserInfo(User u)
        {
            return new JsonObject { ["USER_ID"] = u.Id, ["NICK"] = u.Nick, ["DATA_VERSION"] = Str(u.Version), ["ADID"] = u.Adid };
        }

        JsonObject SetNick(User u, string nick)
        {
            if (nick.Length == 0) return Fail("-3", "nickname is empty");
            if (byId.Values.Any(o => o != u && string.Equals(o.Nick, nick, StringComparison.OrdinalIgnoreCase))) return Fail("-3", "nickname already taken");
            u.Nick = nick;
            return Ok(new JsonObject { ["NICK"] = nick });
        }

        // ---- coupons: unknown "-3", already used by this user "-5" ----

        JsonObject Coupon(User u, string code, bool use)
        {
            string type;
            if (!Coupons.TryGetValue(code, out type)) return Fail("-3", "unknown coupon");
            if (u.UsedCoupons.Contains(code)) return Fail("-5", "coupon already used");
            if (use) u.UsedCoupons.Add(code);
            return Ok(new JsonObject { ["COUPON_INFO"] = new JsonObject { ["COUPON_ID"] = code, ["TYPE"] = type } });
        }

        // ---- mail ----

        JsonObject MailList(User u, string readNo, DateTime now)
        {
            u.Mails.RemoveAll(m => m.Expire <= now);
            JsonArray list = new JsonArray();
            foreach (Mail m in u.Mails)
            {
                if (Str(m.No) == readNo) m.Read = true;
                list.Add(new JsonObject
                {
                    ["MAIL_NO"] = Str(m.No), ["_READ"] = m.Read ? "Y" : "N", ["_DELETE"] = "N",
                    ["EXPIRE_END_DT_TIMESTAMP_MINUS_NOW_TIMESTAMP"] = Str((int)(m.Expire - now).TotalSeconds),
                    ["MAIL_INFO"] = m.Info.DeepClone(),
                });
            }
            return Ok(list);
        }

        // MAIL_INFO keeps mailInfo's fields as strings (Type, Key, Count, Grade...) plus Title/Body.
        JsonObject MailSend(User u, Dictionary<string, string> f, DateTime now)
        {
            JsonObject given = ParseJson(Arg(f, "mailInfo")) as JsonObject;
            if (given == null) return Fail("-3", "mailInfo must be a JSON object");
            JsonObject info = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> kv in given)
                info[kv.Key] = kv.Value is JsonValue v && v.TryGetValue(out string s) ? s : kv.Value?.ToJsonString() ?? string.Empty;
            if (f.ContainsKey("mailTitle")) info["Title"] = f["mailTitle"];
            if (f.ContainsKey("mailBody")) info["Body"] = f["mailBody"];
            Mail m = new Mail { No = ++nextMail, Expire = now.AddSeconds(MailLifeSeconds), Info = info };
            u.Mails.Add(m);
            return Ok(new JsonObject { ["MAIL_NO"] = Str(m.No) });
        }

        JsonObject MailDelete(User u, string no, DateTime now)
        {
            int removed = u.Mails.RemoveAll(m => Str(m.No) == no && m.Expire > now);
            return removed > 0 ? Ok(new JsonObject { ["MAIL_NO"] = no }) : Fail("-1", "no such mail");
        }

        // ---- irobo products / event hunt (no caller in the game; kept per user) ----

        JsonObject Product(User u, string key)
        {
            return new JsonObject { ["PRODUCT_KEY"] = key, ["DAY"] = u.Products[key] };
        }

        JsonObject Hunt(User u, Dictionary<string, int> table, string key, string count)
        {
            int n;
            if (key.Length == 0 || !int.TryParse(count, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return Fail("-3", "eventKey and a number are required");
            table[key] = (table.TryGetValue(key, out int old) ? old : 0) + n;
            return Ok(HuntInfo(u));
        }

        JsonObject HuntInfo(User u)
        {
            JsonObject o = new JsonObject();
            foreach (string k in u.Hunt.Keys.Union(u.HuntRewarded.Keys))
                o[k] = new JsonObject { ["HUNT_CNT"] = Str(u.Hunt.GetValueOrDefault(k)), ["REWARD_POINT"] = Str(u.HuntRewarded.GetValueOrDefault(k)) };
            return o;
        }

        // ---- pvp ----

        JsonObject SetHeros(User u, string text)
        {
            JsonArray heros = ParseJson(text) as JsonArray;
            if (heros == null || heros.Any(h => !(h is JsonObject))) return Fail("-3", "heroInfo must be a JSON array of objects");
            u.Heros = heros;
            return Ok(new JsonObject { ["COUNT"] = Str(heros.Count) });
        }

        // A user is ranked once a party is stored; rank order is POINT, highest first.
        List<User> Ranked()
        {
            return byId.Values.Where(x => x.Heros != null).OrderByDescending(x => x.Point).ThenBy(x => int.Parse(x.Id, CultureInfo.InvariantCulture)).ToList();
        }

        JsonObject RankRow(User u)
        {
            List<User> ranked = Ranked();
            int rank = ranked.IndexOf(u) + 1;
            return new JsonObject
            {
                ["USER_ID"] = u.Id, ["USER_NICK"] = u.Nick, ["NICK"] = u.Nick, ["POINT"] = Str(u.Point), ["RANK"] = Str(rank),
                ["PERSENTAGE"] = (100.0 * rank / ranked.Count).ToString("0.##", CultureInfo.InvariantCulture),
            };
        }

        JsonObject HeroInfo(User u)
        {
            return new JsonObject { ["USER_ID"] = u.Id, ["HERO_INFO"] = u.Heros?.DeepClone() ?? new JsonArray() };
        }

        // Season = ISO week: RANK_NO "yyyyww", RANK_END its Sunday.
        static string Season(DateTime now) { return Str(ISOWeek.GetYear(now) * 100 + ISOWeek.GetWeekOfYear(now)); }

        JsonObject PvpMyInfo(User u, DateTime now)
        {
            DateTime end = now.Date.AddDays((7 - (int)now.DayOfWeek) % 7);
            JsonObject r = new JsonObject { ["rankInfo"] = new JsonObject { ["RANK_NO"] = Season(now), ["RANK_END"] = end.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) } };
            if (u.Heros == null) r["userRanking"] = "null";
            else
            {
                r["userRanking"] = RankRow(u);
                r["userRankingPast"] = new JsonObject { ["POINT"] = Str(u.Point), ["RANK_NO"] = Season(now) };
            }
            r["heroInfo"] = HeroInfo(u);
            return Ok(r);
        }

        JsonObject EnemyInfo(User t)
        {
            return new JsonObject { ["userRanking"] = RankRow(t), ["heroInfo"] = HeroInfo(t) };
        }

        // Opponent: a ranked user other than the caller, nearest in POINT (ties at random).
        JsonObject Matching(User u)
        {
            List<User> others = Ranked().Where(x => x != u).OrderBy(x => Math.Abs(x.Point - u.Point)).ThenBy(x => Random.Shared.Next()).ToList();
            return others.Count > 0 ? Ok(EnemyInfo(others[0])) : Fail("-1", "no opponent with a pvp party");
        }

        JsonObject MakeRoom(User u, string target)
        {
            if (!byId.TryGetValue(target, out User t) || t.Heros == null || t == u) return Fail("-1", "no such opponent");
            Room room = new Room { Key = "R" + (++nextRoom).ToString(CultureInfo.InvariantCulture), Owner = u.Id, Target = t.Id };
            rooms[room.Key] = room;
            return Ok(new JsonObject { ["pvpKey"] = room.Key, ["targetUserId"] = t.Id });
        }

        // W: +100 point and the win streak grows; L: -100 (not below 0) and the streak resets; DRAW/D: no change.
        JsonObject ResultRoom(User u, string roomId, string result, DateTime now)
        {
            if (!rooms.TryGetValue(roomId, out Room room) || room.Owner != u.Id) return Fail("-1", "no such room");
            if (room.Result != null) return Fail("-2", "room result already set");
            int change;
            switch (result)
            {
                case "W": change = PointStep; u.WinKeep++; break;
                case "L": change = -Math.Min(PointStep, u.Point); u.WinKeep = 0; break;
                case "DRAW": case "D": change = 0; u.WinKeep = 0; break;
                default: return Fail("-3", "result must be W, L or DRAW");
            }
            room.Result = result;
            u.Point += change;
            u.Played.Add("day:" + now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            u.Played.Add("week:" + Season(now));
            JsonObject o = Ok(new JsonObject { ["roomId"] = roomId, ["resPoint"] = Str(change), ["resultPoint"] = Str(u.Point) });
            o["pvpResult"] = result;
            o["userPvpInfo"] = new JsonObject { ["CNT_PVP_WIN_KEEP"] = Str(u.WinKeep), ["POINT"] = Str(u.Point) };
            return o;
        }

        // type "day" (today) or "week" (this season): "1" claimable, "-2" already claimed, "-3" no battle played.
        JsonObject RewardState(User u, string type, DateTime now, bool claim)
        {
            string period;
            if (type == "day") period = "day:" + now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            else if (type == "week" || type == "season") period = "week:" + Season(now);
            else return Fail("-1", "type must be day or week");
            if (u.Claimed.Contains(period)) return Fail("-2", "reward already claimed");
            if (!u.Played.Contains(period)) return Fail("-3", "no pvp battle played");
            if (claim) u.Claimed.Add(period);
            return Ok(new JsonObject { ["type"] = type, ["RANK_NO"] = Season(now) });
        }

        // ---- helpers ----

        static string Arg(Dictionary<string, string> f, string key)
        {
            return f.TryGetValue(key, out string v) ? v : string.Empty;
        }

        static string Str(int n) { return n.ToString(CultureInfo.InvariantCulture); }

        static JsonNode ParseJson(string text)
        {
            // Walking the tree materialises it, so duplicate keys fail here and not later.
            try { JsonNode n = JsonNode.Parse(text); Walk(n); return n; }
            catch (Exception) { return null; }
        }

        static void Walk(JsonNode n)
        {
            if (n is JsonObject o) foreach (KeyValuePair<string, JsonNode> kv in o) Walk(kv.Value);
            else if (n is JsonArray a) foreach (JsonNode x in a) Walk(x);
        }

        static JsonObject With(JsonObject o, params string[] pairs)
        {
            for (int i = 0; i + 1 < pairs.Length; i += 2) o[pairs[i]] = pairs[i + 1];
            return o;
        }
    }
}

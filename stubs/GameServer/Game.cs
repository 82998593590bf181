// Game-server stand-in: the players kept in memory and the answer to each command (module.action).
// Every command answers ret 0 with the data shape the client reads; the commands with an effect
// change the player's tables and answer a changeObject patch of what changed. Costs and rewards
// come from the game's own tables (GameData); where the real rule can't be known from the client,
// the rule here is a plain one and the comment says so.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    internal class User
    {
        public int Id;
        public string Token;
        public JObject Tables = new JObject();          // the player's rows, as the client imports them
        public JObject Mails = new JObject();           // mailId -> mail
        public JObject Records = new JObject();         // recordId -> battle record (revenge list)
        public JObject Fostering = new JObject();       // instanceId -> my monster fostered at a friend
        public JObject FosterageSlot = new JObject();   // slot -> a friend's monster fostered with me
        public JObject HonourGiven = new JObject();     // friendId -> 1 when honour was given to that friend
        public JObject HonourToCollect = new JObject(); // friendId -> 1 when that friend gave honour to me
        public JObject LendTeam = new JObject();
        public JArray UsingTeam = new JArray();         // [{heroId, instanceId}] by team, as the game sends it
        public JToken RankTeam;
        public int LastLoginTime;
        public int NextInstanceId = 1;
        public int NextMailId = 1;
        public List<JObject> Pushes = new List<JObject>(); // {mod, act, data} waiting for the player's socket
        public JObject OfflineReward = new JObject();   // {descKey, rewardId} owed for the time away, until accepted
        public JArray AttackedReward = new JArray();    // [{rewardId, userId, time}] owed for raids suffered, until accepted

        public JObject Row(string table)
        {
            if (!(Tables[table] is JObject row))
                Tables[table] = row = new JObject();
            return row;
        }
    }

    internal static class Game
    {
        private static readonly object _lock = new object();
        private static Dictionary<int, User> _users = new Dictionary<int, User>();
        private static Dictionary<string, int> _tokens = new Dictionary<string, int>();
        private static Dictionary<string, byte[]> _avatars = new Dictionary<string, byte[]>();
        private static int _nextUserId = 10001;
        private static int _nextRecordId = 1;
        private static HashSet<string> _receipts = new HashSet<string>(); // the store transactions granted

        // The key the stand-in store (stubs/UnityIAP, StandInStore.ReceiptKey) signs its receipts
        // with: base64 HMAC-SHA256 of the receipt's purchase json.
        private const string ReceiptKey = "stand-in store receipts";

        public static int Now
        {
            get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public static void Reset()
        {
            lock (_lock)
            {
                _users = new Dictionary<int, User>();
                _tokens = new Dictionary<string, int>();
                _avatars = new Dictionary<string, byte[]>();
                _nextUserId = 10001;
                _nextRecordId = 1;
                _receipts = new HashSet<string>();
            }
        }

        public static byte[] Avatar(string name)
        {
            lock (_lock)
                return _avatars.TryGetValue(name, out byte[] image) ? image : null;
        }

        // The pushes waiting for a player, taken: they go out after the reply to the player's next
        // socket request (a heartbeat at the latest).
        public static List<JObject> TakePushes(int userId)
        {
            lock (_lock)
            {
                if (!_users.TryGetValue(userId, out User user))
                    return new List<JObject>();
                List<JObject> pushes = user.Pushes;
                user.Pushes = new List<JObject>();
                return pushes;
            }
        }

        public static void Arrange(int userId, Action<JObject> tables)
        {
            lock (_lock)
                tables(_users[userId].Tables);
        }

        public static void ArrangeMails(int userId, Action<JObject> mails)
        {
            lock (_lock)
                mails(_users[userId].Mails);
        }

        // ---------------------------------------------------------------- dispatch

        public static (int ret, JToken data) Handle(string mod, string act, JObject p, Connection connection)
        {
            lock (_lock)
            {
                string command = mod + "." + act;
                switch (command)
                {
                    case "system.getAccessUrl":
                        return Ok(new JObject { ["ServerUrl"] = Server.ServerUrl, ["WebSocketUrl"] = Server.WebSocketUrl, ["AvatarUrl"] = Server.AvatarUrl });
                    case "user.register":
                        return Ok(LoginData(Register(p), false));
                    case "user.login":
                        return Login(p);
                    case "checkToken.access":
                        if (!_tokens.TryGetValue((string)p["socketToken"] ?? "", out int tokenUser))
                            return (ErrorCode.SOCKET_TOKEN_WORNG, new JObject());
                        if (connection != null)
                            connection.UserId = tokenUser;
                        return Ok(new JObject());
                    case "heartBeat.access":
                    case "Statistic.add":
                        return Ok(new JObject());
                }
                int userId = connection != null && connection.UserId > 0 ? connection.UserId : Int(p, "userId");
                if (!_users.TryGetValue(userId, out User user))
                    return (ErrorCode.GAME_ERR_USER_NOT_FOUND, new JObject());
                var c = new Change(user);
                switch (command)
                {
                    case "user.getSocketToken":
                        OweOfflineReward(user);
                        return Ok(new JObject { ["socketToken"] = NewToken(user), ["offlineReward"] = user.OfflineReward.DeepClone(), ["attackedReward"] = user.AttackedReward.DeepClone() });
                    case "user.syncData": return Ok(SyncData(user, p));
                    case "user.summary": return Ok(new JArray(Ids(p, "playerId").Where(_users.ContainsKey).Select(id => Player(_users[id]))));
                    case "user.visit": return Visit(user, Int(p, "playerId"));
                    case "user.finishOpenCG": return FinishOpenCG(c, p);
                    case "user.uploadAvatar":
                        _avatars[AvatarName(user.Id)] = Convert.FromBase64String((string)p["image"] ?? "");
                        return Ok(new JObject());
                    case "user.bindThirdId": return BindThirdId(c, p);
                    case "user.acceptOfflineReward":
                        c.Give(GameData.RewardList(Int(user.OfflineReward, "rewardId")));
                        user.OfflineReward = new JObject();
                        return c.Reply();
                    case "user.acceptAttackedReward":
                        foreach (JToken owed in user.AttackedReward)
                            c.Give(GameData.RewardList(Int(owed, "rewardId")));
                        user.AttackedReward = new JArray();
                        return c.Reply();
                    case "user.acceptBindThirdIdReward":
                        return UserReward(c, "bindRewardStatus", 1, 2, "bindFacebookReward");
                    case "user.changeFacebookLikeRewardStatus":
                        if (Int(user.Row("user"), "facebookLikeReward") < 2)
                            c.Set("user", "facebookLikeReward", 2);
                        return c.Reply();
                    case "user.claimFacebookLikeReward":
                        return UserReward(c, "facebookLikeReward", 2, 3, "facebookLikeRewardId");
                    case "user.updateIpInfo":
                    case "user.findMyFriends":
                    case "user.bindPushToken":
                        return Ok(new JObject());
                    case "guide.update":
                        if (Json(p, "data") is JObject guide)
                        {
                            foreach (var pair in guide)
                                user.Row("guide")[pair.Key] = pair.Value;
                        }
                        return Ok(new JObject());
                    case "user.getDailyReward": return DailyReward(c);
                    case "Area.selectMode": return SelectMode(c);
                    case "Dash.enter": return EnterMode(c, "spaceShipDash");
                    case "Dash.end": return DashEnd(c, p);
                    case "FlightShoot.begin": return EnterMode(c, "flightShoot");
                    case "FlightShoot.end": return FlightShootEnd(c, p);
                    case "Battle.relay": return Relay(c, p);
                    case "spaceShip.revengeList": return Ok(RecordList(user));
                    case "spaceShip.surpriseFriendList":
                        return Ok(new JArray(Friends(user).Select(id => Target(user, _users[id], _users[id].LastLoginTime))));
                    case "spaceShip.surpriseRevengeList":
                        return Ok(new JArray(user.Records.Properties().Select(r => r.Value).Where(r => _users.ContainsKey(Int(r, "userId")))
                            .GroupBy(r => Int(r, "userId")).Select(g => Target(user, _users[g.Key], g.Max(r => Int(r, "time"))))));
                    case "spaceShip.surpriseAttack": return SurpriseAttack(c, p);
                    case "spaceShip.upgradePart": return UpgradePart(c, Int(p, "spaceShipId").ToString(), Int(p, "partId"), true);
                    case "spaceShip.fixPart": return FixPart(c, p);
                    case "spaceShip.claimProduction": return ClaimProduction(c);
                    case "spaceShip.claimSpaceShipShareReward":
                        // Plain rule: each share gives the share reward.
                        c.Give(GameData.RewardList(Int(GameData.Config("user.json"), "facebookShareRewardId")));
                        return c.Reply();
                    case "spaceShip.claimSpaceShipReward": return ClaimSpaceShipReward(c, Int(p, "spaceShipRewardId"));
                    case "hero.usedItemAddExp": return HeroAddExp(c, p);
                    case "hero.upgradeGrade": return HeroUpgradeGrade(c, Int(p, "heroId"));
                    case "hero.unlockHero": return HeroUnlock(c, Int(p, "heroId"));
                    case "monster.upgradeExp": return MonsterUpgrade(c, p, false);
                    case "monster.upgradeGrade": return MonsterUpgrade(c, p, true);
                    case "monsterEgg.open": return OpenEgg(c, Int(p, "eggId"));
                    case "heroPiecePack.open": return OpenPack(c, Int(p, "packId"));
                    case "item.setSelected":
                        // {itemId} per mode; itemId -1 takes the item off, which leaves no itemId.
                        c.Set("item", "selected", (string)p["mode"], Int(p, "itemId") < 0 ? new JObject() : new JObject { ["itemId"] = Int(p, "itemId") });
                        return c.Reply();
                    case "resource.checkResource":
                        foreach (var pair in user.Row("resource").Properties().ToList())
                            c.Recover(pair.Name);
                        return Ok(new JObject { ["resource"] = user.Row("resource").DeepClone() });
                    case "resource.getHonourStatus": return Ok(HonourStatus(user));
                    case "resource.handselHonour": return HandselHonour(user, p);
                    case "resource.acceptHonour": return AcceptHonour(c, p);
                    case "resource.finishWatchingAds":
                        // The ads stand-in never shows an ad, so no reward rule is known for it.
                        return c.Reply();
                    case "shop.getHonourSelling": return HonourSelling(c);
                    case "shop.buyProduct": return BuyProduct(c, Int(p, "productId"), null);
                    case "shop.buyHonourProduct": return BuyProduct(c, Int(p, "productId"), "normalHonourBoughtCount");
                    case "shop.buyUniqueHonourProduct": return BuyProduct(c, Int(p, "productId"), "uniqueHonourBoughtCount");
                    case "shop.unlockHonourSlot": return UnlockHonourSlot(c, Int(p, "slot"));
                    case "giftPack.sellGiftPack": return SellGiftPack(c, p);
                    case "giftPack.updatePopupCount":
                        foreach (int id in Ids(p, "giftPack"))
                            c.Set("giftPack", id.ToString(), "popupCount", Int(user.Row("giftPack")[id.ToString()], "popupCount") + 1);
                        return c.Reply();
                    case "pay.iapValidating": return IapValidating(c, p);
                    case "mail.checkMailBox":
                        // A mail is gone once its expireTime (the cell's countdown) has passed.
                        foreach (JProperty mail in user.Mails.Properties().Where(m => Int(m.Value, "expireTime") <= Now).ToList())
                            mail.Remove();
                        return Ok(user.Mails.DeepClone());
                    case "mail.getMailReward": return MailReward(c, (string)p["mailId"]);
                    case "mail.delMail":
                        user.Mails.Remove((string)p["mailId"] ?? "");
                        return c.Reply();
                    case "LeagueRank.getRankInfo": return RankInfo(user, Int(p, "start"), Int(p, "end"));
                    case "lendTeam.set":
                        user.LendTeam = new JObject { ["heroId"] = Int(p, "heroId"), ["monsterInstanceId"] = Int(p, "monsterInstanceId") };
                        return Ok(new JObject());
                    case "lendTeam.setUsingTeam":
                        user.UsingTeam = Json(p, "usingTeam") as JArray ?? new JArray();
                        return Ok(new JObject());
                    case "lendTeam.friendTeam": return Ok(new JObject { ["list"] = new JArray(Friends(user).Select(id => LendTeam(_users[id]))) });
                    case "friend.getUser": return Ok(FindUsers(user, (string)p["key"] ?? ""));
                    case "friend.addFriend": return AddFriend(c, Int(p, "friendId"));
                    case "friend.confirmFriend": return ConfirmFriend(c, Int(p, "friendId"), Int(p, "agree") == 1);
                    case "friend.recommendFriend":
                        return Ok(new JArray(_users.Values.Where(u => u != user && !Friends(user).Contains(u.Id)).Take(10).Select(Player)));
                    case "friend.claimPendingReward": return ClaimFriendReward(c, p, "pendingReward");
                    case "friend.claimInviteReward": return ClaimFriendReward(c, p, "inviteReward");
                    case "friend.completeRequest":
                    case "friend.addRequest":
                        // Platform (Facebook) requests are between Facebook accounts, which the
                        // sign-in stand-in never has: nothing to record.
                        return c.Reply();
                    case "fosterage.getFostering": return Ok(user.Fostering.DeepClone());
                    case "fosterage.getFosterageSlot": return Ok(user.FosterageSlot.DeepClone());
                    case "fosterage.fosterMonster": return FosterMonster(user, p);
                    case "fosterage.removeMonster": return RemoveFostered(c, Int(p, "friendId"), Int(p, "slot"));
                    case "fosterage.settle": return SettleFostering(c);
                    case "fosterage.expandSlot": return ExpandSlot(c);
                }
                // A command the stand-in has no rule for (the debug-only test.* commands).
                return Ok(new JObject());
            }
        }

        private static (int, JToken) Ok(JToken data)
        {
            return (ErrorCode.SUCCESS, data);
        }

        // ---------------------------------------------------------------- parameters

        public static int ToInt(JToken value, int otherwise = 0)
        {
            if (value == null)
                return otherwise;
            switch (value.Type)
            {
                case JTokenType.Integer:
                case JTokenType.Float:
                    return (int)(double)value;
                case JTokenType.Boolean:
                    return (bool)value ? 1 : 0;
                case JTokenType.String:
                    return double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (int)d : otherwise;
            }
            return otherwise;
        }

        public static int Int(JToken parent, string key, int otherwise = 0)
        {
            return ToInt((parent as JObject)?[key], otherwise);
        }

        // A parameter the client sends as a JSON string (over HTTP every field is a string).
        private static JToken Json(JObject p, string key)
        {
            JToken value = p[key];
            if (value != null && value.Type == JTokenType.String)
            {
                try { return JToken.Parse((string)value); }
                catch (JsonException) { return value; }
            }
            return value;
        }

        private static List<int> Ids(JObject p, string key)
        {
            JToken value = Json(p, key);
            if (value is JArray list)
                return list.Select(v => ToInt(v)).ToList();
            return value == null ? new List<int>() : new List<int> { ToInt(value) };
        }

        // ---------------------------------------------------------------- log-in

        // No fosterage table: that one is the client's own record of the fosterings it has seen,
        // which it compares with fosterage.getFostering to show those that have ended since.
        private static readonly string[][] _tableConfigs =
        {
            new[] { "resource", "resource.json" }, new[] { "item", "item.json" }, new[] { "hero", "hero.json" },
            new[] { "monster", "monster.json" }, new[] { "heroPiece", "heroPiece.json" }, new[] { "heroPiecePack", "heroPiecePack.json" },
            new[] { "monsterEgg", "monsterEgg.json" }, new[] { "spaceShip", "spaceShip.json" }, new[] { "spaceShipReward", "spaceShipReward.json" },
            new[] { "battle", "battle.json" }, new[] { "shop", "shop.json" }, new[] { "friend", "friend.json" },
            new[] { "giftPack", "giftPack.json" }, new[] { "dailyReward", "dailyReward.json" }, new[] { "area", "area.json" },
            new[] { "unlockSystem", "unlockSystem.json" },
        };

        // A new player: each table starts from its config's initData, with the keys the client
        // indexes without a check added where the initData lacks them; the user row is built from
        // what the client sent.
        private static User Register(JObject p)
        {
            var user = new User { Id = _nextUserId++ };
            foreach (string[] pair in _tableConfigs)
            {
                if (GameData.Config(pair[1])?["initData"] is JObject init)
                    user.Tables[pair[0]] = init.DeepClone();
            }
            Ensure(user.Row("area"), new JObject { ["areaId"] = 1, ["mode"] = new JObject { ["sequenceIndex"] = 0, ["sequenceId"] = 0 } });
            Ensure(user.Row("resource"), new JObject { ["gold"] = new JObject { ["count"] = 0 }, ["gem"] = new JObject { ["count"] = 0 }, ["energy"] = new JObject { ["count"] = 0 } });
            Ensure(user.Row("item"), new JObject { ["items"] = new JObject(), ["selected"] = new JObject() });
            Ensure(user.Row("hero"), new JObject { ["heros"] = new JObject() });
            Ensure(user.Row("monster"), new JObject { ["monsters"] = new JObject() });
            Ensure(user.Row("heroPiece"), new JObject { ["list"] = new JObject() });
            Ensure(user.Row("spaceShip"), new JObject { ["spaceShips"] = new JObject() });
            Ensure(user.Row("battle"), new JObject { ["friendBoss"] = new JObject(), ["spaceShipDash"] = new JObject(), ["flightShoot"] = new JObject() });
            Ensure(user.Row("shop"), new JObject { ["shops"] = new JObject { ["products"] = new JObject() } });
            Ensure(user.Row("friend"), new JObject { ["friends"] = new JObject(), ["requests"] = new JObject(), ["pendings"] = new JObject(), ["platformRequest"] = new JArray(), ["inviteReward"] = new JObject(), ["pendingReward"] = new JObject() });
            user.Row("unlockSystem");
            user.Row("customize")["finishOpenCG"] = false;
            JObject row = user.Row("user");
            row["id"] = user.Id;
            row["userId"] = user.Id;
            row["name"] = (string)p["name"] ?? "Raider";
            row["avatar"] = (string)p["avatar"] ?? "1";
            row["nationalFlag"] = (string)p["nationalFlag"] ?? "";
            row["country"] = (string)p["country"] ?? "none";
            row["systemLanguage"] = (string)p["systemLanguage"] ?? "";
            row["timeZone"] = Int(p, "timeZone");
            row["env"] = "test";
            row["bindRewardStatus"] = 0;
            row["facebookLikeReward"] = 1;
            foreach (string key in new[] { "facebookId", "weixinId" })
            {
                if (p[key] != null)
                    row[key] = (string)p[key];
            }
            // Two welcome mails, so a new player's mail box has one to claim and one to read and
            // delete; the attachment (a list of reward ids) is the first reward of reward.json. A
            // system mail has no sender name: the client colours the sender's name where the text
            // holds it.
            JProperty firstReward = GameData.Section("reward.json", "config")?.Properties().FirstOrDefault();
            user.Mails["1"] = new JObject
            {
                ["mailId"] = 1, ["isNew"] = true, ["title"] = "Welcome", ["content"] = "Welcome aboard, captain.", ["mailType"] = "system",
                ["userId"] = 0, ["userAvatar"] = 0, ["hadVIP"] = false, ["time"] = Now, ["expireTime"] = Now + 30 * 86400,
                ["rewards"] = firstReward == null ? new JArray() : new JArray(ToInt(firstReward.Name)),
            };
            user.Mails["2"] = new JObject
            {
                ["mailId"] = 2, ["isNew"] = true, ["title"] = "Flight rules", ["content"] = "Explore the map, raid ships and keep your own repaired.", ["mailType"] = "system",
                ["userId"] = 0, ["userAvatar"] = 0, ["hadVIP"] = false, ["time"] = Now, ["expireTime"] = Now + 30 * 86400, ["rewards"] = new JArray(),
            };
            user.NextMailId = 3;
            _users[user.Id] = user;
            new Change(user).UnlockSystems();
            return user;
        }

        private static void Ensure(JObject row, JObject defaults)
        {
            foreach (var pair in defaults)
            {
                if (row[pair.Key] == null)
                    row[pair.Key] = pair.Value;
            }
        }

        private static (int, JToken) Login(JObject p)
        {
            User user = null;
            if (p["userId"] != null)
                _users.TryGetValue(Int(p, "userId"), out user);
            foreach (string key in new[] { "facebookId", "weixinId" })
            {
                if (p[key] != null && (user == null || (string)user.Row("user")[key] != (string)p[key]))
                    user = _users.Values.FirstOrDefault(u => (string)u.Row("user")[key] == (string)p[key]);
            }
            if (user == null)
                return (ErrorCode.GAME_ERR_USER_NOT_FOUND, new JObject());
            user.Row("user")["timeZone"] = Int(p, "timeZone");
            DailyDays(new Change(user));
            return Ok(LoginData(user, true));
        }

        private static JObject LoginData(User user, bool login)
        {
            if (login)
                OweOfflineReward(user);
            user.LastLoginTime = Now;
            user.Row("user")["lastLoginTime"] = Now;
            var data = new JObject
            {
                ["socketToken"] = NewToken(user),
                ["userGameData"] = user.Tables.DeepClone(),
                // Signed up = today's daily reward already claimed.
                ["isSignUp"] = login && Int(user.Row("user"), "dailyRewardTime") / 86400 == Now / 86400,
                ["offlineReward"] = user.OfflineReward.DeepClone(),
                ["attackedReward"] = user.AttackedReward.DeepClone(),
            };
            return data;
        }

        // Plain rule (the real one can't be known from the client): coming back (a log-in, or a new
        // socket token) at least an hour after the last log-in (user.lastLoginTime) owes the
        // offline reward, the first reward of reward.json, until it is accepted.
        private static void OweOfflineReward(User user)
        {
            JObject row = user.Row("user");
            if (user.OfflineReward.Count == 0 && Now - Int(row, "lastLoginTime", Now) >= 3600)
                user.OfflineReward = new JObject { ["descKey"] = "Welcome back! Your crew kept working while you were away.", ["rewardId"] = ToInt(GameData.Section("reward.json", "config")?.Properties().FirstOrDefault()?.Name) };
            row["lastLoginTime"] = Now;
        }

        private static string NewToken(User user)
        {
            if (user.Token != null)
                _tokens.Remove(user.Token);
            user.Token = Guid.NewGuid().ToString("N");
            _tokens[user.Token] = user.Id;
            return user.Token;
        }

        // The avatar file name the client asks for: SHA1 of the user id and the client's salt.
        private static string AvatarName(int userId)
        {
            return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(userId + "0027Garrevik"))).ToLowerInvariant();
        }

        // key = [[module, sub, id], ...]: each path's value from the tables, as a changeObject.
        private static JArray SyncData(User user, JObject p)
        {
            var list = new JArray();
            if (!(Json(p, "key") is JArray keys))
                return list;
            foreach (JToken key in keys)
            {
                string[] path = key.Select(k => (string)k).ToArray();
                if (path.Length == 0 || user.Tables[path[0]] == null)
                    continue;
                JToken value = user.Tables[path[0]];
                for (int i = 1; i < path.Length && value != null; i++)
                    value = value[path[i]];
                JToken patch = value?.DeepClone();
                for (int i = path.Length - 1; i >= 0; i--)
                    patch = new JObject { [path[i]] = patch };
                list.Add(patch);
            }
            return list;
        }

        private static JObject Player(User u)
        {
            JObject row = u.Row("user");
            int shipId = ToInt(CurrentShip(u).id);
            return new JObject
            {
                ["userId"] = u.Id, ["name"] = row["name"], ["userName"] = row["name"], ["avatar"] = row["avatar"], ["userAvatar"] = row["avatar"],
                ["hadVIP"] = false, ["cup"] = 0, ["spaceShipId"] = shipId, ["spaceShip"] = new JObject { ["spaceShipId"] = shipId },
                ["lastLoginTime"] = u.LastLoginTime, ["canFoster"] = true, ["usingTeam"] = UsingTeam(u),
                ["time"] = u.LastLoginTime, ["areaId"] = Int(u.Row("area"), "areaId"),
            };
        }

        // The team in use as the visit and request views read it: the heroes and the pets by team,
        // the player's own rows (null for an empty place).
        private static JObject UsingTeam(User u)
        {
            return new JObject
            {
                ["heros"] = new JArray(u.UsingTeam.Select(t => Int(t, "heroId") == 0 ? null : Hero(u, Int(t, "heroId")))),
                ["monsters"] = new JArray(u.UsingTeam.Select(t => u.Row("monster")["monsters"]?[Int(t, "instanceId").ToString()]?.DeepClone())),
            };
        }

        private static (int, JToken) Visit(User me, int playerId)
        {
            if (!_users.TryGetValue(playerId, out User u))
                return (ErrorCode.GAME_ERR_USER_NOT_FOUND, new JObject());
            JObject data = Player(u);
            data["user"] = Player(u);
            JObject ship = (JObject)CurrentShip(u).row.DeepClone();
            ship["spaceShipId"] = ToInt(CurrentShip(u).id);
            data["spaceShip"] = ship;
            data["selected"] = u.Row("item")["selected"]?.DeepClone() ?? new JObject();
            data["fosterageSlotCount"] = Int(u.Row("resource")["fosterageSlot"], "count");
            data["unlockSystem"] = u.Row("unlockSystem").DeepClone();
            data["fosterageSlot"] = u.FosterageSlot.DeepClone();
            return Ok(data);
        }

        private static (int, JToken) FinishOpenCG(Change c, JObject p)
        {
            foreach (string key in new[] { "name", "avatar", "nationalFlag" })
            {
                if (p[key] != null)
                    c.Set("user", key, (string)p[key]);
            }
            if (Json(p, "data") is JObject data)
            {
                foreach (var pair in data)
                    c.Set("customize", pair.Key, pair.Value);
            }
            return c.Reply();
        }

        private static (int, JToken) BindThirdId(Change c, JObject p)
        {
            string type = (string)p["type"] ?? "";
            c.Set("user", type + "Id", (string)p["thirdId"]);
            if (type == "facebook" && Int(c.User.Row("user"), "bindRewardStatus") == 0)
                c.Set("user", "bindRewardStatus", 1);
            // Binding from a ship part's "upgrade by binding" raises that part one level at no cost.
            if (p["partId"] != null)
                return UpgradePart(c, CurrentShip(c.User).id, Int(p, "partId"), false);
            return c.Reply();
        }

        // A one-time reward of the user row: status from -> to, reward id from user.json.
        private static (int, JToken) UserReward(Change c, string status, int from, int to, string rewardKey)
        {
            if (Int(c.User.Row("user"), status) != from)
                return (ErrorCode.Unknown, new JObject());
            c.Set("user", status, to);
            c.Give(GameData.RewardList(Int(GameData.Config("user.json"), rewardKey)));
            return c.Reply();
        }

        // Plain rule: the next unclaimed day of dailyReward.json (by "day") is claimed, once a day;
        // after the last day the days start over, on a day after the last claim (at log-in, too).
        // The days, or null when today's is claimed (user.dailyRewardTime).
        private static List<JObject> DailyDays(Change c)
        {
            JObject row = c.User.Row("dailyReward");
            if (Int(c.User.Row("user"), "dailyRewardTime") / 86400 == Now / 86400)
                return null;
            var days = (GameData.Section("dailyReward.json", "config")?.Properties().Select(d => (JObject)d.Value) ?? Enumerable.Empty<JObject>()).OrderBy(d => Int(d, "day")).ToList();
            if (days.All(d => (bool?)row[Int(d, "day").ToString()]?["status"] == true))
            {
                foreach (JObject d in days)
                    c.Set("dailyReward", Int(d, "day").ToString(), new JObject { ["day"] = Int(d, "day"), ["status"] = false });
            }
            return days;
        }

        private static (int, JToken) DailyReward(Change c)
        {
            JObject row = c.User.Row("dailyReward");
            List<JObject> days = DailyDays(c);
            if (days == null)
                return (ErrorCode.Unknown, new JObject());
            if (days.Count == 0)
                return c.Reply();
            JObject day = days.First(d => (bool?)row[Int(d, "day").ToString()]?["status"] != true);
            c.Set("dailyReward", Int(day, "day").ToString(), new JObject { ["day"] = Int(day, "day"), ["status"] = true });
            c.User.Row("user")["dailyRewardTime"] = Now;
            c.Give(GameData.RewardList(Int(day, "rewardId")));
            return c.Reply();
        }

        // ---------------------------------------------------------------- area and battles

        private static JObject AreaConfig(int areaId)
        {
            JObject areas = GameData.Section("area.json", "config")?["areas"] as JObject;
            return areas?.Properties().Select(a => a.Value as JObject).FirstOrDefault(a => Int(a, "areaId") == areaId);
        }

        // Explore: spends the area's cost, then lands on the slot of the area's explore sequence
        // (areaSequence.json) at mode.sequenceIndex. The slot within that step is taken in turn by
        // the explore count (sequenceId), as the real draw is not known; the index then moves on
        // and loops between loopStart and loopEnd.
        private static (int, JToken) SelectMode(Change c)
        {
            JObject area = c.User.Row("area");
            JObject config = AreaConfig(Int(area, "areaId"));
            int err = c.Spend(config?["cost"] as JArray);
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            JObject mode = area["mode"] as JObject ?? new JObject();
            JObject sequence = config?["mode"]?["sequence"] as JObject;
            int start = Int(sequence, "start"), end = Int(sequence, "end"), loopStart = Int(sequence, "loopStart"), loopEnd = Int(sequence, "loopEnd");
            int index = Math.Max(Int(mode, "sequenceIndex"), start);
            int count = Int(mode, "sequenceId");
            JArray slots = GameData.Section("areaSequence.json", "config")?["mode"]?[index.ToString()] as JArray;
            string slot = slots != null && slots.Count > 0 ? ((string)slots[count % slots.Count]).Split('|')[0] : "";
            int next = index + 1;
            if (next >= end && next < loopStart || next >= Math.Max(end, loopEnd))
                next = loopEnd > loopStart ? loopStart : start;
            c.Set("area", "mode", new JObject { ["sequenceIndex"] = next, ["sequenceId"] = count + 1 });
            c.UnlockSystems();
            var data = new JObject();
            if (slot.StartsWith("surprise") || slot.StartsWith("spaceShipDash"))
            {
                string name = slot.StartsWith("surprise") ? "surprise" : "spaceShipDash";
                var result = new JObject { ["stage"] = new JObject { ["stageId"] = Int(config?[name], "stageId") } };
                if (name == "surprise")
                    result["opponent"] = Opponent(c.User, null, false);
                data["mode"] = name;
                data[name] = result;
            }
            else
            {
                JArray reward = GameData.RewardList(ToInt(slot));
                c.Give(reward);
                data["mode"] = "reward";
                data["reward"] = reward;
            }
            data["changeObject"] = c.Patch();
            return Ok(data);
        }

        // Dash.enter / FlightShoot.begin: spends the mode's enterCost and answers its stage.
        private static (int, JToken) EnterMode(Change c, string mode)
        {
            JObject config = AreaConfig(Int(c.User.Row("area"), "areaId"))?[mode] as JObject;
            int err = c.Spend(config?["enterCost"] as JArray);
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            return Ok(new JObject { ["changeObject"] = c.Patch(), ["stageId"] = Int(config, "stageId") });
        }

        // Ship dash end: the gold collected in the run is given, and the best score kept.
        private static (int, JToken) DashEnd(Change c, JObject p)
        {
            int score = Int(p, "score");
            var rewards = new JArray(new JObject { ["key"] = GameData.KeyOf("resource", "gold"), ["count"] = Int(p, "gold") });
            // Each score reward of the area's dash whose score the run reaches, as the end window marks it.
            foreach (JToken id in AreaConfig(Int(c.User.Row("area"), "areaId"))?["spaceShipDash"]?["rewardId"] as JArray ?? new JArray())
            {
                if (Int(GameData.Section("rewardCalculation.json", "config")?[(string)id], "param") <= score)
                    foreach (JToken r in GameData.RewardList((int)id))
                        rewards.Add(r.DeepClone());
            }
            c.Give(rewards);
            bool best = BestScore(c, "spaceShipDash", score);
            return Ok(new JObject { ["changeObject"] = c.Patch(), ["rewards"] = rewards, ["updateHighestScore"] = best, ["score"] = score });
        }

        // Flight shoot end: each killBossReward entry of the area's flightShoot mode whose maxCount
        // the bosses killed reach gives its reward (as the end window marks it reached); the best
        // score and the area battle count are kept, and the score goes to the rank board.
        private static (int, JToken) FlightShootEnd(Change c, JObject p)
        {
            int score = Int(p, "score"), kills = Int(p, "killBossCount");
            var rewards = new JArray();
            JArray killRewards = AreaConfig(Int(c.User.Row("area"), "areaId"))?["flightShoot"]?["killBossReward"] as JArray;
            foreach (JToken entry in killRewards ?? new JArray())
            {
                if (Int(entry, "maxCount") <= kills)
                {
                    foreach (JToken r in GameData.RewardList(Int(entry, "rewardId")))
                        rewards.Add(r.DeepClone());
                }
            }
            c.Give(rewards);
            c.Set("battle", "flightShoot", "areaBattleCount", Int(c.User.Row("battle")["flightShoot"], "areaBattleCount") + 1);
            bool best = BestScore(c, "flightShoot", score);
            if (best)
                c.User.RankTeam = Json(p, "battleTeam");
            return Ok(new JObject { ["changeObject"] = c.Patch(), ["rewards"] = rewards, ["updateHighestScore"] = best, ["score"] = score, ["maxCount"] = kills });
        }

        private static bool BestScore(Change c, string mode, int score)
        {
            if (score <= Int(c.User.Row("battle")[mode], "highestScore"))
                return false;
            c.Set("battle", mode, "highestScore", score);
            return true;
        }

        // Hero relay: free after an ad, else the cost of heroRelay.json config.cost.
        private static (int, JToken) Relay(Change c, JObject p)
        {
            if (Int(p, "isFree") != 1)
            {
                JToken cost = GameData.Section("heroRelay.json", "config")?["cost"];
                int err = c.Spend(cost == null ? null : new JArray(cost.DeepClone()));
                if (err != ErrorCode.SUCCESS)
                    return (err, new JObject());
            }
            return c.Reply();
        }

        // ---------------------------------------------------------------- PVP ship attack

        // The target of a raid: the player asked for; when none is asked for (an explore landing
        // on "surprise"), the other player who logged in last; else, or for id 0, a robot with
        // user id 0 standing in the player's own area.
        private static JObject Opponent(User me, int? opponentId, bool revenge)
        {
            User u = opponentId == null ? _users.Values.Where(x => x != me).OrderByDescending(x => x.LastLoginTime).ThenByDescending(x => x.Id).FirstOrDefault() : _users.TryGetValue(opponentId.Value, out User found) ? found : null;
            if (u == null)
                return new JObject { ["userId"] = 0, ["userName"] = "Raider Bot", ["userAvatar"] = 1, ["hadVIP"] = false, ["attacked"] = false, ["areaId"] = Int(me.Row("area"), "areaId"), ["selected"] = new JObject(), ["isFriend"] = false };
            JObject o = Player(u);
            o["attacked"] = false;
            o["selected"] = u.Row("item")["selected"]?.DeepClone() ?? new JObject();
            o["isFriend"] = Friends(me).Contains(u.Id);
            o["selectType"] = revenge ? "revenge" : "surprise";
            return o;
        }

        // The part a raid breaks: the player's highest part above level 0 that is not broken;
        // none left means the ship is all down ("allLevelOne") and can't be attacked.
        private static JProperty RaidablePart(User u)
        {
            return (CurrentShip(u).row["parts"] as JObject)?.Properties().Where(x => Int(x.Value, "level") > 0 && Int(x.Value, "status") == 0).OrderByDescending(x => Int(x.Value, "level")).FirstOrDefault();
        }

        // A raid target of the friend or revenge list: the player, whether his ship can be
        // attacked, and how often he raided me.
        private static JObject Target(User me, User u, int time)
        {
            JObject o = Player(u);
            o["time"] = time;
            o["attack"] = RaidablePart(u) != null;
            o["count"] = me.Records.Properties().Count(r => Int(r.Value, "userId") == u.Id);
            return o;
        }

        // My battle records, each with whether its raider's ship can be attacked back.
        private static JObject RecordList(User me)
        {
            var records = (JObject)me.Records.DeepClone();
            foreach (JProperty record in records.Properties())
                record.Value["attack"] = _users.TryGetValue(Int(record.Value, "userId"), out User raider) && RaidablePart(raider) != null;
            return records;
        }

        // The raid: the mode's rewards (area config surprise.rewards) go to the attacker; a revenge
        // on a record costs the revenge item (battle.json itemRevengeCost). A real opponent's ship
        // loses its highest unbroken part unless a shield item (itemShield) protects it; the
        // opponent gets a battle record for revenge and, as a plain rule, for a broken part is
        // owed his own area's raid reward as compensation (attackedReward); all is pushed to him.
        private static (int, JToken) SurpriseAttack(Change c, JObject p)
        {
            int opponentId = Int(p, "opponentId"), recordId = Int(p, "revengeListId");
            bool revenge = recordId != 0;
            if (revenge)
            {
                int err = c.Spend(new JArray(new JObject { ["key"] = "itemRevenge", ["count"] = Int(GameData.Section("battle.json", "config"), "itemRevengeCost", 1) }));
                if (err != ErrorCode.SUCCESS)
                    return (err, new JObject());
            }
            JObject opponent = Opponent(c.User, opponentId, revenge);
            JObject areaConfig = AreaConfig(Int(c.User.Row("area"), "areaId"));
            var reward = new JArray();
            foreach (JToken rewardId in areaConfig?[revenge ? "revenge" : "surprise"]?["rewards"] as JArray ?? areaConfig?["surprise"]?["rewards"] as JArray ?? new JArray())
            {
                foreach (JToken r in GameData.RewardList(ToInt(rewardId)))
                    reward.Add(r.DeepClone());
            }
            c.Give(reward);
            if (revenge)
                c.User.Records.Remove(recordId.ToString());
            if (_users.TryGetValue(Int(opponent, "userId"), out User target) && target != c.User)
            {
                var hit = new Change(target);
                (string shieldKey, string shieldId) = GameData.ObjectOf("itemShield");
                string shipId = CurrentShip(target).id;
                JProperty part = RaidablePart(target);
                if (shieldKey == "item" && Int(target.Row("item")["items"]?[shieldId], "count") > 0)
                {
                    hit.Add("itemShield", -1);
                    opponent["protectedBy"] = "shield";
                }
                else if (part != null)
                {
                    // 1 = SpaceShipPartDataStatus.Broken.
                    hit.Set("spaceShip", "spaceShips", shipId, "parts", part.Name, "status", 1);
                    opponent["attackedPartId"] = Int(part.Value, "partId");
                    opponent["attackedPartLevel"] = Int(part.Value, "level");
                    opponent["attacked"] = true;
                }
                else
                {
                    opponent["protectedBy"] = "allLevelOne";
                }
                int id = _nextRecordId++;
                JObject me = Player(c.User);
                target.Records[id.ToString()] = new JObject
                {
                    ["recordListId"] = id, ["time"] = Now, ["isNew"] = true, ["type"] = "surprise", ["userId"] = c.User.Id, ["userName"] = me["userName"],
                    ["userAvatar"] = me["userAvatar"], ["hadVIP"] = false, ["attacked"] = opponent["attacked"], ["protectedBy"] = opponent["protectedBy"] ?? "",
                    ["attackedPartId"] = opponent["attackedPartId"] ?? 0, ["attackedPartLevel"] = opponent["attackedPartLevel"] ?? 0,
                    ["useItemId"] = new JArray(), ["expireTime"] = Now + 86400,
                };
                JToken compensation = (AreaConfig(Int(target.Row("area"), "areaId"))?["surprise"]?["rewards"] as JArray)?.FirstOrDefault();
                if (compensation != null && (bool)opponent["attacked"])
                    target.AttackedReward.Add(new JObject { ["rewardId"] = ToInt(compensation), ["userId"] = c.User.Id, ["time"] = Now });
                target.Pushes.Add(new JObject { ["mod"] = "spaceShip", ["act"] = "surpriseAttack", ["data"] = new JObject { ["changeObject"] = hit.Patch() } });
                target.Pushes.Add(new JObject { ["mod"] = "spaceShip", ["act"] = "revengeList", ["data"] = new JObject { [id.ToString()] = RecordList(target)[id.ToString()] } });
                target.Pushes.Add(new JObject { ["mod"] = "user", ["act"] = "attackedReward", ["data"] = new JObject { ["attackedReward"] = target.AttackedReward.DeepClone() } });
            }
            return Ok(new JObject { ["changeObject"] = c.Patch(), ["opponent"] = opponent, ["reward"] = reward, ["itemPowerSurpriseReward"] = new JArray() });
        }

        // ---------------------------------------------------------------- spaceship

        // The ship of the player's area: its id (the area's spaceShipId) and its row, created from
        // initData.spaceShips or from the ship config when the player has none yet.
        private static (string id, JObject row) CurrentShip(User u)
        {
            int areaId = Int(u.Row("area"), "areaId");
            string id = (Int(AreaConfig(areaId), "spaceShipId", areaId)).ToString();
            JObject ships = u.Row("spaceShip")["spaceShips"] as JObject;
            if (ships == null)
                u.Row("spaceShip")["spaceShips"] = ships = new JObject();
            if (!(ships[id] is JObject row))
            {
                row = (GameData.Section("spaceShip.json", "initData")?["spaceShips"]?[id] as JObject)?.DeepClone() as JObject ?? new JObject();
                if (!(row["parts"] is JObject parts))
                    row["parts"] = parts = new JObject();
                foreach (JProperty partConfig in (ShipConfig(id)?["parts"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    if (parts[partConfig.Name] == null)
                        parts[partConfig.Name] = new JObject { ["partId"] = ToInt(partConfig.Name), ["level"] = 0, ["status"] = 0, ["claimed"] = false };
                }
                ships[id] = row;
            }
            return (id, row);
        }

        private static JObject ShipConfig(string id)
        {
            return GameData.Section("spaceShip.json", "config")?["spaceShips"]?[id] as JObject;
        }

        private static JObject PartLevels(string shipId, int partId)
        {
            return ShipConfig(shipId)?["parts"]?[partId.ToString()]?["levels"] as JObject;
        }

        private static JObject LevelConfig(JObject levels, int level)
        {
            return levels?.Properties().Select(l => l.Value as JObject).FirstOrDefault(l => Int(l, "level", -1) == level) ?? levels?[level.ToString()] as JObject;
        }

        // One level up for the next level's cost. At the top level the part gets its reward; when
        // every part is at its top level the ship gets its reward and the player moves on to the
        // next area (the area after this one in area.json, when there is one that is not "coming
        // soon"), whose explore sequence starts from its beginning.
        private static (int, JToken) UpgradePart(Change c, string shipId, int partId, bool pay)
        {
            var (currentId, ship) = CurrentShip(c.User);
            if (shipId != currentId || !(ship["parts"]?[partId.ToString()] is JObject part))
                return (ErrorCode.SPACESHIP_PART_STATUS_IS_WRONG, new JObject());
            if (Int(part, "status") != 0)
                return (ErrorCode.SPACESHIP_PART_STATUS_IS_WRONG, new JObject());
            JObject levels = PartLevels(shipId, partId);
            int level = Int(part, "level");
            if (levels == null || level >= levels.Count)
                return (ErrorCode.SPACESHIP_PART_IS_FULL_LEVEL, new JObject());
            if (pay)
            {
                int err = c.Spend(LevelConfig(levels, level + 1)?["cost"] as JArray);
                if (err != ErrorCode.SUCCESS)
                    return (err, new JObject());
            }
            c.Set("spaceShip", "spaceShips", shipId, "parts", partId.ToString(), "level", level + 1);
            CheckShipComplete(c, shipId, partId);
            c.UnlockSystems();
            return c.Reply();
        }

        private static void CheckShipComplete(Change c, string shipId, int partId)
        {
            JObject ship = (JObject)c.User.Row("spaceShip")["spaceShips"][shipId];
            JObject part = (JObject)ship["parts"][partId.ToString()];
            JObject levels = PartLevels(shipId, partId);
            if (levels != null && Int(part, "level") >= levels.Count && Int(part, "status") == 0 && !(bool)(part["claimed"] ?? false))
            {
                c.Set("spaceShip", "spaceShips", shipId, "parts", partId.ToString(), "claimed", true);
                c.Give(GameData.RewardList(Int(ShipConfig(shipId)?["parts"]?[partId.ToString()], "rewardId")));
            }
            bool complete = ((JObject)ship["parts"]).Properties().All(x => Int(x.Value, "level") >= (PartLevels(shipId, Int(x.Value, "partId"))?.Count ?? 0) && Int(x.Value, "status") == 0);
            if (!complete || (bool)(ship["claimed"] ?? false))
                return;
            c.Set("spaceShip", "spaceShips", shipId, "claimed", true);
            c.Give(GameData.RewardList(Int(ShipConfig(shipId), "rewardId")));
            int areaId = Int(c.User.Row("area"), "areaId");
            JObject next = AreaConfig(areaId + 1);
            if (next != null && !(bool)(next["comingSoon"] ?? false))
            {
                c.Set("area", "areaId", areaId + 1);
                c.Set("area", "mode", new JObject { ["sequenceIndex"] = 0, ["sequenceId"] = Int(c.User.Row("area")["mode"], "sequenceId") });
                var (newId, _) = CurrentShip(c.User);
                c.Touch("spaceShip", "spaceShips", newId);
            }
        }

        // Repair: "cost" pays the current level's cost times its recoverRate, "costItem" its costItem.
        private static (int, JToken) FixPart(Change c, JObject p)
        {
            string shipId = Int(p, "spaceShipId").ToString();
            int partId = Int(p, "partId");
            JObject part = CurrentShip(c.User).row["parts"]?[partId.ToString()] as JObject;
            if (part == null || Int(part, "status") == 0)
                return (ErrorCode.SPACESHIP_PART_STATUS_IS_WRONG, new JObject());
            JObject level = LevelConfig(PartLevels(shipId, partId), Math.Max(Int(part, "level"), 1));
            JArray cost;
            if ((string)p["type"] == "costItem")
                cost = level?["costItem"] == null ? null : new JArray(level["costItem"].DeepClone());
            else
            {
                double rate = (double?)level?["recoverRate"] ?? 1;
                cost = new JArray((level?["cost"] as JArray ?? new JArray()).Select(x => new JObject { ["key"] = x["key"], ["count"] = (int)(Int(x, "count") * rate) }));
            }
            int err = c.Spend(cost);
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            c.Set("spaceShip", "spaceShips", shipId, "parts", partId.ToString(), "status", 0);
            CheckShipComplete(c, shipId, partId);
            c.UnlockSystems();
            return c.Reply();
        }

        // Production as the client counts it (SpaceShipProductionData): whole cycles since the
        // last settle, basicCount plus additionCount per top-level part each, up to the storage;
        // the reply's reward {key, count} is what was collected.
        private static (int, JToken) ClaimProduction(Change c)
        {
            var (shipId, ship) = CurrentShip(c.User);
            JObject config = GameData.Section("spaceShip.json", "config")?["production"]?[shipId] as JObject;
            JObject production = c.User.Row("spaceShip")["production"] as JObject ?? new JObject();
            int produceTime = Math.Max(1, Int(config, "produceTime", 1));
            int settleTime = Int(production, "settleTime", Now);
            int topParts = ((JObject)ship["parts"]).Properties().Count(x => Int(x.Value, "level") >= (PartLevels(shipId, Int(x.Value, "partId"))?.Count ?? int.MaxValue));
            int cycles = Math.Max(0, (Now - settleTime) / produceTime);
            int count = Math.Min(Int(production, "current") + cycles * (Int(config, "basicCount") + topParts * Int(config, "additionCount")), Int(config, "storage"));
            if (config?["objectName"] != null && count > 0)
                c.Add((string)config["objectName"], count);
            c.Set("spaceShip", "production", new JObject { ["current"] = 0, ["settleTime"] = settleTime + cycles * produceTime });
            JObject data = (JObject)c.Reply().Item2;
            if (config?["objectName"] != null && count > 0)
                data["reward"] = new JObject { ["key"] = config["objectName"], ["count"] = count };
            return Ok(data);
        }

        private static (int, JToken) ClaimSpaceShipReward(Change c, int id)
        {
            JToken config = GameData.Section("spaceShipReward.json", "config")?.Properties().Select(x => x.Value).FirstOrDefault(x => Int(x, "id") == id);
            if ((bool?)c.User.Row("spaceShipReward")[id.ToString()]?["claimed"] == true)
                return (ErrorCode.Unknown, new JObject());
            c.Set("spaceShipReward", id.ToString(), new JObject { ["id"] = id, ["claimed"] = true, ["unlock"] = true });
            c.Give(GameData.RewardList(Int(config, "rewardId")));
            return c.Reply();
        }

        // ---------------------------------------------------------------- heroes and monsters

        private static JObject HeroConfig(int heroId)
        {
            return GameData.Section("hero.json", "heroConfig")?[heroId.ToString()] as JObject;
        }

        // The player's hero row, or the hero as the config starts it (locked, first skill).
        public static JObject Hero(User u, int heroId)
        {
            if (u.Row("hero")["heros"]?[heroId.ToString()] is JObject row)
                return (JObject)row.DeepClone();
            JObject config = HeroConfig(heroId);
            JObject skill = (config?["skillConfig"] as JObject)?.Properties().FirstOrDefault()?.Value as JObject;
            var skills = new JObject();
            if (skill != null)
                skills[Int(skill, "skillId").ToString()] = new JObject { ["skillId"] = Int(skill, "skillId"), ["level"] = Int(skill, "defaultLevel") };
            return new JObject { ["heroId"] = heroId, ["level"] = Int(config, "defaultLevel", 1), ["grade"] = Int(config, "defaultGrade", 1), ["exp"] = 0, ["unlock"] = false, ["skills"] = skills };
        }

        private static JArray HeroLevels(int heroId, int grade)
        {
            return (HeroConfig(heroId)?["levelConfig"] as JArray)?.ElementAtOrDefault(grade - 1)?["levels"] as JArray ?? new JArray();
        }

        // Exp items: each item's "addExp" effect value, paid with its cost; the level rises as the
        // client counts it (HeroDataHandler.DataBaseAddExpStatus).
        private static (int, JToken) HeroAddExp(Change c, JObject p)
        {
            int heroId = Int(p, "heroId");
            JObject hero = Hero(c.User, heroId);
            int addExp = 0;
            var cost = new JArray();
            foreach (JToken entry in Json(p, "expItemList") as JArray ?? new JArray())
            {
                int itemId = Int(entry, "itemId"), count = Int(entry, "count");
                JObject itemConfig = GameData.Section("item.json", "config")?[itemId.ToString()] as JObject;
                JToken effect = (itemConfig?["effect"] as JArray)?.FirstOrDefault(e => (string)e["type"] == "addExp");
                addExp += ToInt(effect?["value"]) * count;
                cost.Add(new JObject { ["key"] = GameData.KeyOf("item", itemId.ToString()), ["count"] = count });
                if (itemConfig?["cost"] is JObject gold)
                    cost.Add(new JObject { ["key"] = gold["key"], ["count"] = Int(gold, "count") * count });
            }
            int err = c.Spend(cost);
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            JArray levels = HeroLevels(heroId, Int(hero, "grade"));
            int level = Int(hero, "level"), exp = Int(hero, "exp") + addExp;
            while (level < levels.Count && exp >= Int(levels.ElementAtOrDefault(level - 1), "exp"))
            {
                exp -= Int(levels.ElementAtOrDefault(level - 1), "exp");
                level++;
            }
            if (level >= levels.Count)
                exp = 0;
            hero["level"] = level;
            hero["exp"] = exp;
            c.Set("hero", "heros", heroId.ToString(), hero);
            return c.Reply();
        }

        // Grade up at the top level for the grade's cost; the level starts again at 1.
        private static (int, JToken) HeroUpgradeGrade(Change c, int heroId)
        {
            JObject hero = Hero(c.User, heroId);
            JObject grade = (HeroConfig(heroId)?["gradeConfig"] as JArray)?.ElementAtOrDefault(Int(hero, "grade") - 1) as JObject;
            int err = c.Spend(grade?["cost"] as JArray);
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            hero["grade"] = Int(hero, "grade") + 1;
            hero["level"] = 1;
            hero["exp"] = 0;
            c.Set("hero", "heros", heroId.ToString(), hero);
            return c.Reply();
        }

        private static (int, JToken) HeroUnlock(Change c, int heroId)
        {
            int err = c.Spend(HeroConfig(heroId)?["unlockConfig"]?["cost"] as JArray);
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            JObject hero = Hero(c.User, heroId);
            hero["unlock"] = true;
            c.Set("hero", "heros", heroId.ToString(), hero);
            return c.Reply();
        }

        public static JObject MonsterConfig(int monsterId)
        {
            return (GameData.Section("monster.json", "config")?.Properties().Select(m => m.Value as JObject)).FirstOrDefault(m => Int(m, "monsterId") == monsterId);
        }

        // A monster config's skill: the first of its skillConfig, as the client reads it (MonsterData.skillId).
        public static JObject MonsterSkill(JObject config)
        {
            return (config?["skillConfig"] as JObject)?.Properties().FirstOrDefault()?.Value as JObject;
        }

        private static JObject MonsterLevelConfig(int monsterId, int grade, int level)
        {
            JObject monster = MonsterConfig(monsterId);
            return (((monster?["levelConfig"] as JArray)?.ElementAtOrDefault(grade - 1)?["levels"] as JArray)?.ElementAtOrDefault(level - 1)) as JObject;
        }

        private static JObject MonsterExpConfig(string section, int grade, int level)
        {
            JToken gradeConfig = (GameData.Config("monster.json")?[section] as JArray)?.ElementAtOrDefault(grade - 1);
            return section == "gradeConfig" ? gradeConfig as JObject : (gradeConfig?["levels"] as JArray)?.ElementAtOrDefault(level - 1) as JObject;
        }

        // Feeding: each eaten monster gives the exp of expConfig for its grade and level and costs
        // that entry's gold; the target levels up through its levelConfig. Grade up: the cost of the
        // grade reached (gradeConfig, by that grade, as the client shows it: MonsterDataHandler.
        // DataBaseGetUpgradeCostGold), the grade rises and the level starts again at 1. Either way
        // each eaten monster of the target's kind raises its skill one level, up to the last of the
        // skill's levels (MonsterExpListNode.CheckSelectExp).
        private static (int, JToken) MonsterUpgrade(Change c, JObject p, bool grade)
        {
            JObject monsters = (JObject)c.User.Row("monster")["monsters"];
            int instanceId = Int(p, "instanceId");
            if (!(monsters[instanceId.ToString()] is JObject target))
                return (ErrorCode.Unknown, new JObject());
            target = (JObject)target.DeepClone();
            List<JObject> eaten = Ids(p, "monsterList").Select(id => monsters[id.ToString()] as JObject).Where(m => m != null).ToList();
            var cost = new JArray();
            string goldKey = GameData.KeyOf("resource", "gold");
            if (grade)
            {
                cost.Add(new JObject { ["key"] = goldKey, ["count"] = Int(MonsterExpConfig("gradeConfig", Int(target, "grade") + 1, 0)?["cost"], "count") });
            }
            else
            {
                foreach (JObject m in eaten)
                    cost.Add(new JObject { ["key"] = goldKey, ["count"] = Int(MonsterExpConfig("expConfig", Int(m, "grade"), Int(m, "level"))?["cost"], "count") });
            }
            int err = c.Spend(cost);
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            foreach (JObject m in eaten)
                monsters.Remove(Int(m, "instanceId").ToString());
            JObject skill = MonsterSkill(MonsterConfig(Int(target, "monsterId")));
            if (skill != null)
            {
                int skillLevel = Int(target["skills"]?[Int(skill, "skillId").ToString()], "level", 1);
                int sameKind = eaten.Count(m => Int(m, "monsterId") == Int(target, "monsterId"));
                skillLevel = Math.Max(skillLevel, Math.Min(skillLevel + sameKind, (skill["levels"] as JArray)?.Count ?? 1));
                target["skills"] = new JObject { [Int(skill, "skillId").ToString()] = new JObject { ["skillId"] = Int(skill, "skillId"), ["level"] = skillLevel } };
            }
            if (grade)
            {
                target["grade"] = Int(target, "grade") + 1;
                target["level"] = 1;
                target["exp"] = 0;
            }
            else
            {
                int exp = Int(target, "exp") + eaten.Sum(m => Int(MonsterExpConfig("expConfig", Int(m, "grade"), Int(m, "level")), "exp"));
                int level = Int(target, "level");
                JObject need;
                while ((need = MonsterLevelConfig(Int(target, "monsterId"), Int(target, "grade"), level)) != null && MonsterLevelConfig(Int(target, "monsterId"), Int(target, "grade"), level + 1) != null && exp >= Int(need, "exp"))
                {
                    exp -= Int(need, "exp");
                    level++;
                }
                target["level"] = level;
                target["exp"] = MonsterLevelConfig(Int(target, "monsterId"), Int(target, "grade"), level + 1) == null ? 0 : exp;
            }
            c.Set("monster", "monsters", instanceId.ToString(), target);
            return c.Reply();
        }

        // An egg gives a monster whose defaultGrade lies between the egg's grade1 and grade2,
        // taken in turn by the egg's open count (the real draw is not known).
        private static (int, JToken) OpenEgg(Change c, int eggId)
        {
            JObject config = GameData.Section("monsterEgg.json", "config")?[eggId.ToString()] as JObject;
            int err = c.Spend(new JArray(new JObject { ["key"] = GameData.KeyOf("monsterEgg", eggId.ToString()), ["count"] = 1 }));
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            int opened = Int(c.User.Row("monsterEgg")[eggId.ToString()], "openCount");
            c.Set("monsterEgg", eggId.ToString(), "openCount", opened + 1);
            var choices = (GameData.Section("monster.json", "config")?.Properties().Select(m => m.Value as JObject) ?? Enumerable.Empty<JObject>())
                .Where(m => m != null && Int(m, "defaultGrade") >= Int(config, "grade1") && Int(m, "defaultGrade") <= Int(config, "grade2", int.MaxValue)).ToList();
            if (choices.Count == 0)
                return Ok(new JObject { ["changeObject"] = c.Patch(), ["instanceId"] = 0 });
            int instanceId = c.NewMonster(choices[opened % choices.Count]);
            return Ok(new JObject { ["changeObject"] = c.Patch(), ["instanceId"] = instanceId });
        }

        // A pack gives pieces of a hero whose rarity lies between the pack's rarity1 and rarity2,
        // taken in turn by the pack's open count; the count of pieces is a plain 10 (not known).
        private static (int, JToken) OpenPack(Change c, int packId)
        {
            JObject config = GameData.Section("heroPiecePack.json", "config")?[packId.ToString()] as JObject;
            int err = c.Spend(new JArray(new JObject { ["key"] = GameData.KeyOf("heroPiecePack", packId.ToString()), ["count"] = 1 }));
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            int opened = Int(c.User.Row("heroPiecePack")[packId.ToString()], "openCount");
            c.Set("heroPiecePack", packId.ToString(), "openCount", opened + 1);
            var pieces = (GameData.Section("heroPiece.json", "config")?.Properties().Select(m => m.Value as JObject) ?? Enumerable.Empty<JObject>())
                .Where(x => x != null && Rarity(x) >= Rarity(config, "rarity1") && Rarity(x) <= Rarity(config, "rarity2")).ToList();
            if (pieces.Count == 0)
                return Ok(new JObject { ["changeObject"] = c.Patch(), ["heroPieceId"] = 0, ["count"] = 0 });
            JObject piece = pieces[opened % pieces.Count];
            const int count = 10;
            c.Add(GameData.KeyOf("heroPiece", Int(piece, "heroPieceId").ToString()), count);
            return Ok(new JObject { ["changeObject"] = c.Patch(), ["heroPieceId"] = Int(piece, "heroPieceId"), ["count"] = count });
        }

        // Rarity as a number, whether the config writes it as a number or a letter code.
        private static int Rarity(JObject o, string key = "rarity")
        {
            JToken r = o?[key];
            if (r == null)
                return key == "rarity2" ? int.MaxValue : 0;
            return r.Type == JTokenType.String && !int.TryParse((string)r, out _) ? "CBASS".IndexOf(((string)r)[0]) : ToInt(r);
        }

        // ---------------------------------------------------------------- friends and honour

        private static List<int> Friends(User u)
        {
            return (u.Row("friend")["friends"] as JObject)?.Properties().Select(x => ToInt(x.Name)).Where(_users.ContainsKey).ToList() ?? new List<int>();
        }

        private static JArray FindUsers(User me, string key)
        {
            return new JArray(_users.Values.Where(u => u != me && (u.Id.ToString() == key || ((string)u.Row("user")["name"] ?? "").IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)).Take(20).Select(Player));
        }

        private static JObject LendTeam(User u)
        {
            JObject row = u.Row("user");
            var team = new JObject { ["userId"] = u.Id, ["userName"] = row["name"] };
            // The game builds a friend's team from its hero: a friend who lends none (has not
            // logged in with the game, or sent hero 0) lends the first hero unlocked, the one a new
            // player's team in use starts with (battlePrepare.json).
            int heroId = Int(u.LendTeam, "heroId");
            if (heroId == 0)
                heroId = ToInt((u.Row("hero")["heros"] as JObject)?.Properties().FirstOrDefault(h => ToInt(h.Value["unlock"]) == 1)?.Name);
            team["hero"] = Hero(u, heroId);
            if (u.Row("monster")["monsters"]?[Int(u.LendTeam, "monsterInstanceId").ToString()] is JObject monster)
                team["monster"] = monster.DeepClone();
            return team;
        }

        // A friend request: it waits in my pendings (status true while it stands) and in the other
        // player's requests, and is pushed to the other player.
        private static (int, JToken) AddFriend(Change c, int friendId)
        {
            if (!_users.TryGetValue(friendId, out User friend) || friend == c.User)
                return (ErrorCode.GAME_ERR_USER_NOT_FOUND, new JObject());
            if (Friends(c.User).Contains(friendId))
                return (ErrorCode.HAS_ALREADY_BEEN_FRIEND, new JObject());
            if (c.User.Row("friend")["pendings"]?[friendId.ToString()] != null)
                return (ErrorCode.HAS_ALREADY_APPLIED, new JObject());
            c.Set("friend", "pendings", friendId.ToString(), new JObject { ["userId"] = friendId, ["time"] = Now, ["status"] = true });
            // Requests sent count towards the pendingReward tiers of friend.json (free energy).
            int sent = Int(c.User.Row("friend"), "pendingCount") + 1;
            c.Set("friend", "pendingCount", sent);
            foreach (JToken tier in (GameData.Section("friend.json", "config")?["pendingReward"] as JObject)?.Properties().Select(t => t.Value) ?? Enumerable.Empty<JToken>())
            {
                if (Int(tier, "count") <= sent && c.User.Row("friend")["pendingReward"]?[Int(tier, "count").ToString()] == null)
                    c.Set("friend", "pendingReward", Int(tier, "count").ToString(), new JObject { ["countReward"] = true });
            }
            JObject friendRow = friend.Row("friend");
            if (!(friendRow["requests"] is JObject requests))
                friendRow["requests"] = requests = new JObject();
            requests[c.User.Id.ToString()] = new JObject { ["userId"] = c.User.Id, ["time"] = Now };
            JObject request = Player(c.User);
            request["time"] = Now;
            friend.Pushes.Add(new JObject { ["mod"] = "friend", ["act"] = "addFriend", ["data"] = new JObject { ["request"] = request } });
            return c.Reply();
        }

        private static (int, JToken) ConfirmFriend(Change c, int friendId, bool agree)
        {
            (c.User.Row("friend")["requests"] as JObject)?.Remove(friendId.ToString());
            if (_users.TryGetValue(friendId, out User friend))
                (friend.Row("friend")["pendings"] as JObject)?.Remove(c.User.Id.ToString());
            var friendData = new JObject();
            if (agree && friend != null)
            {
                c.Set("friend", "friends", friendId.ToString(), new JObject { ["userId"] = friendId, ["time"] = Now });
                c.Set("friend", "friendCount", Friends(c.User).Count);
                JObject theirs = friend.Row("friend");
                if (!(theirs["friends"] is JObject list))
                    theirs["friends"] = list = new JObject();
                list[c.User.Id.ToString()] = new JObject { ["userId"] = c.User.Id, ["time"] = Now };
                friendData[friendId.ToString()] = Player(friend);
            }
            // The player who asked is told the answer.
            if (friend != null)
            {
                JObject answer = Player(c.User);
                answer["agree"] = agree;
                friend.Pushes.Add(new JObject { ["mod"] = "friend", ["act"] = "confirmFriend", ["data"] = answer });
            }
            JObject data = (JObject)c.Reply().Item2;
            data["friendData"] = friendData;
            return Ok(data);
        }

        // Honour status per friend: 1 = given (FriendDataDonateStatus.Donated), 0 = not yet.
        private static JObject HonourStatus(User u)
        {
            return new JObject
            {
                ["mine"] = new JObject(Friends(u).Select(id => new JProperty(id.ToString(), new JObject { ["userId"] = id, ["status"] = Int(u.HonourToCollect, id.ToString()) }))),
                ["friend"] = new JObject(Friends(u).Select(id => new JProperty(id.ToString(), new JObject { ["userId"] = id, ["status"] = Int(u.HonourGiven, id.ToString()) }))),
            };
        }

        private static (int, JToken) HandselHonour(User u, JObject p)
        {
            var status = new JObject();
            foreach (int id in Ids(p, "friendId").Where(Friends(u).Contains))
            {
                u.HonourGiven[id.ToString()] = 1;
                _users[id].HonourToCollect[u.Id.ToString()] = 1;
                status[id.ToString()] = new JObject { ["userId"] = id, ["status"] = 1 };
            }
            return Ok(new JObject { ["status"] = status });
        }

        // Collecting honour a friend gave: the honour reward (reward 1010, as the friend list shows it).
        private static (int, JToken) AcceptHonour(Change c, JObject p)
        {
            var status = new JObject();
            var reward = new JArray();
            foreach (int id in Ids(p, "friendId").Where(id => Int(c.User.HonourToCollect, id.ToString()) == 1))
            {
                c.User.HonourToCollect[id.ToString()] = 0;
                status[id.ToString()] = new JObject { ["userId"] = id, ["status"] = 0 };
                foreach (JToken r in GameData.RewardList(1010))
                    reward.Add(r.DeepClone());
            }
            c.Give(reward);
            return Ok(new JObject { ["changeObject"] = c.Patch(), ["status"] = status, ["reward"] = reward });
        }

        // friend.json tiers {count, rewardId}, config.pendingReward and config.inviteReward.countReward:
        // each tier asked for whose countReward is set is claimed once and gives its reward; a
        // pendingReward tier (free energy for friend requests) sends it to the mailbox, as the
        // client tells the player.
        private static (int, JToken) ClaimFriendReward(Change c, JObject p, string kind)
        {
            JToken config = GameData.Section("friend.json", "config")?[kind];
            JObject tiers = (kind == "inviteReward" ? config?["countReward"] : config) as JObject;
            foreach (int count in Ids(p, "count"))
            {
                JObject state = c.User.Row("friend")[kind]?[count.ToString()] as JObject;
                if (state == null || !(bool)(state["countReward"] ?? false))
                    continue;
                c.Set("friend", kind, count.ToString(), "countReward", false);
                JToken tier = tiers?.Properties().Select(t => t.Value).FirstOrDefault(t => Int(t, "count") == count);
                if (kind != "pendingReward")
                {
                    c.Give(GameData.RewardList(Int(tier, "rewardId")));
                    continue;
                }
                int mailId = c.User.NextMailId++;
                c.User.Mails[mailId.ToString()] = new JObject
                {
                    ["mailId"] = mailId, ["isNew"] = true, ["title"] = "Free energy", ["content"] = "For " + count + " friend requests sent.", ["mailType"] = "system",
                    ["userId"] = 0, ["userAvatar"] = 0, ["hadVIP"] = false, ["time"] = Now, ["expireTime"] = Now + 30 * 86400, ["rewards"] = new JArray(Int(tier, "rewardId")),
                };
            }
            return c.Reply();
        }

        // ---------------------------------------------------------------- fosterage

        // My monster goes to a slot of the friend's base; it is settled from now on.
        private static (int, JToken) FosterMonster(User u, JObject p)
        {
            int friendId = Int(p, "friendId"), instanceId = Int(p, "instanceId"), slot = Int(p, "slot");
            if (!_users.TryGetValue(friendId, out User friend) || !(u.Row("monster")["monsters"]?[instanceId.ToString()] is JObject monster))
                return (ErrorCode.Unknown, new JObject());
            var fostering = new JObject
            {
                ["friendId"] = friendId, ["instanceId"] = instanceId, ["time"] = Now, ["settleTime"] = Now, ["slot"] = slot,
                ["friendName"] = friend.Row("user")["name"], ["friendAvatar"] = friend.Row("user")["avatar"], ["monsterId"] = monster["monsterId"],
                ["grade"] = monster["grade"], ["level"] = monster["level"], ["exp"] = monster["exp"], ["userId"] = u.Id,
            };
            u.Fostering[instanceId.ToString()] = fostering;
            friend.FosterageSlot[slot.ToString()] = InSlot(fostering, u);
            return Ok(fostering.DeepClone());
        }

        // A fostering as the base it stays in holds it: there the "friend" is the monster's owner.
        private static JObject InSlot(JObject fostering, User owner)
        {
            JObject slot = (JObject)fostering.DeepClone();
            slot["friendId"] = owner.Id;
            slot["friendName"] = owner.Row("user")["name"];
            slot["friendAvatar"] = owner.Row("user")["avatar"];
            return slot;
        }

        private static (int, JToken) RemoveFostered(Change c, int friendId, int slot)
        {
            if (_users.TryGetValue(friendId, out User friend) && friend.FosterageSlot[slot.ToString()] is JObject f)
            {
                friend.FosterageSlot.Remove(slot.ToString());
                c.User.Fostering.Remove(Int(f, "instanceId").ToString());
            }
            else if (c.User.FosterageSlot[slot.ToString()] is JObject mine)
            {
                // A monster a friend fostered with me, sent home from my base.
                c.User.FosterageSlot.Remove(slot.ToString());
                if (_users.TryGetValue(Int(mine, "userId"), out User owner))
                    owner.Fostering.Remove(Int(mine, "instanceId").ToString());
            }
            JObject data = (JObject)c.Reply().Item2;
            data["fostering"] = c.User.Fostering.DeepClone();
            return Ok(data);
        }

        // Settling as the client counts it (FosterageData.GetAddExp): each whole cooldown since
        // settleTime gives fosterage.json config.fosterage.exp to the monster (through its
        // levels); a fostering ends limitTime after it began and the monster comes home.
        private static (int, JToken) SettleFostering(Change c)
        {
            JObject config = GameData.Section("fosterage.json", "config")?["fosterage"] as JObject;
            int cooldown = Math.Max(1, Int(config, "cooldown", 3600)), gain = Int(config, "exp"), limitTime = Int(config, "limitTime");
            foreach (JProperty f in c.User.Fostering.Properties().ToList())
            {
                JObject fostering = (JObject)f.Value;
                int end = Int(fostering, "time") + limitTime;
                int ticks = Math.Max(0, (Math.Min(Now, end) - Int(fostering, "settleTime")) / cooldown);
                fostering["settleTime"] = Int(fostering, "settleTime") + ticks * cooldown;
                if (c.User.Row("monster")["monsters"]?[f.Name] is JObject monster && ticks > 0)
                {
                    JObject m = (JObject)monster.DeepClone();
                    int exp = Int(m, "exp") + ticks * gain, level = Int(m, "level");
                    JObject need;
                    while ((need = MonsterLevelConfig(Int(m, "monsterId"), Int(m, "grade"), level)) != null && MonsterLevelConfig(Int(m, "monsterId"), Int(m, "grade"), level + 1) != null && exp >= Int(need, "exp"))
                    {
                        exp -= Int(need, "exp");
                        level++;
                    }
                    m["level"] = level;
                    m["exp"] = exp;
                    c.Set("monster", "monsters", f.Name, m);
                    foreach (string key in new[] { "level", "exp" })
                        fostering[key] = m[key];
                }
                if (_users.TryGetValue(Int(fostering, "friendId"), out User friend))
                    friend.FosterageSlot[Int(fostering, "slot").ToString()] = InSlot(fostering, c.User);
                if (Now >= end)
                {
                    c.User.Fostering.Remove(f.Name);
                    friend?.FosterageSlot.Remove(Int(fostering, "slot").ToString());
                }
            }
            JObject data = (JObject)c.Reply().Item2;
            data["fostering"] = c.User.Fostering.DeepClone();
            return Ok(data);
        }

        // One more slot for fosterage.json config.slot.costGem.
        private static (int, JToken) ExpandSlot(Change c)
        {
            JToken cost = GameData.Section("fosterage.json", "config")?["slot"]?["costGem"];
            int err = c.Spend(cost is JArray list ? list : cost == null ? null : new JArray(cost.DeepClone()));
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            c.Add(GameData.KeyOf("resource", "fosterageSlot"), 1);
            return c.Reply();
        }

        // ---------------------------------------------------------------- shop, gift packs, mail, rank

        private static JObject Product(int productId)
        {
            return GameData.Section("shop.json", "products")?[productId.ToString()] as JObject;
        }

        // The honour market: the normal honour products (shopId 2, type "normal") by their order,
        // one per slot, and the counts bought. The market refreshes daily at 00:00 UTC (a plain
        // rule), which clears the counts bought.
        private static (int, JToken) HonourSelling(Change c)
        {
            JObject shop = c.User.Row("shop");
            if (Int(shop, "normalRefreshTime") <= Now || Int(shop, "uniqueRefreshTime") <= Now)
            {
                int next = (Now / 86400 + 1) * 86400;
                c.Set("shop", "normalRefreshTime", next);
                c.Set("shop", "uniqueRefreshTime", next);
                shop.Remove("boughtCount");
            }
            var list = new JArray((GameData.Section("shop.json", "products")?.Properties().Select(x => x.Value) ?? Enumerable.Empty<JToken>())
                .Where(x => Int(x, "shopId") == 2 && (string)x["type"] == "normal").OrderBy(x => Int(x, "order")).Select(x => Int(x, "productId")));
            return Ok(new JObject { ["product"] = list, ["boughtCount"] = BoughtCounts(c.User), ["changeObject"] = c.Patch() });
        }

        private static JObject BoughtCounts(User u)
        {
            JObject counts = u.Row("shop")["boughtCount"] as JObject;
            return counts == null ? new JObject { ["normalHonourBoughtCount"] = new JObject(), ["uniqueHonourBoughtCount"] = new JObject() } : (JObject)counts.DeepClone();
        }

        // Buying for gems (or honour): pays the product's cost and gives its reward.
        private static (int, JToken) BuyProduct(Change c, int productId, string honourCount)
        {
            JObject product = Product(productId);
            if (product == null || product["productIdentifier"] != null || !(product["cost"] is JArray cost) || cost.Count == 0)
                return (ErrorCode.Unknown, new JObject()); // a store (IAP) product is bought through pay.iapValidating
            int err = c.Spend(cost);
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            int bought = Sell(c, product);
            JObject data = c.Patch();
            data = new JObject { ["changeObject"] = data, ["productId"] = productId, ["boughtCount"] = bought };
            if (honourCount != null)
            {
                JObject counts = BoughtCounts(c.User);
                counts[honourCount][productId.ToString()] = Int(counts[honourCount], productId.ToString()) + 1;
                c.User.Row("shop")["boughtCount"] = counts;
                data["boughtCount"] = counts.DeepClone();
            }
            return Ok(data);
        }

        // Gives the product's reward and counts it bought; its boughtCount after.
        private static int Sell(Change c, JObject product)
        {
            int productId = Int(product, "productId");
            c.Give(GameData.RewardList(Int(product, "rewardId")));
            int bought = Int(c.User.Row("shop")["shops"]?["products"]?[productId.ToString()], "boughtCount") + 1;
            c.Set("shop", "shops", "products", productId.ToString(), "productId", productId);
            c.Set("shop", "shops", "products", productId.ToString(), "boughtCount", bought);
            // A gift pack sold counts as bought.
            foreach (JObject pack in GameData.Section("giftPack.json", "config")?.Properties().Select(g => g.Value as JObject).Where(g => Int(g, "productId") == productId) ?? Enumerable.Empty<JObject>())
                c.Set("giftPack", Int(pack, "giftPackId").ToString(), "boughtCount", Int(c.User.Row("giftPack")[Int(pack, "giftPackId").ToString()], "boughtCount") + 1);
            return bought;
        }

        // A store purchase: the receipt (the store's payload {json, signature}) must be signed with
        // ReceiptKey, paid (purchaseState 0), for the product named and its transaction (orderId)
        // not granted before. Then status 0 and the product sold; else status 1 and nothing.
        private static (int, JToken) IapValidating(Change c, JObject p)
        {
            JObject receipt = Json(p, "receiptData") as JObject;
            string json = (string)receipt?["json"] ?? "";
            string signature = Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(ReceiptKey), Encoding.UTF8.GetBytes(json)));
            JObject purchase = (string)receipt?["signature"] == signature ? JObject.Parse(json) : null;
            JObject product = Product(Int(p, "productId"));
            if (purchase == null || Int(purchase, "purchaseState", -1) != 0 || product?["productIdentifier"] == null
                || (string)purchase["productId"] != (string)product["productIdentifier"] || !_receipts.Add((string)purchase["orderId"] ?? ""))
                return Ok(new JObject { ["status"] = 1, ["changeObject"] = new JObject() });
            Sell(c, product);
            return Ok(new JObject { ["status"] = 0, ["changeObject"] = c.Patch() });
        }

        private static (int, JToken) UnlockHonourSlot(Change c, int slotId)
        {
            JToken slot = (GameData.Config("shop.json")?["shopSlots"]?["list"] as JObject)?.Properties().Select(x => x.Value).FirstOrDefault(x => Int(x, "slotId") == slotId);
            JToken cost = slot?["cost"];
            int err = c.Spend(cost is JArray l ? l : cost == null ? null : new JArray(cost.DeepClone()));
            if (err != ErrorCode.SUCCESS)
                return (err, new JObject());
            c.Set("shop", "shopSlotsCount", Int(c.User.Row("shop"), "shopSlotsCount") + 1);
            return c.Reply();
        }

        // A gift pack starts its offer: it expires after giftPack.json durationTime.
        private static (int, JToken) SellGiftPack(Change c, JObject p)
        {
            foreach (int id in Ids(p, "giftPackId"))
            {
                JObject config = GameData.Section("giftPack.json", "config")?.Properties().Select(g => g.Value as JObject).FirstOrDefault(g => Int(g, "giftPackId") == id);
                JObject row = c.User.Row("giftPack")[id.ToString()] as JObject;
                c.Set("giftPack", id.ToString(), new JObject { ["expireTime"] = Now + Int(config, "durationTime"), ["boughtCount"] = Int(row, "boughtCount"), ["popupCount"] = Int(row, "popupCount") });
            }
            return c.Reply();
        }

        private static (int, JToken) MailReward(Change c, string mailId)
        {
            if (!(c.User.Mails[mailId ?? ""] is JObject mail))
                return (ErrorCode.Unknown, new JObject());
            foreach (JToken rewardId in mail["rewards"] as JArray ?? new JArray())
                c.Give(GameData.RewardList(ToInt(rewardId)));
            c.User.Mails.Remove(mailId);
            return c.Reply();
        }

        // The league board: every player by best flight-shoot score; ranks count from 0 (the client
        // shows rank + 1); the league week ends on Monday 00:00 UTC.
        private static (int, JToken) RankInfo(User me, int start, int end)
        {
            var board = _users.Values.OrderByDescending(u => Int(u.Row("battle")["flightShoot"], "highestScore")).ThenBy(u => u.Id).ToList();
            JObject Entry(User u, int rank)
            {
                JObject row = u.Row("user");
                return new JObject
                {
                    ["rank"] = rank, ["score"] = Int(u.Row("battle")["flightShoot"], "highestScore"), ["userId"] = u.Id, ["hadVIP"] = false,
                    ["userAvatar"] = ToInt(row["avatar"]), ["userName"] = row["name"], ["battleTeam"] = u.RankTeam?.DeepClone() ?? new JObject { ["heros"] = new JArray(), ["monsters"] = new JArray() },
                };
            }
            var list = new JArray();
            for (int i = Math.Max(0, start); i <= end && i < board.Count; i++)
                list.Add(Entry(board[i], i));
            int days = ((int)DayOfWeek.Monday - (int)DateTime.UtcNow.DayOfWeek + 7) % 7;
            int endTime = (int)new DateTimeOffset(DateTime.UtcNow.Date.AddDays(days == 0 ? 7 : days)).ToUnixTimeSeconds();
            return Ok(new JObject { ["list"] = list, ["myUserData"] = Entry(me, board.IndexOf(me)), ["endTime"] = endTime });
        }
    }
}

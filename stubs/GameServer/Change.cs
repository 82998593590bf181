// Game-server stand-in: one command's change to a player's tables. It spends costs and gives
// rewards by their object keys (object.json), and builds the changeObject patch the client merges:
// each changed record whole, at the depth the client's handlers replace it.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    internal class Change
    {
        public readonly User User;
        private readonly List<string[]> _touched = new List<string[]>();

        public Change(User user)
        {
            User = user;
        }

        private static int Now
        {
            get { return Game.Now; }
        }

        // Sets the value at a path of the tables (the last argument is the value) and marks its record.
        public void Set(params object[] pathAndValue)
        {
            string[] path = pathAndValue.Take(pathAndValue.Length - 1).Select(x => x.ToString()).ToArray();
            JObject node = User.Row(path[0]);
            for (int i = 1; i < path.Length - 1; i++)
            {
                if (!(node[path[i]] is JObject next))
                    node[path[i]] = next = new JObject();
                node = next;
            }
            object value = pathAndValue[pathAndValue.Length - 1];
            node[path[path.Length - 1]] = value is JToken token ? token.DeepClone() : JToken.FromObject(value);
            Touch(path);
        }

        // Marks the record a path lies in, as the client replaces it whole.
        public void Touch(params string[] path)
        {
            int depth;
            switch (path[0])
            {
                case "item": depth = path.Length > 1 && path[1] == "items" ? 3 : 2; break;
                case "hero":
                case "monster":
                case "heroPiece": depth = 3; break;
                case "spaceShip": depth = path.Length > 1 && path[1] == "spaceShips" ? (path.Length > 3 && path[3] == "parts" ? 5 : 4) : 2; break;
                case "shop": depth = path.Length > 1 && path[1] == "shops" ? 4 : 2; break;
                case "friend": depth = path.Length > 1 && (path[1] == "friendCount" || path[1] == "pendingCount") ? 2 : 3; break;
                default: depth = 2; break;
            }
            _touched.Add(path.Take(Math.Min(depth, path.Length)).ToArray());
        }

        // The changeObject: a copy of every marked record. A ship's patch always has "parts", as
        // the client reads it without a check.
        public JObject Patch()
        {
            var patch = new JObject();
            foreach (string[] path in _touched)
            {
                JToken value = User.Tables;
                foreach (string key in path)
                    value = value?[key];
                if (value == null)
                    continue;
                JObject node = patch;
                for (int i = 0; i < path.Length - 1; i++)
                {
                    if (!(node[path[i]] is JObject next))
                        node[path[i]] = next = new JObject();
                    node = next;
                    if (path[0] == "spaceShip" && i == 2 && node["parts"] == null)
                        node["parts"] = new JObject();
                }
                node[path[path.Length - 1]] = value.DeepClone();
            }
            return patch;
        }

        public (int, JToken) Reply()
        {
            return (ErrorCode.SUCCESS, new JObject { ["changeObject"] = Patch() });
        }

        // ---------------------------------------------------------------- objects

        // How many of an object (a reward key) the player has.
        public int Count(string key)
        {
            var (type, fid) = GameData.ObjectOf(key);
            switch (type)
            {
                case "resource":
                    Recover(fid);
                    return Game.Int(User.Row("resource")[fid], "count");
                case "item": return Game.Int(User.Row("item")["items"]?[fid], "count");
                case "monsterEgg":
                case "heroPiecePack": return Game.Int(User.Row(type)[fid], "count");
                case "heroPiece": return Game.Int(User.Row("heroPiece")["list"]?[fid], "count");
            }
            return 0;
        }

        // Pays a cost list [{key,count}]; nothing is paid unless all of it can be.
        public int Spend(JArray cost)
        {
            if (cost == null)
                return ErrorCode.SUCCESS;
            var totals = new Dictionary<string, int>();
            foreach (JToken entry in cost)
            {
                string key = (string)entry["key"];
                if (key != null && Game.Int(entry, "count") != 0)
                    totals[key] = (totals.TryGetValue(key, out int n) ? n : 0) + Game.Int(entry, "count");
            }
            foreach (var pair in totals)
            {
                if (Count(pair.Key) < pair.Value)
                {
                    switch (GameData.ObjectOf(pair.Key).fid)
                    {
                        case "gold": return ErrorCode.GOLD_NOT_ENOUGH;
                        case "gem": return ErrorCode.GEM_NOT_ENOUGH;
                        case "energy": return ErrorCode.ENERGY_NOT_ENOUGH;
                        case "honour": return ErrorCode.HONOUR_NOT_ENOUGH;
                        case "uniqueHonour": return ErrorCode.UNIQUE_HONOUR_NOT_ENOUGH;
                        default: return ErrorCode.ResourceNotEnough;
                    }
                }
            }
            foreach (var pair in totals)
                Add(pair.Key, -pair.Value);
            return ErrorCode.SUCCESS;
        }

        public void Give(JArray rewards)
        {
            foreach (JToken entry in rewards ?? new JArray())
            {
                if ((string)entry["key"] != null)
                    Add((string)entry["key"], Game.Int(entry, "count"));
            }
        }

        // Adds (or, negative, takes) count of an object.
        public void Add(string key, int count)
        {
            var (type, fid) = GameData.ObjectOf(key);
            switch (type)
            {
                case "resource":
                    ChangeResource(fid, count);
                    break;
                case "item":
                {
                    JObject row = User.Row("item")["items"]?[fid] as JObject ?? new JObject { ["itemId"] = Game.ToInt(fid) };
                    row["count"] = Game.Int(row, "count") + count;
                    // A timed item (config effectiveTime) runs that much longer per item gained.
                    int effective = Game.Int(GameData.Section("item.json", "config")?[fid], "effectiveTime");
                    if (effective > 0 && count > 0)
                        row["effectiveTime"] = Math.Max(Now, Game.Int(row, "effectiveTime")) + effective * count;
                    Set("item", "items", fid, row);
                    break;
                }
                case "monsterEgg":
                case "heroPiecePack":
                {
                    JObject row = User.Row(type)[fid] as JObject ?? new JObject { [type == "monsterEgg" ? "eggId" : "packId"] = Game.ToInt(fid), ["openCount"] = 0 };
                    row["count"] = Game.Int(row, "count") + count;
                    Set(type, fid, row);
                    break;
                }
                case "heroPiece":
                {
                    JObject row = User.Row("heroPiece")["list"]?[fid] as JObject ?? new JObject { ["heroPieceId"] = Game.ToInt(fid) };
                    row["count"] = Game.Int(row, "count") + count;
                    Set("heroPiece", "list", fid, row);
                    if (count > 0)
                        UnlockHeroes();
                    break;
                }
                case "monster":
                {
                    JObject config = Game.MonsterConfig(Game.ToInt(fid));
                    for (int i = 0; i < count; i++)
                        NewMonster(config ?? new JObject { ["monsterId"] = Game.ToInt(fid) });
                    break;
                }
                case "hero":
                {
                    JObject hero = Game.Hero(User, Game.ToInt(fid));
                    hero["unlock"] = true;
                    Set("hero", "heros", fid, hero);
                    break;
                }
                default:
                    Console.WriteLine("[GameServer] no rule for the reward " + key);
                    break;
            }
        }

        // A locked hero whose unlock cost (hero.json unlockConfig: its shards) the player now holds
        // is unlocked for that cost, as the client tells a player (HeroMonsterItemNode.
        // UnlockHeroEvent: collect the hero's shards to unlock it).
        private void UnlockHeroes()
        {
            foreach (JProperty config in GameData.Section("hero.json", "heroConfig")?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                JObject hero = Game.Hero(User, Game.ToInt(config.Name));
                JArray cost = config.Value["unlockConfig"]?["cost"] as JArray;
                if ((bool)hero["unlock"] || cost == null || cost.Any(x => Count((string)x["key"]) < Game.Int(x, "count")))
                    continue;
                Spend(cost);
                hero["unlock"] = true;
                Set("hero", "heros", config.Name, hero);
            }
        }

        // A new monster of a monster config: level 1 of its defaultGrade, its skill (Game.MonsterSkill)
        // at level 1.
        public int NewMonster(JObject config)
        {
            JObject monsters = User.Row("monster")["monsters"] as JObject ?? new JObject();
            int instanceId = Math.Max(User.NextInstanceId, monsters.Properties().Select(m => Game.ToInt(m.Name)).DefaultIfEmpty(0).Max() + 1);
            User.NextInstanceId = instanceId + 1;
            var monster = new JObject
            {
                ["instanceId"] = instanceId, ["monsterId"] = Game.Int(config, "monsterId"), ["level"] = 1, ["grade"] = Math.Max(1, Game.Int(config, "defaultGrade")),
                ["exp"] = 0, ["isNew"] = true,
            };
            JObject skill = Game.MonsterSkill(config);
            if (skill != null)
                monster["skills"] = new JObject { [Game.Int(skill, "skillId").ToString()] = new JObject { ["skillId"] = Game.Int(skill, "skillId"), ["level"] = 1 } };
            Set("monster", "monsters", instanceId.ToString(), monster);
            return instanceId;
        }

        // ---------------------------------------------------------------- resources

        // resource.json config.<fid>: limit (or areaConfig.<areaId>.limit), cooldown, count.
        private JObject ResourceConfig(string fid)
        {
            return GameData.Section("resource.json", "config")?[fid] as JObject;
        }

        private int Limit(JObject config)
        {
            if (config?["areaConfig"] is JObject areas)
                return Game.Int(areas[Game.Int(User.Row("area"), "areaId").ToString()], "limit");
            return Game.Int(config, "limit");
        }

        private static int RecoverTimes(int limit, int count, int each)
        {
            return Math.Max(0, (int)Math.Ceiling((double)(limit - count) / each));
        }

        // Regeneration as the client counts it (ResourceData.CheckRecover): the ticks passed
        // before fullTime are added to the count.
        public void Recover(string fid)
        {
            JObject config = ResourceConfig(fid);
            int cooldown = Game.Int(config, "cooldown"), each = Math.Max(1, Game.Int(config, "count")), limit = Limit(config);
            if (!(User.Row("resource")[fid] is JObject row) || cooldown == 0)
                return;
            int count = Game.Int(row, "count");
            if (count >= limit)
                return;
            int pending = Math.Max(0, (int)Math.Ceiling((double)(Game.Int(row, "fullTime") - Now) / cooldown));
            int recovered = Math.Min(limit, count + (RecoverTimes(limit, count, each) - pending) * each);
            if (recovered > count)
                Set("resource", fid, "count", recovered);
        }

        // A change of a resource: while it regenerates, fullTime moves by the ticks the change
        // adds or takes away; else the countdown starts from now.
        private void ChangeResource(string fid, int change)
        {
            Recover(fid);
            JObject config = ResourceConfig(fid);
            int cooldown = Game.Int(config, "cooldown"), each = Math.Max(1, Game.Int(config, "count")), limit = Limit(config);
            JObject row = User.Row("resource")[fid] as JObject ?? new JObject();
            int old = Game.Int(row, "count"), count = old + change;
            row["count"] = count;
            if (cooldown > 0)
            {
                int fullTime = Game.Int(row, "fullTime");
                row["fullTime"] = fullTime > Now ? fullTime + (RecoverTimes(limit, count, each) - RecoverTimes(limit, old, each)) * cooldown : Now + RecoverTimes(limit, count, each) * cooldown;
            }
            Set("resource", fid, row);
        }

        // ---------------------------------------------------------------- unlocks

        // unlockSystem.json: a system, shop product, ship reward or gift pack opens when its
        // unlock rule (unlock.<unlockId>) is met: a later ship than spaceShipId, or that ship with
        // fullLevelPartCount parts at their top level and each specifyPartLevel part (partId 0 =
        // any part) at partLevel, and the explore sequence at mode.sequenceIndex. Products and
        // ship rewards without a rule are open. Ship production starts counting when it opens.
        public void UnlockSystems()
        {
            JObject config = GameData.Section("unlockSystem.json", "config");
            foreach (JProperty entry in config?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                if (entry.Value["unlockId"] != null)
                {
                    if (!(bool)(User.Row("unlockSystem")[entry.Name] ?? false) && Met(Game.Int(entry.Value, "unlockId")))
                    {
                        Set("unlockSystem", entry.Name, true);
                        if (entry.Name == "spaceShipProduce")
                            Set("spaceShip", "production", new JObject { ["current"] = 0, ["settleTime"] = Now });
                    }
                }
            }
            foreach (JProperty product in GameData.Section("shop.json", "products")?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                JToken rule = config?["products"]?[product.Name];
                if (!(bool)(User.Row("shop")["shops"]?["products"]?[product.Name]?["unlock"] ?? false) && (rule == null || Met(Game.Int(rule, "unlockId"))))
                {
                    Set("shop", "shops", "products", product.Name, "productId", Game.ToInt(product.Name));
                    Set("shop", "shops", "products", product.Name, "unlock", true);
                }
            }
            foreach (JProperty reward in GameData.Section("spaceShipReward.json", "config")?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                string id = Game.Int(reward.Value, "id").ToString();
                JToken rule = config?["spaceShipReward"]?[id];
                if (User.Row("spaceShipReward")[id] == null && (rule == null || Met(Game.Int(rule, "unlockId"))))
                    Set("spaceShipReward", id, new JObject { ["id"] = Game.ToInt(id), ["claimed"] = false, ["unlock"] = true });
            }
            foreach (JProperty pack in (config?["giftPack"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                if (User.Row("giftPack")[pack.Name] == null && Met(Game.Int(pack.Value, "unlockId")))
                    Set("giftPack", pack.Name, new JObject { ["expireTime"] = 0, ["boughtCount"] = 0, ["popupCount"] = 0 });
            }
        }

        private bool Met(int unlockId)
        {
            JObject rule = GameData.Section("unlockSystem.json", "unlock")?[unlockId.ToString()] as JObject;
            if (rule == null)
                return false;
            int areaId = Game.Int(User.Row("area"), "areaId");
            int shipId = Game.Int(GameData.Section("area.json", "config")?["areas"]?.Children<JProperty>().Select(a => a.Value).FirstOrDefault(a => Game.Int(a, "areaId") == areaId), "spaceShipId", areaId);
            if (rule["mode"] != null && Game.Int(User.Row("area")["mode"], "sequenceIndex") < Game.Int(rule["mode"], "sequenceIndex") && shipId <= Game.Int(rule, "spaceShipId"))
                return false;
            if (shipId != Game.Int(rule, "spaceShipId"))
                return shipId > Game.Int(rule, "spaceShipId");
            var parts = (User.Row("spaceShip")["spaceShips"]?[shipId.ToString()]?["parts"] as JObject)?.Properties().Select(x => x.Value).ToList() ?? new List<JToken>();
            JObject partConfigs = GameData.Section("spaceShip.json", "config")?["spaceShips"]?[shipId.ToString()]?["parts"] as JObject;
            int top = parts.Count(x => Game.Int(x, "level") >= ((partConfigs?[Game.Int(x, "partId").ToString()]?["levels"] as JObject)?.Count ?? int.MaxValue));
            if (top < Game.Int(rule, "fullLevelPartCount"))
                return false;
            var any = new List<int>();
            foreach (JToken need in rule["specifyPartLevel"] as JArray ?? new JArray())
            {
                int partId = Game.Int(need, "partId"), level = Game.Int(need, "partLevel");
                if (partId == 0)
                    any.Add(level);
                else if (Game.Int(parts.FirstOrDefault(x => Game.Int(x, "partId") == partId), "level") < level)
                    return false;
            }
            return any.All(level => parts.Count(x => Game.Int(x, "level") >= level) >= any.Count(l => l >= level));
        }
    }
}

// Game-server stand-in: the server's copy of the game tables. It reads the same JSON configs the
// client ships in res/ (found through res/VersionFiles/FileStruct), so costs, rewards and the
// new player's rows agree with what the client shows.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    internal static class GameData
    {
        private static readonly Dictionary<string, JObject> _configs = new Dictionary<string, JObject>();
        private static Dictionary<string, string> _index;
        private static string _resDir;

        // RES_PATH, else the first res folder found walking up from the current directory, then
        // from the program's own folder (the same rule as the engine stand-in).
        public static string ResDir
        {
            get
            {
                if (_resDir == null)
                {
                    string path = Environment.GetEnvironmentVariable("RES_PATH");
                    _resDir = !string.IsNullOrEmpty(path) ? path : FindRes(Directory.GetCurrentDirectory()) ?? FindRes(AppContext.BaseDirectory) ?? "";
                }
                return _resDir;
            }
        }

        private static string FindRes(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string res = Path.Combine(d.FullName, "res");
                if (Directory.Exists(res))
                    return res;
            }
            return null;
        }

        public static void Reset()
        {
            lock (_configs)
            {
                _configs.Clear();
                _index = null;
                _resDir = null;
            }
        }

        // The config file by its name (e.g. "area.json"), or null when it is not there.
        public static JObject Config(string name)
        {
            lock (_configs)
            {
                if (_configs.TryGetValue(name, out JObject config))
                    return config;
                config = null;
                string file = FindFile(name);
                if (file != null)
                {
                    try { config = JObject.Parse(File.ReadAllText(file)); }
                    catch (Exception e) { Console.WriteLine("[GameServer] can't read " + file + ": " + e.Message); }
                }
                _configs[name] = config;
                return config;
            }
        }

        private static string FindFile(string name)
        {
            if (ResDir == "")
                return null;
            if (_index == null)
            {
                _index = new Dictionary<string, string>();
                string indexFile = Path.Combine(ResDir, "VersionFiles", "FileStruct.txt");
                if (File.Exists(indexFile))
                {
                    foreach (string line in File.ReadAllLines(indexFile))
                    {
                        string[] cells = line.Split(',');
                        if (cells.Length >= 3 && cells[1].Trim() == "0")
                            _index[cells[0].Trim()] = cells[2].Trim();
                    }
                }
            }
            string relative = _index.TryGetValue(name, out string path) ? path : Path.Combine("Config", Path.GetFileNameWithoutExtension(name));
            string dir = Path.GetDirectoryName(Path.Combine(ResDir, relative));
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(relative) + ".*"))
                return file;
            return null;
        }

        public static JObject Section(string file, string key)
        {
            return Config(file)?[key] as JObject;
        }

        // reward.json: config.<rewardId>.list = [{key,count}]
        public static JArray RewardList(int rewardId)
        {
            return (Section("reward.json", "config")?[rewardId.ToString()] as JObject)?["list"] as JArray ?? new JArray();
        }

        // object.json: config = [{name,type,fid}] maps a reward key such as "resourceGold" to
        // (resource, gold). Without the table a "resource..." key is read from its own name.
        public static (string type, string fid) ObjectOf(string key)
        {
            if (Config("object.json")?["config"] is JArray list)
            {
                foreach (JToken entry in list)
                {
                    if ((string)entry["name"] == key)
                        return ((string)entry["type"], (string)entry["fid"]);
                }
            }
            if (key != null && key.StartsWith("resource") && key.Length > 8)
                return ("resource", char.ToLowerInvariant(key[8]) + key.Substring(9));
            return (null, null);
        }

        // The reward key of an object, the inverse of ObjectOf (e.g. resource gold -> "resourceGold").
        public static string KeyOf(string type, string fid)
        {
            if (Config("object.json")?["config"] is JArray list)
            {
                foreach (JToken entry in list)
                {
                    if ((string)entry["type"] == type && (string)entry["fid"] == fid)
                        return (string)entry["name"];
                }
            }
            return type + char.ToUpperInvariant(fid[0]) + fid.Substring(1);
        }
    }
}

// Stands in for the game's server (not rebuilt): its tables and a small JSON helper.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace GameServer
{
    /// <summary>Builds LitJson objects and arrays and reads the ints of table rows.</summary>
    static class Json
    {
        public static JsonData Obj(params object[] kv)
        {
            JsonData d = new JsonData();
            d.SetJsonType(JsonType.Object);
            for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = Val(kv[i + 1]);
            return d;
        }

        public static JsonData Arr(IEnumerable items)
        {
            JsonData d = new JsonData();
            d.SetJsonType(JsonType.Array);
            foreach (object o in items) d.Add(Val(o));
            return d;
        }

        static JsonData Val(object o)
        {
            if (o == null || o is JsonData) return (JsonData)o;
            if (o is int) return new JsonData((int)o);
            if (o is bool) return new JsonData((bool)o);
            if (o is string) return new JsonData((string)o);
            return Arr((IEnumerable)o);
        }

        /// <summary>{"id": count} for the counts of at least min.</summary>
        public static JsonData Counts(Dictionary<int, int> counts, int min = 1)
        {
            JsonData d = Obj();
            foreach (KeyValuePair<int, int> kv in counts)
            {
                if (kv.Value >= min) d[kv.Key.ToString()] = kv.Value;
            }
            return d;
        }

        public static int Int(JsonData row, string key)
        {
            return int.Parse(row[key].ToString());
        }

        public static List<int> Ints(JsonData array)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < array.Count; i++) list.Add(int.Parse(array[i].ToString()));
            return list;
        }

        /// <summary>The rows of an array, or the values of an object.</summary>
        public static IEnumerable<JsonData> Rows(JsonData table)
        {
            if (table.IsArray)
            {
                for (int i = 0; i < table.Count; i++) yield return table[i];
            }
            else
            {
                foreach (string key in table.Keys) yield return table[key];
            }
        }

        public static string Md5(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create()) return Convert.ToHexString(md5.ComputeHash(bytes)).ToLowerInvariant();
        }
    }

    /// <summary>
    /// The client's config tables (Data/static_en.json, the file the CDN hands out) and the
    /// server's own (ServerData.json, embedded): campaign, shop, sign-in, mail, payment offers.
    /// </summary>
    class Tables
    {
        public readonly JsonData Static;
        public readonly JsonData Own;
        public readonly string Version;
        public readonly Dictionary<int, JsonData> Tanks, Equips, Chips, Items, Rewards, Techs, Tasks, Expeditions, Sections, Goods;
        public readonly List<JsonData> Userexp, Military;

        public Tables(string dataDir)
        {
            byte[] bytes = File.ReadAllBytes(Path.Combine(dataDir, "static_en.json"));
            Version = Json.Md5(bytes);
            Static = JsonMapper.ToObject(Encoding.UTF8.GetString(bytes))["data"];
            using (Stream s = typeof(Tables).Assembly.GetManifestResourceStream("GameServer.ServerData.json"))
            using (StreamReader r = new StreamReader(s))
            {
                Own = JsonMapper.ToObject(r.ReadToEnd());
            }
            Tanks = ById(Static["tankCfg"], "tankid");
            Equips = ById(Static["tankequipCfg"], "tankequipid");
            Chips = ById(Static["chipCfg"], "chipid");
            Items = ById(Static["itemCfg"], "itemid");
            Rewards = ById(Static["rewardCfg"], "rewardid");
            Techs = ById(Static["techCfg"], "techid");
            Tasks = ById(Static["taskCfg"], "taskId");
            Expeditions = ById(Static["expeditionCfg"], "expeditionid");
            Sections = ById(Own["sections"], "sectionid");
            Goods = ById(Own["shop"], "goodsid");
            foreach (KeyValuePair<int, JsonData> kv in ById(Own["lottery"], "goodsid")) Goods.Add(kv.Key, kv.Value);
            Userexp = ByLevel(Static["userexpCfg"]);
            Military = ByLevel(Static["militaryCfg"]);
        }

        static Dictionary<int, JsonData> ById(JsonData table, string key)
        {
            Dictionary<int, JsonData> d = new Dictionary<int, JsonData>();
            foreach (JsonData row in Json.Rows(table)) d.Add(Json.Int(row, key), row);
            return d;
        }

        static List<JsonData> ByLevel(JsonData table)
        {
            List<JsonData> rows = new List<JsonData>(Json.Rows(table));
            rows.Sort((a, b) => Json.Int(a, "level").CompareTo(Json.Int(b, "level")));
            return rows;
        }

        /// <summary>
        /// The level reached with a total of points, as UI_TopControl counts it: level L once the
        /// points of levels 1..L are all earned.
        /// </summary>
        public static int LevelFor(List<JsonData> steps, string key, int total)
        {
            int level = 1;
            foreach (JsonData row in steps)
            {
                total -= Json.Int(row, key);
                if (total < 0) break;
                level = Json.Int(row, "level");
            }
            return level;
        }

        /// <summary>The rows of a tank's upgrade chain share its first tank's id as inittankid.</summary>
        public int Chain(int tankid)
        {
            return Json.Int(Tanks[tankid], "inittankid");
        }
    }
}

using System;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    /// <summary>
    /// Reads an answer's "data" into GameDataCenter before its listeners run: each key of
    /// ../PROTOCOL.md that no ObserveData section reads for itself goes to the member that holds
    /// it. A list in the answer replaces the whole member.
    /// </summary>
    public static class TKDataAnswer
    {
        public static void Read(JsonData data)
        {
            GameDataCenter dc = GameDataCenter.Instance;
            ICollection<string> keys = data.Keys;
            if (keys.Contains("_currTime"))
                dc.ServerTime.ReadFromJson(data);
            if (keys.Contains("_dataReward"))
                dc.Reward.ReadFromJson(data["_dataReward"]);
            if (keys.Contains("puinfo"))
                dc.UserInfo.ReadFromJson(data);
            if (keys.Contains("userInfo"))
                dc.UserInfo.UID = Convert.ToInt32(data["userInfo"]["uid"].ToString());
            if (keys.Contains("cdnList"))
                ReadRows(data["cdnList"], dc.DownloadRes, (r, j) => { r.url = j["url"].ToString(); r.checksum = j["checksum"].ToString(); });
            if (keys.Contains("serverList"))
                ReadServerList(dc, data);
            if (keys.Contains("announcement"))
                dc.AnnouncementStr = data["announcement"].ToString();
            if (keys.Contains("broadcast"))
                ReadRows(data["broadcast"], dc.BoardcastStrs, j => j.ToString());
            if (keys.Contains("sectionList"))
                ReadSections(dc, data["sectionList"]);
            if (keys.Contains("chapterList"))
                ReadChapters(dc, data["chapterList"]);
            if (keys.Contains("currentSection"))
            {
                dc.CurrentSection.currentsectionid = Convert.ToInt32(data["currentSection"]["currentsectionid"].ToString());
                dc.CurrentSection.maxsectionid = Convert.ToInt32(data["currentSection"]["maxsectionid"].ToString());
            }
            if (keys.Contains("signIn"))
                dc.SignIn.ReadFromJson(data["signIn"]);
            if (keys.Contains("clientData") && data["clientData"].ToString() != string.Empty)
                dc.ReadRemoteClientData(data["clientData"].ToString());
            if (keys.Contains("shopList"))
                dc.ShopList.ReadFromJson(data["shopList"]);
            if (keys.Contains("lotteryList"))
                dc.LotteryList.ReadFromJson(data["lotteryList"]);
            if (keys.Contains("mailList"))
                ReadRows(data["mailList"], dc.MailList, (r, j) => r.ReadFromJson(j));
            if (keys.Contains("payList"))
                ReadRows(data["payList"], dc.FenvebexPayList, (r, j) => r.ReadFromJson(j));
            if (keys.Contains("packageBuyCount"))
                ReadRows(data["packageBuyCount"], dc.PackageBuyCountList, (r, j) => r.ReadFromJson(j));
            if (keys.Contains("activeReward"))
                ReadRows(data["activeReward"], dc.ActiveRewardList, (r, j) => r.ReadFromJson(j));
            if (keys.Contains("levelRank"))
                ReadRows(data["levelRank"], dc.RankingLevelList, (r, j) => r.ReadFromJson(j));
            if (keys.Contains("fightRank"))
                ReadRows(data["fightRank"], dc.RankingFightList, (r, j) => r.ReadFromJson(j));
            if (keys.Contains("collectRank"))
                ReadRows(data["collectRank"], dc.RankingCollectList, (r, j) => r.ReadFromJson(j));
            if (keys.Contains("expeditionList"))
                ReadRows(data["expeditionList"], dc.ExpeditionList, (r, j) => r.ReadFromJson(j));
            if (keys.Contains("battle"))
            {
                dc.ServerDataBattle.ReadFromJson(data["battle"]);
                dc.CurrentSection.LastBattleSectionId = dc.ServerDataBattle.CurSectionId;
            }
        }

        static void ReadRows<T>(JsonData rows, List<T> list, Action<T, JsonData> read) where T : new()
        {
            ReadRows(rows, list, j =>
            {
                T row = new T();
                read(row, j);
                return row;
            });
        }

        static void ReadRows<T>(JsonData rows, List<T> list, Func<JsonData, T> read)
        {
            list.Clear();
            for (int i = 0; i < rows.Count; i++)
                list.Add(read(rows[i]));
        }

        /// <summary>
        /// The servers keyed by ServerId, which the login screen looks them up by, then the
        /// default and last ids.
        /// </summary>
        static void ReadServerList(GameDataCenter dc, JsonData data)
        {
            JsonData rows = data["serverList"];
            dc.ServerList.Clear();
            for (int i = 0; i < rows.Count; i++)
            {
                ServerDescription server = new ServerDescription();
                server.ReadFromJson(rows[i]);
                dc.ServerList.Add(server.ServerId, server);
            }
            dc.DefaultServerId = (int)data["DefaultServerId"];
            dc.LastServerId = (int)data["LastServerId"];
        }

        /// <summary>The player's sections keyed by sectionid, in the order listed (ascending ids).</summary>
        static void ReadSections(GameDataCenter dc, JsonData rows)
        {
            dc.UserSectionlist.Clear();
            for (int i = 0; i < rows.Count; i++)
            {
                UserSection section = new UserSection();
                section.ReadFromJson(rows[i]);
                dc.UserSectionlist.Add(section.sectionid, section);
            }
        }

        /// <summary>The chapters keyed by chapterid, with the ids UserChapter.ReadFromJson leaves to its caller.</summary>
        static void ReadChapters(GameDataCenter dc, JsonData rows)
        {
            dc.UserChapterlist.Clear();
            for (int i = 0; i < rows.Count; i++)
            {
                JsonData row = rows[i];
                UserChapter chapter = new UserChapter();
                chapter.ReadFromJson(row);
                chapter.chapterid = Convert.ToInt32(row["chapterid"].ToString());
                chapter.mapid = Convert.ToInt32(row["mapid"].ToString());
                chapter.usersectionids = JsonDataAnalyzeHelper.JsonArrayIntArray(row["usersectionids"]);
                dc.UserChapterlist.Add(chapter.chapterid, chapter);
            }
        }
    }
}

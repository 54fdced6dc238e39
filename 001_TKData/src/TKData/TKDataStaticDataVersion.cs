/*
 * Loads the game's static configuration tables into GameDataCenter, either from the server or from
 * a bundled resource. The constructor reads the last stored data version from PlayerPrefs and
 * registers two response handlers, so the object must exist before either response arrives.
 * CheckVersionAvailable stores a callback and requests the version. The version response fills
 * m_appVersionCfg and then requests the static data. The static data response parses the tables,
 * saves them with the new version and finally runs the stored callback, while LoadDataFromResource
 * feeds the same parser from a local resource without saving anything.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using TKMsg;
namespace TKData
{
    public class TKDataStaticDataVersion : Singleton<TKDataStaticDataVersion>
    {
        /// <summary>
        /// Base name of the text file that getStaticFilePath builds.
        /// </summary>
        private const string staticDataFile = "staticDataVersion";
        /// <summary>
        /// Version string kept in PlayerPrefs; it is replaced by the server's static_version each
        /// time data is saved.
        /// </summary>
        private string m_currentDataVersion;
        private AppVersionCfg m_appVersionCfg;
        /// <summary>
        /// Callback set by CheckVersionAvailable and run after static data has been parsed and
        /// saved; while it is null, nothing runs.
        /// </summary>
        private Action m_actionAfterGetData;

        public TKDataStaticDataVersion()
        {
            m_actionAfterGetData = null;
            m_appVersionCfg = new AppVersionCfg();
            m_currentDataVersion = PlayerPrefs.GetString(PlayerData.StaticDataVersion.ToString());
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetStaticData, OnServerResponse_GetStaticData);
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetVersion, OnServerResponse_GetVersion);
        }

        /// <summary>
        /// Copies static_version from the last version response into both the field and PlayerPrefs
        /// before writing the JSON, so it depends on OnServerResponse_GetVersion having run first.
        /// </summary>
        void SaveToFile(JsonData data)
        {
            m_currentDataVersion = m_appVersionCfg.static_version;
            PlayerPrefs.SetString(PlayerData.StaticDataVersion.ToString(), m_currentDataVersion);
            TKFileStream.Save(data.ToJson());
        }

        string getStaticFilePath()
        {
            // With a persistent data path of P, this yields P/staticDataVersion.txt.
            return string.Format("{0}/{1}.txt", Application.persistentDataPath, staticDataFile);
        }

        JsonData GetStaticData()
        {
            // Parses whatever text TKFileStream.Load returns as a JSON tree.
            return JsonMapper.ToObject(TKFileStream.Load());
        }

        static NetResponseAnalyze<Action> ed;

        /// <summary>
        /// Shared parser that fills the GameDataCenter tables section by section and does not clear
        /// them first. A null node loads nothing, the callback argument is ignored and the result
        /// is always null. The sections from tankCfg through techCfg are read unconditionally,
        /// while taskCfg, AttrLimitCfg, phpTankmanexpOutCoefficient and expeditionCfg are read only
        /// when present.
        /// </summary>
        NetResponseAnalyze<Action> m_DelegateDataAnalyze = new NetResponseAnalyze<Action>((JsonData data, Action back) =>
        {
            if (data != null)
            {
                JsonData tankCfg = data["tankCfg"];
                for (int i = 0; i < tankCfg.Count; i++)
                {
                    JsonData dataNode = tankCfg[i];
                    TankCfg newTank = new TankCfg();
                    newTank.ReadFromJson(dataNode);
                    GameDataCenter.Instance.TankCfglist.Add(newTank.tankid, newTank);
                }

				JsonData militaryCfg = data["militaryCfg"];
				
				// A blank config is put at level 0 before the listed levels, so level 0 has an
				// entry.
				GameDataCenter.Instance.MilitaryCfgList.Add(0,new MilitaryCfg());
				for(int i=0;i<militaryCfg.Count;i++)
				{

					MilitaryCfg cfg = new MilitaryCfg();
					cfg.ReadFromJson(militaryCfg[i]);
					GameDataCenter.Instance.MilitaryCfgList.Add(cfg.level,cfg);
				}

				JsonData userexpCfg = data["userexpCfg"];
				
				// Same level 0 placeholder as for the military table.
				GameDataCenter.Instance.UserexpCfgList.Add(0,new UserexpCfg());
				for(int i=0;i<userexpCfg.Count;i++)
				{
					
					UserexpCfg cfg = new UserexpCfg();
					cfg.ReadFromJson(userexpCfg[i]);
					GameDataCenter.Instance.UserexpCfgList.Add(cfg.level,cfg);
				}

                JsonData itemCfg = data["itemCfg"];
                for (int i = 0; i < itemCfg.Count; i++)
                {
                    JsonData dataNode = itemCfg[i];
                    ItemCfg newItem = new ItemCfg();
                    newItem.ReadFromJson(dataNode);
                    // Item, chip and reward entries are stored through the indexer with their id
                    // as key, unlike the Add calls used for tanks.
                    GameDataCenter.Instance.ItemCfg[newItem.id] = newItem;
                }
                JsonData chipCfg = data["chipCfg"];
                for (int i = 0; i < chipCfg.Count; i++)
                {
                    JsonData dataNode = chipCfg[i];
                    ChipCfg newChip = new ChipCfg();
                    newChip.ReadFromJson(dataNode);
                    GameDataCenter.Instance.ChipCfg[newChip.id] = newChip;
                }
                JsonData rewardCfg = data["rewardCfg"];
                for (int i = 0; i < rewardCfg.Count; i++)
                {
                    JsonData dataNode = rewardCfg[i];
                    RewardCfg newReward = new RewardCfg();
                    newReward.ReadFromJson(dataNode);
                    GameDataCenter.Instance.RewardCfg[newReward.id] = newReward;
                }

                JsonData tankequipCfg = data["tankequipCfg"];
                for (int i = 0; i < tankequipCfg.Count; i++)
                {
                    JsonData dataNode = tankequipCfg[i];
                    TankequipCfg newTankequip = new TankequipCfg();
                    newTankequip.ReadFromJson(dataNode);
                    GameDataCenter.Instance.TankequipCfglist.Add(newTankequip.tankequipid, newTankequip);

                    // Each equipment id also gets an empty chip cost list under the same key.
                    GameDataCenter.Instance.EquipmentChipCostInfo.Add(newTankequip.tankequipid, new List<ChipCostInfo>());
                }

                JsonData techCfg = data["techCfg"];
                // techCfg is a JSON object, so it is walked by key rather than by index; the
                // stored key is the parsed techid, not the JSON key.
                foreach (string key in techCfg.Keys)
                {
                    TechCfg newTechCfg = new TechCfg();
                    newTechCfg.ReadFromJson(techCfg[key]);
                    GameDataCenter.Instance.TechCfglist.Add(newTechCfg.techid, newTechCfg);
                }
                if (data.Keys.Contains("taskCfg"))
                {
                    JsonData taskcfg = data["taskCfg"];
                    for (int i = 0; i < taskcfg.Count; i++)
                    {
                        JsonData dataNode = taskcfg[i];
                        TaskCfg cfg = new TaskCfg();
                        cfg.ReadFromJson(dataNode);
                        GameDataCenter.Instance.TaskCfgs[cfg.id] = cfg;
                    }
                }
                if (data.Keys.Contains("AttrLimitCfg"))
                {
                    JsonData attrlimitcfg = data["AttrLimitCfg"];
                    for (int i = 0; i < attrlimitcfg.Count; i++)
                    {
                        JsonData dataNode = attrlimitcfg[i];
                        AttrLimitCfg cfg = new AttrLimitCfg();
                        cfg.ReadFromJson(dataNode);
                        // Only the limit value is kept, keyed by attrkey.
                        GameDataCenter.Instance.AttrLimits[cfg.attrkey] = cfg.attrval;
                    }
                }
                if (data.Keys.Contains("phpTankmanexpOutCoefficient"))
                {
                    // Parsed from the node's string form; 0.7 is used when the entry is absent.
                    GameDataCenter.Instance.Gamecfg.tankmanexpOutCoefficient = float.Parse(data["phpTankmanexpOutCoefficient"].ToString());
				}else{
					GameDataCenter.Instance.Gamecfg.tankmanexpOutCoefficient = 0.7f;
				}

				if (data.Keys.Contains("expeditionCfg"))
				{
					JsonData expeditionCfgs = data["expeditionCfg"];
					for (int i = 0; i < expeditionCfgs.Count; i++)
					{
						JsonData dataNode = expeditionCfgs[i];
						expeditionCfg cfg = new expeditionCfg();
						cfg.ReadFromJson(dataNode);
						GameDataCenter.Instance.ExpeditionCfgList.Add(cfg.expeditionid, cfg);
					}
				}
            }
            return null;
        });

        public void CheckVersionAvailable(Action back)
        {
            // Only one callback is kept, so a second call before the reply replaces the first.
            m_actionAfterGetData = back;
            TKMsgManager.MsgHandler.ClientReq_GetVersion();
        }
        void OnServerResponse_GetStaticData(JsonData data)
        {
            // Parsing comes first, then the save, and the callback runs only after both, so
            // callers see the loaded tables.
            m_DelegateDataAnalyze.Invoke(data, null);
            SaveToFile(data);
            if(m_actionAfterGetData != null)
            {
                m_actionAfterGetData();
            }
        }

        void OnServerResponse_GetVersion(JsonData data)
        {
            m_appVersionCfg.ReadFromJson(data);
            // Static data is requested only after the version has been read, which SaveToFile
            // relies on.
            TKMsgManager.MsgHandler.ClientReq_GetStaticData();
        }

		public void LoadDataFromResource()
		{
			// The resource JSON wraps the tables under a data key; this path neither updates the
			// stored version nor writes the file.
			JsonData jd = JsonMapper.ToObject(Singleton<TKResourceManager>.Instance.GetStatic());
			m_DelegateDataAnalyze.Invoke(jd["data"], null);
		}
    }
}

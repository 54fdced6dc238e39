/*
 * Holds client-only UI state shared through the data center, such as the selected chapter and
 * section and new equipment ids. It also holds the NeedRefreshTank flag that TKDataUserTanks
 * raises after tank updates.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using TKBaseValue;
using TKMsg;

namespace TKData
{
    /// <summary>
    /// 不需要上传到服务器的，影响界面显示的
    /// </summary>
    public class TKDataUIInternalCache
    {
        public GameMode GameMode;
        public string LastTankIdxName;
        public List<int> NewEquip = new List<int>();

        public int ChapterIdSelected;
        public int SectionIdSelected;

        public TaskType UITaskType;
        public UIControlName UIRewardBackTo;
        public bool NeedRefreshTank;
        public int LastLv;
    }
}

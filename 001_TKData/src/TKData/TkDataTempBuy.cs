/*
 * Keeps a local list of temporarily bought tankequipid values in DataHandler. Add appends,
 * allowing duplicates; Remove deletes only the first match, and neither calls Notice.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TKData
{
    /// <summary>
    /// 本地临时购买物品tankequipid
    /// </summary>
    public class TkDataTempBuy : ObserveData<List<int>>
    {
        public TkDataTempBuy()
        {
            this.DataHandler = new List<int>();
        }

        public void Add(int id)
        {
            this.DataHandler.Add(id);
        }

        public void Remove(int id)
        {
            this.DataHandler.Remove(id);
        }
    }
}

/*
 * Experience needed for a tankman level; ReadFromJson sets only exp, so lv stays 0 unless assigned
 * through its setter.
 */
using System;
using LitJson;

namespace TKData
{
    public class TankmanUpgradeExpCfg
    {

        public int lv { get; set; }
        public int exp { get; set; }

        public void ReadFromJson(JsonData data)
        {

            exp = Convert.ToInt32(data["exp"].ToString());

        }
    }
}

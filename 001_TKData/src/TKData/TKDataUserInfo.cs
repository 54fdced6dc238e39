/*
 * Two records filled from server JSON: the platform login identity under "puinfo" and the
 * description of one game server. ServerDescription.ReadFromJson also derives ServerHost: it
 * splits ServerUrl on '/' and takes the first segment that Common.IsIP accepts.
 */
using LitJson;
using UnityEngine;

namespace TKData
{
    public class UserInfo
    {
        public UserInfo() { }
        /// <summary>
        /// 平台ID
        /// </summary>
        public string PUID { get; set; }
        /// <summary>
        /// 平台用户昵称
        /// </summary>
        public string Puname { get; set; }
        /// <summary>
        /// 平台登录时间戳
        /// </summary>
        public int PTime { get; set; }
        /// <summary>
        /// 平台签名字符串一
        /// </summary>
        public string PSign { get; set; }
        /// <summary>
        /// 平台签名字符串二
        /// </summary>
        public string PWSign { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UID { get; set; }

        public string IsBind { get; set; }

        /// <summary>
        /// All values are read from the "puinfo" sub-object. PTime, PSign, Puname and PWSign use
        /// LitJson's explicit casts, which need the JSON value to already be that type, such as a
        /// number for PTime. PUID and IsBind go through ToString and accept any JSON type.
        /// </summary>
        public void ReadFromJson(JsonData data)
        {
            PUID = data["puinfo"]["PUID"].ToString();
            PTime = (int)data["puinfo"]["PTime"];
            PSign = (string)data["puinfo"]["PSign"];
            Puname = (string)data["puinfo"]["Puname"];
            PWSign = (string)data["puinfo"]["PWSign"];
            IsBind = data["puinfo"]["IsBind"].ToString();
        }
    }

    /// <summary>
    /// 服务器双向描述
    /// </summary>
    public class ServerDescription
    {
        public ServerDescription() { }
        /// <summary>
        /// 服务器序号
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// 服务器名
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// 服务器状态
        /// </summary>
        public int ServerStatus { get; set; }

        /// <summary>
        /// 服务器地址
        /// </summary>
        public string ServerUrl { get; set; }

        /// <summary>
        /// 服务器HOST
        /// </summary>
        public string ServerHost { get; set; }

        /// <summary>
        /// 战斗服务器HOST
        /// </summary>
        public string PVPHost { get; set; }

        /// <summary>
        /// 战斗服务器PORT
        /// </summary>
        public int PVPPort { get; set; }

        /// <summary>
        /// 用户是否在此服务器有角色数据
        /// </summary>
        public bool ServerHasRole { get; set; }

        /// <summary>
        /// 预留
        /// </summary>
        public int ServerExt1 { get; set; }

        /// <summary>
        /// 预留
        /// </summary>
        public int ServerExt2 { get; set; }
        /// <summary>
        /// 预留
        /// </summary>
        public int ServerExt3 { get; set; }

        public void ReadFromJson(JsonData data)
        {
            // The direct casts mean ServerId, ServerStatus and PVPPort must be JSON integers and
            // the other values JSON strings. ServerHost is not in the JSON and is derived below.
            ServerId = (int)data["ServerId"];
            ServerName = (string)data["ServerName"];
            ServerStatus = (int)data["ServerStatus"];
            ServerUrl = (string)data["ServerUrl"];
            PVPHost = (string)data["PVPHost"];
            PVPPort = (int)data["PVPPort"];

            // The loop stops at the first segment that passes Common.IsIP. ServerHost keeps its
            // previous value when the split returns null or no segment passes.
            string[] arrRequestAddress = JsonDataAnalyzeHelper.StringToStringArray(ServerUrl, 0, new char[] { '/' });
            if (arrRequestAddress != null)
            {
                for (int i = 0; i < arrRequestAddress.Length; i++)
                {
                    if (Common.IsIP(arrRequestAddress[i]))
                    {
                        ServerHost = arrRequestAddress[i];
                        break;
                    }
                }
            }
        }
    }
}

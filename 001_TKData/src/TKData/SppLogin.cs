namespace TKData
{
    /// <summary>
    /// Login request fields. ReadFromJson is empty, so nothing is filled from server data. The
    /// fields with fixed initial strings keep them unless set elsewhere.
    /// </summary>
    public class SppLogin
    {

        public SppLogin() { }
        /// <summary>
        /// 检验第三方平台用户登录身份  PSign 字符串
        /// </summary>
        public string m_PWSign { get; set; }

        /// <summary>
        /// 客户端设备硬件唯一ID 排除 RC_UDID == 9
        /// </summary>
        public string m_Udid { get; set; }

        /// <summary>
        /// 客户端设备系统IDfa 排除  RC_IDFA == 18
        /// </summary>
        public string m_idfa = "safafqf";

        /// <summary>
        /// 客户端设备MAC地址 排除 RC_MAC == 17
        /// </summary>
        public string m_macaddr = "safafqf";

        /// <summary>
        /// 客户端IMEI地址 排除 RC_IMEI == 19 
        /// </summary>
        public string m_imei = "safafqf";

        /// <summary>
        /// 客户端设备DeviceToken 排除 RC_DEVICETOKEN == 20
        /// </summary>
        public string m_DeviceToken { get; set; }

        /// <summary>
        /// 客户端平台 iphone pad  排除 RC_CLIENTPLAT == 21
        /// </summary>
        public string m_Origin = "safafqf";

        /// <summary>
        /// 客户端游戏版本 排除 RC_CLIENTVERSION == 12
        /// </summary>
        public string m_clientversion = "safafqf";

        /// <summary>
        /// 客户端硬件信息 排除 RC_CLIENTINFO == 13
        /// </summary>
        public string m_clientinfo = "safafqf";

        public void ReadFromJson(LitJson.JsonData data)
        {

        }
    }

}

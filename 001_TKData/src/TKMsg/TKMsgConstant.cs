/*
 * Holds the client's static version, SDK hash and login server address, plus the server page file
 * names, one for each game feature.
 */
namespace TKMsg
{
    public class TKMsgConstant
    {
        /// <summary>
        /// These are static fields rather than const, so they can be reassigned at runtime.
        /// </summary>
        public static string AppVersion = "0.0.11";
        public static string SDKHash = "YOUR_SDK_HASH";
        /// <summary>
        /// Ends with '/', so a page name such as Page_login can be appended directly.
        /// </summary>
        public static string HttpLoginServer = "https://203.0.113.10/";

        public static string GameName = "tank-android-ZH_CN";
        public static string Page_spp = "spp.php";
        public static string Page_login = "login.php";
        public static string Page_user = "user.php";
        public static string Page_tank = "tank.php";
        public static string Page_pve = "pve.php";
        public static string Page_section = "section.php";
        public static string Page_battlefight = "battlefight.php";
        public static string Page_warehouse = "warehouse.php";
        public static string Page_enhance = "enhance.php";
        public static string Page_comment = "comment.php";
        public static string Page_shop = "shop.php";
        public static string Page_task = "task.php";
        public static string Page_rank = "rank.php";
        public static string Page_mail = "mail.php";
        public static string Page_pvprpc = "pvprpc.php";
        public static string Page_tech = "tech.php";
        public static string Page_friend = "friend.php";
    }
}

/*
 * Holds one static TKMsgHandler, created with the class and shared through MsgHandler.
 */
using ProtoBuf;


namespace TKMsg
{
    public class TKMsgManager
    {
        static TKMsgHandler s_msgHandler = new TKMsgHandler();
        public static TKMsgHandler MsgHandler 
        {
            get
            {
                return s_msgHandler;
            }
        }
    }
}

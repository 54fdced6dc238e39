// 封包
using System;
using System.IO;

using Mine;
using TKNetwork;

namespace NetGame
{
    /// <summary>
    /// Frames arrive as a 2-byte length that counts the 6-byte header, then a 4-byte protocol id,
    /// then the body.
    /// </summary>
    class Package
    {
        /// <summary>
        /// Extracts every complete frame from buff and dispatches it, stopping when fewer than 6
        /// bytes remain or the next frame is incomplete; those bytes stay in buff for the next
        /// call.
        /// </summary>
        public static void Parse(ref NetBuff buff)
        {
            while(true)
            {
                
                if(buff.GetLength() < 6)  //包头6字节：长度2字节 + 协议号4字节
                {
                    return;
                }

                System.IO.MemoryStream memStream = new System.IO.MemoryStream(buff.GetBuff());
                System.IO.BinaryReader reader = new System.IO.BinaryReader(memStream);

                //protolen
                UInt16 messageLen = reader.ReadUInt16();

                // A length below 6 cannot even hold the header, so nothing is dispatched or
                // drained.
                if (messageLen < 6)  //长度不足包头
                {
                    memStream.Close();
                    LogManager.LogError("Package.Parse invalid message length: " + messageLen);
                    return;
                }

                if (buff.GetLength() < messageLen)  //包体长度不够
                {
                    memStream.Close();
                    return;
                }

                //pid
                UInt32 uiPid = SwapInt(reader.ReadUInt32());

                // The id is byte-swapped while the length is read as-is, so the two header fields
                // use opposite byte orders.
                Mine.ProtocolId PID = (ProtocolId)uiPid;
                memStream.Close();

                //前两字节是消息包长度
                byte[] byOneMsgStream = new byte[messageLen - 6];
                // Example: messageLen 10 copies the 4 body bytes at offsets 6 to 9.
                System.Buffer.BlockCopy(buff.GetBuff(), 6, byOneMsgStream, 0, messageLen - 6);
                // Draining before dispatch means a handler that throws cannot cause the same frame
                // to be parsed again.
                buff.DrainBuff(messageLen); //处理完成

                // A failing handler is only logged, so the loop still goes on to the next frame.
                try
                {
                    using (MemoryStream bodyStream = new MemoryStream(byOneMsgStream))
                    {
                        TKNetwork.TKTCPProtocolHandler.OnRecvServerMsg(PID, bodyStream);
                    }
                }
                catch (Exception e)
                {
                    LogManager.LogError(e.ToString());
                }
            }          
        }

        /// <summary>
        /// Reverses the four bytes, for example 0x01020304 becomes 0x04030201.
        /// </summary>
        private static uint SwapInt(uint value)
        {
            //高低位交换 得到正确的值
            return ((value & 0x000000ff) << 24) |
                ((value & 0x0000ff00) << 8) |
                ((value & 0x00ff0000) >> 8) |
                ((value & 0xff000000) >> 24);
        }
    }
}

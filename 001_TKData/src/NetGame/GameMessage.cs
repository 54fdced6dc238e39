// 游戏业务层消息处理

namespace NetGame
{
    /// <summary>
    /// Receives each incoming message as an op code plus its raw byte payload.
    /// </summary>
    public class GameMessage : IMessage
    {

        // 消息分发
        public void OnMessage(ushort op, byte[] bytesData)
        {
            
        }
    }
}

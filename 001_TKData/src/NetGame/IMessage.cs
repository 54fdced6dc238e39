/*
 * Receives one message as a 16-bit op code and its raw payload bytes.
 */
namespace NetGame
{
    public interface IMessage
    {
        void OnMessage(ushort op, byte[] bytesData);
    }
}

/// <summary>
/// The older network base that TKNetworkManager.DisconnectTCP still closes. It holds no
/// connection of its own: the match socket is TKNetwork.TKTCPClient.
/// </summary>
public class NetBase
{
    static NetBase s_instance = new NetBase();

    public static NetBase GetInstance()
    {
        return s_instance;
    }

    public void Close(bool force)
    {
    }
}

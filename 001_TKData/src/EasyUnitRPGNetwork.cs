using TKData;
using TKNetwork;
using UnityEngine;

/// <summary>
/// EasyUnitRPG in PVP: its network object sends the local tank's moves, fire and hits; the
/// server's damage, revives and the other tanks' moves come back through ProcessMsg.
/// </summary>
public partial class EasyUnitRPG
{
    TKNetworkObject m_networkObj;

    /// <summary>
    /// Registers the tank under its puid, owned here when it is the local player's, and puts it
    /// where the server last had it.
    /// </summary>
    partial void InitNetwork()
    {
        int puid = m_tankParameters.puid;
        m_networkObj = new TKNetworkObject();
        m_networkObj.Init(puid, this);
        m_networkObj.IsNetworkOwner = Singleton<PVPMgr>.Instance.IsLocalPlayer(puid);
        m_isRemote = !m_networkObj.IsNetworkOwner;
        m_msgHandler.RegisterAction((int)Mine.ProtocolId.C_2_S_SYNCUSERINFO_NTF, MsgSendSync);

        TKNetObjRTData rtData;
        if (GameDataCenter.Instance.NetRTData.TryGetValue(puid, out rtData))
        {
            transform.position = m_netPos = rtData.pos;
            transform.eulerAngles = m_netRot = rtData.rot;
            CurrentHP = rtData.hp;
        }
    }

    partial void OnDepositRobot()
    {
        m_networkObj.IsNetworkOwner = true;
    }

    partial void SendFire()
    {
        if (Singleton<PVPMgr>.Instance.IsLocalPlayer(m_tankParameters.puid))
        {
            TKTCPProtocolHandler.Fire_NTF();
        }
        else
        {
            Mine.c_2_s_FireRobot_Ntf ntf = new Mine.c_2_s_FireRobot_Ntf();
            ntf.puid = m_tankParameters.puid;
            TKTCPProtocolHandler.FireRobot_NTF(ntf);
        }
    }

    partial void SendUnderFire(EasyUnitRPG attacker)
    {
        if (Singleton<PVPMgr>.Instance.IsLocalPlayer(attacker.m_tankParameters.puid))
        {
            Mine.c_2_s_UnderFire_Ntf ntf = new Mine.c_2_s_UnderFire_Ntf();
            ntf.puidDef = m_tankParameters.puid;
            TKTCPProtocolHandler.UnderFire_NTF(ntf);
        }
        else
        {
            Mine.c_2_s_UnderFireRobot_Ntf ntf = new Mine.c_2_s_UnderFireRobot_Ntf();
            ntf.puid = attacker.m_tankParameters.puid;
            ntf.puidDef = m_tankParameters.puid;
            TKTCPProtocolHandler.UnderFireRobot_NTF(ntf);
        }
    }

    /// <summary>
    /// Position, rotation and aim point, in hundredths, every TKNetParam.SendInterval.
    /// </summary>
    void MsgSendSync(object[] objs)
    {
        Mine.UserSyncInfo info = new Mine.UserSyncInfo();
        info.timestamp = (int)(Time.time * 1000);
        info.puid = m_tankParameters.puid;
        info.pos = ToNet(transform.position);
        info.rot = ToNet(transform.eulerAngles);
        info.fpnt = ToNet(GunFocusDummy.transform.position);
        Mine.c_2_s_SyncUserInfo_Ntf ntf = new Mine.c_2_s_SyncUserInfo_Ntf();
        ntf.userSyncInfo = info;
        Singleton<TKNetworkManager>.Instance.TCP.Send(Mine.ProtocolId.C_2_S_SYNCUSERINFO_NTF, ntf);
    }

    static Mine.Vector3 ToNet(Vector3 v)
    {
        Mine.Vector3 n = new Mine.Vector3();
        n.x = (int)(v.x * 100);
        n.y = (int)(v.y * 100);
        n.z = (int)(v.z * 100);
        return n;
    }

    static Vector3 FromNet(Mine.Vector3 n)
    {
        return new Vector3(n.x / 100f, n.y / 100f, n.z / 100f);
    }
}

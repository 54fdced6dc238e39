/*
 * TKNetworkManager is a singleton that owns the HTTP client, the TCP client and a registry of
 * network objects keyed by network id. Its constructor hooks Update into UpdateDelegateManager, so
 * each tick first lets every registered object run UpdateObj and then updates the TCP client. A
 * TKNetworkObject enters the registry through Init and, while it is the network owner, asks its
 * external handler at most once per SendInterval to produce a position sync message. TKNetParam
 * holds the shared timing values.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using LitJson;
using TKMsg;
using UnityEngine;
using NetGame;

namespace TKNetwork 
{
    public class TKNetMoveSync
    {
        public float timeline;
        public Vector3 pos;
        public Vector3 rot;
    }
    public class TKNetObjRTData
    {
        public Vector3 pos;
        public Vector3 rot;
        public int hp;
    }
    public class TKNetParam
    {
        public static int NetworkFPS = 10;
        /// <summary>
        /// Computed once at type initialisation: 1/10 = 0.1 s; changing NetworkFPS afterwards does
        /// not update it.
        /// </summary>
        public static float SendInterval = 1.0f / NetworkFPS;
        public static float RemoteDelayMax = 2.0f;
        //插帧阈值 
        public static int RemoteDelayFrameMax = 5;
        public static float MaxReplaySpd = 3.0f;
        /// <summary>
        /// 1/30, about 0.0333.
        /// </summary>
        public static float GFI = 1.0f / 30.0f;
    }
    public class TKNetworkManager : Singleton<TKNetworkManager>
    {
        public TKNetworkManager()
        {
            m_webRequest = new TKWebRequest();
            m_TKTCPClient = new TKTCPClient();

            //注册驱动
            Singleton<UpdateDelegateManager>.Instance.RegisterUpdate(Update);
        }

        public Dictionary<int, TKNetworkObject> NetworkObjGroup 
        {
            get { return m_networkObjGroup; }
        }

        public TKWebRequest WebRequest
        {
            get { return m_webRequest; }
        }

        public TKTCPClient TCP
        {
            get { return m_TKTCPClient; }
        }

        /// <summary>
        /// Undoes the registration made in the constructor.
        /// </summary>
        ~TKNetworkManager()
        {
            Singleton<UpdateDelegateManager>.Instance.UnRegisterUpdate(Update);
        }

        private void Update()
        {
            // Objects must not be added to or removed from the group inside UpdateObj, since
            // changing a Dictionary invalidates this enumeration.
            foreach (KeyValuePair<int, TKNetworkObject> v in m_networkObjGroup)
            {
                v.Value.UpdateObj();
            }


            m_TKTCPClient.Update();
        }

        /// <summary>
        /// Clearing the owner flag makes every later UpdateObj skip sending.
        /// </summary>
        public void StopSyncNetworkObj()
        {
            foreach (KeyValuePair<int, TKNetworkObject> v in m_networkObjGroup)
            {
                v.Value.IsNetworkOwner = false;
            }
        }

        /// <summary>
        /// Clears the PVP state and the object registry before closing the TCP client and the
        /// NetBase connection.
        /// </summary>
        public void DisconnectTCP()
        {
            Singleton<PVPMgr>.Instance.Clear();

            m_networkObjGroup.Clear();
            TCP.Close();
            NetBase.GetInstance().Close(true);
        }

        

        Dictionary<int, TKNetworkObject> m_networkObjGroup = new Dictionary<int, TKNetworkObject>();
        TKWebRequest m_webRequest;
        TKTCPClient m_TKTCPClient;
    }

    public class TKNetworkObject : IMsgHandler
    {
        public TKNetworkObject()
        {

        }

        /// <summary>
        /// obj must implement IMsgHandler or the cast throws InvalidCastException; on a duplicate
        /// id the error is logged and this object keeps the id and handler but is not registered.
        /// </summary>
        public void Init(int networkId, object obj)
        {
            m_networkId = networkId;
            m_extMsgHandler = (IMsgHandler)obj;

            if (TKNetworkManager.Instance.NetworkObjGroup.ContainsKey(m_networkId))
            {
                LogManager.LogError("TKNetworkManager.Instance.NetworkObjGroup.ContainsKey(NetworkId) already exist!");
            }
            else
            {
                TKNetworkManager.Instance.NetworkObjGroup.Add(m_networkId, this);
            }
        }

        //发送本地坦克位移信息
        public void UpdateObj()
        {
            // Example: with SendInterval 0.1 and the last send at 2.00 s, a frame at 2.05 s sends
            // nothing and one at 2.11 s sends.
            if (IsNetworkOwner && Time.time - m_lastSendTime > TKNetParam.SendInterval)
            {
                m_lastSendTime = Time.time;
                // The handler gets no arguments and must gather the sync data itself.
                m_extMsgHandler.ProcessMsg((int)Mine.ProtocolId.C_2_S_SYNCUSERINFO_NTF, null);
            }
        }

        public void ProcessMsg(int msgId, object[] objs = null)
        {
            m_extMsgHandler.ProcessMsg(msgId, objs);
        }

        public bool IsNetworkOwner 
        {
            set;
            get;
        }

        /// <summary>
        /// Starting at 0 means the first send happens once Time.time passes SendInterval.
        /// </summary>
        private float m_lastSendTime = 0.0f;
        int m_networkId = -1;
        IMsgHandler m_extMsgHandler = null;
    }
}

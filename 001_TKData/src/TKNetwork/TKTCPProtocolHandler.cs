/*
 * Sends client messages over the TCP connection and dispatches server messages by ProtocolId,
 * deserializing each payload with protobuf-net. Received messages drive the PvP flow:
 * authentication leads to matchmaking or entering a room, then preparing the battle, per-tank
 * combat events, and finally the battle result. UI and game-flow calls are often queued through
 * TKActionManager.AddAction rather than run directly. Other calls, such as ReqEnterRoom,
 * PrepareBattle and the network objects' ProcessMsg, run straight from the receive handler.
 */
using System.Collections.Generic;
using System.IO;
using Mine;
using ProtoBuf;

namespace TKNetwork
{
	public class TKTCPProtocolHandler
	{
		public TKTCPProtocolHandler()
		{
		}

		public static void UserAuthen_Req()
		{
			// The request is queued, not sent on the spot. Its fields are read from PVPMgr and
			// GameDataCenter only when the action runs.
			Singleton<TKActionManager>.Instance.AddAction(delegate
				{
					c_2_s_UserAuthen_Req authenReq = new c_2_s_UserAuthen_Req();
					authenReq.puid = Singleton<PVPMgr>.Instance.PUID;
					authenReq.serverId = Singleton<TKData.GameDataCenter>.Instance.ServerId;
					authenReq.uid = Singleton<TKData.GameDataCenter>.Instance.UserInfo.UID;
					authenReq.userTankId = Singleton<TKData.GameDataCenter>.Instance.UserAccountInfo.DataHandler.DefaultTankUniqueID;
					Singleton<TKNetworkManager>.Instance.TCP.Send<c_2_s_UserAuthen_Req>(ProtocolId.C_2_S_USERAUTHEN_REQ, authenReq);
				});
		}

		public static void Fire_NTF()
		{
			// The fire notification carries an empty message; only the protocol id tells the
			// server what happened.
			Singleton<TKNetworkManager>.Instance.TCP.Send<c_2_s_Fire_Ntf>(ProtocolId.C_2_S_FIRE_NTF, new c_2_s_Fire_Ntf());
		}

		public static void FireRobot_NTF(c_2_s_FireRobot_Ntf ntf)
		{
			Singleton<TKNetworkManager>.Instance.TCP.Send<c_2_s_FireRobot_Ntf>(ProtocolId.C_2_S_FIREROBOT_NTF, ntf);
		}

		public static void UnderFire_NTF(c_2_s_UnderFire_Ntf ntf)
		{
			Singleton<TKNetworkManager>.Instance.TCP.Send<c_2_s_UnderFire_Ntf>(ProtocolId.C_2_S_UNDERFIRE_NTF, ntf);
		}

		public static void UnderFireRobot_NTF(c_2_s_UnderFireRobot_Ntf ntf)
		{
			Singleton<TKNetworkManager>.Instance.TCP.Send<c_2_s_UnderFireRobot_Ntf>(ProtocolId.C_2_S_UNDERFIREROBOT_NTF, ntf);
		}

		/// <summary>
		/// Acts only for C_2_S_USERAUTHEN_REQ and sends at once with just puid filled in; every
		/// other id is ignored.
		/// </summary>
		public static void SendMsg(ProtocolId pid)
		{
			if (pid == ProtocolId.C_2_S_USERAUTHEN_REQ)
			{
				c_2_s_UserAuthen_Req authenReq = new c_2_s_UserAuthen_Req();
				authenReq.puid = Singleton<PVPMgr>.Instance.PUID;
				Singleton<TKNetworkManager>.Instance.TCP.Send<c_2_s_UserAuthen_Req>(ProtocolId.C_2_S_USERAUTHEN_REQ, authenReq);
			}
		}

		public static void OnRecvServerMsg(ProtocolId pid, MemoryStream memStream)
		{
			LogManager.Log("OnRecvServerMsg ProtocolId: " + pid);
			switch (pid)
			{
			case ProtocolId.S_2_C_USERAUTHEN_ACK:
			{
				s_2_c_UserAuthen_Ack authenAck = Serializer.Deserialize<s_2_c_UserAuthen_Ack>(memStream);
				LogManager.Log("USERAUTHEN_ACK: " + authenAck.code);
				// OK moves on to matchmaking, and ALREADY_IN_ROOM rejoins the existing room. Any
				// other code is logged with no follow-up.
				if (authenAck.code == ErrorCode.OK)
				{
					Singleton<PVPMgr>.Instance.ReqMatch();
				}
				else if (authenAck.code == ErrorCode.ALREADY_IN_ROOM)
				{
					Singleton<PVPMgr>.Instance.ReqEnterRoom();
				}
				break;
			}
			case ProtocolId.S_2_C_REAUTHEN_REQ:
			{
				// The server's re-authentication request is always answered with OK.
				c_2_s_ReAuthen_Ack reAuthenAck = new c_2_s_ReAuthen_Ack();
				reAuthenAck.code = ErrorCode.OK;
				Singleton<TKNetworkManager>.Instance.TCP.Send<c_2_s_ReAuthen_Ack>(ProtocolId.C_2_S_REAUTHEN_ACK, reAuthenAck);
				break;
			}
			case ProtocolId.HEARTBEAT_NTF:
				// The heartbeat is echoed back with an empty message.
				Singleton<TKNetworkManager>.Instance.TCP.Send<Heartbeat_ntf>(ProtocolId.HEARTBEAT_NTF, new Heartbeat_ntf());
				break;
			case ProtocolId.S_2_C_REQUESTMATCH_ACK:
			{
				s_2_c_RequestMatch_Ack matchAck = Serializer.Deserialize<s_2_c_RequestMatch_Ack>(memStream);
				LogManager.Log("REQUESTMATCH_ACK: " + matchAck.code);
				// The match-request code is only logged. Whatever its value, the queued action
				// calls ReqWaitingNum(true).
				Singleton<TKActionManager>.Instance.AddAction(delegate
					{
						Singleton<PVPMgr>.Instance.ReqWaitingNum(true);
					});
				break;
			}
			case ProtocolId.S_2_C_MATCHED_NTF:
				Singleton<TKActionManager>.Instance.AddAction(delegate
					{
						Singleton<PVPMgr>.Instance.ReqWaitingNum(false);
					});
				// ReqEnterRoom runs straight away, while ReqWaitingNum(false) waits in the action
				// queue, so the room request can go out before that action runs.
				Singleton<PVPMgr>.Instance.ReqEnterRoom();
				break;
			case ProtocolId.S_2_C_ENTERDUNGEON_ACK:
			{
				s_2_c_EnterDungeon_Ack enterAck = Serializer.Deserialize<s_2_c_EnterDungeon_Ack>(memStream);
				if (enterAck.code == ErrorCode.OK)
				{
					// Pending timers are cleared before battle preparation, and only when the
					// enter ack is OK.
					Singleton<TKTimerManager>.Instance.ClearAllTimer();
					Singleton<PVPMgr>.Instance.PrepareBattle(enterAck);
				}
				break;
			}
			case ProtocolId.S_2_C_GETWAITINGNUM_ACK:
			{
				s_2_c_GetWaitingNum_Ack ackMsg = Serializer.Deserialize<s_2_c_GetWaitingNum_Ack>(memStream);
				Singleton<TKActionManager>.Instance.AddAction(delegate
					{
						// The waiting count is passed to the PvP section UI as the single message
						// argument.
						Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlName.UI_PvPSection, (int)MessageDefine.Waiting, new object[]
							{
								ackMsg.num
							});
					});
				break;
			}
			case ProtocolId.S_2_C_DEPOSITROBOT_NTF:
			{
				s_2_c_DepositRobot_Ntf robotNtf = Serializer.Deserialize<s_2_c_DepositRobot_Ntf>(memStream);
				// The whole robot puid list is stored on PVPMgr. Each puid with a registered
				// network object is then notified, and unknown puids are only logged.
				Singleton<PVPMgr>.Instance.RobotPuid = robotNtf.puid;
				for (int i = 0; i < robotNtf.puid.Count; i++)
				{
					TKNetworkObject networkObj;
					if (Singleton<TKNetworkManager>.Instance.NetworkObjGroup.TryGetValue(robotNtf.puid[i], out networkObj))
					{
						networkObj.ProcessMsg((int)ProtocolId.S_2_C_DEPOSITROBOT_NTF, null);
					}
					else
					{
						LogManager.Log("S_2_C_DEPOSITROBOT_NTF network puid missing: " + robotNtf.puid[i]);
					}
				}
				break;
			}
			case ProtocolId.S_2_C_USERTANKPARAM_NTF:
			{
				s_2_c_UserTankParam_Ntf paramNtf = Serializer.Deserialize<s_2_c_UserTankParam_Ntf>(memStream);
				Singleton<TKData.GameDataCenter>.Instance.ServerDataBattle.ReadFromProto(paramNtf);
				// Camp 2's tank states join camp 1's, which PVPMgr.PrepareBattle stored from the ack.
				Singleton<PVPMgr>.Instance.ParseNetRTData(paramNtf.playerList_camp2);
				break;
			}
			case ProtocolId.S_2_C_SYNCUSERINFO_BG:
			{
				s_2_c_SyncUserInfo_BG syncBg = Serializer.Deserialize<s_2_c_SyncUserInfo_BG>(memStream);
				List<UserSyncInfo> userList = syncBg.userList;
				// Each user's sync info goes to the network object with that puid; unmatched puids
				// are logged and skipped.
				for (int i = 0; i < userList.Count; i++)
				{
					TKNetworkObject networkObj;
					if (Singleton<TKNetworkManager>.Instance.NetworkObjGroup.TryGetValue(userList[i].puid, out networkObj))
					{
						networkObj.ProcessMsg((int)ProtocolId.S_2_C_SYNCUSERINFO_BG, new object[]
							{
								userList[i]
							});
					}
					else
					{
						LogManager.Log("S_2_C_SYNCUSERINFO_BG network puid missing: " + userList[i].puid);
					}
				}
				break;
			}
			case ProtocolId.S_2_C_BATTLEEND_BG:
			{
				s_2_c_BattleEnd_BG endBg = Serializer.Deserialize<s_2_c_BattleEnd_BG>(memStream);
				Singleton<TKData.GameDataCenter>.Instance.PVPBattleEndinfos = endBg.infos;
				Singleton<TKActionManager>.Instance.AddAction(delegate
					{
						Singleton<PVPMgr>.Instance.ShowBattleResult();
					});
				// The socket-closed callback is cleared before the ack is sent and PvP state is
				// cleared. After that point, a closing connection no longer invokes the previously
				// set callback.
				Singleton<TKNetworkManager>.Instance.TCP.OnSocketClosedCallback = null;
				Singleton<PVPMgr>.Instance.Clear();
				Singleton<TKNetworkManager>.Instance.TCP.Send<c_2_s_BattleEnd_Ack>(ProtocolId.C_2_S_BATTLEEND_ACK, new c_2_s_BattleEnd_Ack());
				break;
			}
			case ProtocolId.S_2_C_FIRE_BG:
			{
				s_2_c_Fire_BG fireBg = Serializer.Deserialize<s_2_c_Fire_BG>(memStream);
				TKNetworkObject networkObj;
				if (Singleton<TKNetworkManager>.Instance.NetworkObjGroup.TryGetValue(fireBg.puidAtk, out networkObj))
				{
					// Fire events for the local player's own network object are not replayed; only
					// other tanks get S2C_Fire.
					if (!Singleton<PVPMgr>.Instance.IsLocalNetworkObj(fireBg.puidAtk))
					{
						networkObj.ProcessMsg((int)E_Msg_EasyUnitRPG.S2C_Fire, null);
					}
				}
				else
				{
					LogManager.Log("S_2_C_FIRE_BG puid miss: " + fireBg.puidAtk);
				}
				break;
			}
			case ProtocolId.S_2_C_UNDERFIRE_BG:
			{
				s_2_c_UnderFire_BG underFireBg = Serializer.Deserialize<s_2_c_UnderFire_BG>(memStream);
				TKNetworkObject networkObj;
				if (Singleton<TKNetworkManager>.Instance.NetworkObjGroup.TryGetValue(underFireBg.puidDef, out networkObj))
				{
					// Damage goes to the defender's object whether it is local or remote.
					networkObj.ProcessMsg((int)E_Msg_EasyUnitRPG.S2C_UnderFire, new object[]
						{
							underFireBg.damageDef
						});
				}
				else
				{
					LogManager.Log("S_2_C_UNDERFIRE_BG puid miss: " + underFireBg.puidDef);
				}
				break;
			}
			case ProtocolId.S_2_C_REVIVE_BG:
			{
				s_2_c_Revive_BG reviveBg = Serializer.Deserialize<s_2_c_Revive_BG>(memStream);
				TKNetworkObject networkObj;
				// A revive reaches the network object with that puid; an unknown puid is only
				// logged.
				if (Singleton<TKNetworkManager>.Instance.NetworkObjGroup.TryGetValue(reviveBg.puid, out networkObj))
				{
					networkObj.ProcessMsg((int)E_Msg_EasyUnitRPG.S2C_Revive, null);
				}
				else
				{
					LogManager.Log("S_2_C_REVIVE_BG puid miss: " + reviveBg.puid);
				}
				break;
			}
			case ProtocolId.S_2_C_SYNCOCCUPY_BG:
			{
				s_2_c_SyncOccupy_BG bgMsg = Serializer.Deserialize<s_2_c_SyncOccupy_BG>(memStream);
				Singleton<TKActionManager>.Instance.AddAction(delegate
					{
						// Both camps' occupy values go to the battle UI, camp1 first.
						Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlName.UI_BattleAtk_RPG, (int)BattleSceneMsg.RefreshOccupyPVP, new object[]
							{
								bgMsg.camp1,
								bgMsg.camp2
							});
					});
				break;
			}
			case ProtocolId.S_2_C_READYBATTLE_ACK:
			{
				s_2_c_ReadyBattle_Ack ackMsg = Serializer.Deserialize<s_2_c_ReadyBattle_Ack>(memStream);
				Singleton<TKActionManager>.Instance.AddAction(delegate
					{
						// The clock value is divided by 1000 before it reaches StartBattle; 5000
						// becomes 5.
						MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.CurrentGameRound.StartBattle(ackMsg.clock / 1000);
					});
				break;
			}
			default:
				// Ids with no case here are logged and their payload is not read.
				LogManager.Log("missing protocol id: " + pid);
				break;
			}
		}
	}
}

// Stands in for the game's server (not rebuilt): the TCP battle server of PVP matches, in the framing
// of 001_TKData/src/NetGame/Package.cs and the messages of 003_Mine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using LitJson;
using Mine;
using MatchType = Mine.MatchType;
using ProtoBuf;

namespace GameServer
{
    /// <summary>
    /// Matches players with robots, runs the battle clock, relays moves and fire, computes damage,
    /// revives and the capture bars, and ends the battle with its statistics. Every message follows
    /// from what a client sent and the time. State is kept under the server's lock.
    /// </summary>
    public partial class Server
    {
        /// <summary>Seconds a player waits for others before robots fill the match.</summary>
        public float MatchWait = 3f;
        /// <summary>Length of a battle in seconds, from the match.</summary>
        public int BattleTime = 300;
        /// <summary>Seconds a destroyed tank waits to revive.</summary>
        public float ReviveTime = 5f;
        /// <summary>Bases sit at z = ±BaseDistance metres; a base is captured from within CaptureRadius.</summary>
        const int BaseDistance = 100, CaptureRadius = 20;

        /// <summary>A connection: its account and tank once authenticated, and its match.</summary>
        class Peer
        {
            public Socket Socket;
            public Account Acc;
            public Tank Tank;
            public MatchType Type;
            public DateTime QueuedAt;
            public Room Room;
        }

        /// <summary>A tank in a room; Peer is null for a robot or a player who left.</summary>
        class Fighter
        {
            public BattleTankParam Param;
            public int Camp, Hp, Kills, Deaths;
            public Mine.Vector3 Pos, Rot;
            public DateTime DeadAt;
            public Peer Peer;
            public Account Acc;
        }

        class Room
        {
            public int Id;
            public readonly List<Fighter> Fighters = new List<Fighter>();
            public DateTime EndAt, NextCapture;
            public readonly int[] Bars = new int[3], Kills = new int[3];
            public Peer RobotHost;

            public Fighter Find(int puid)
            {
                return Fighters.FirstOrDefault(f => f.Param.PUID == puid);
            }
        }

        readonly List<Peer> m_waiting = new List<Peer>();
        readonly List<Room> m_rooms = new List<Room>();
        TcpListener m_battleListener;
        Timer m_battleTimer;
        int m_roomSeq, m_robotSeq;

        /// <summary>Listens for battle clients on 127.0.0.1:port and ticks the rooms.</summary>
        void StartBattle(int port)
        {
            m_battleListener = new TcpListener(IPAddress.Loopback, port);
            m_battleListener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "BattleServer" }.Start(m_battleListener);
            m_battleTimer = new Timer(_ => { lock (m_lock) Tick(DateTime.UtcNow); }, null, 100, 100);
        }

        void StopBattle()
        {
            m_battleTimer.Dispose();
            m_battleListener.Stop();
        }

        void AcceptLoop(object listener)
        {
            while (true)
            {
                Socket socket;
                try { socket = ((TcpListener)listener).AcceptSocket(); }
                catch (Exception) { return; }
                socket.NoDelay = true;
                new Thread(Serve) { IsBackground = true, Name = "BattlePeer" }.Start(socket);
            }
        }

        /// <summary>Reads frames until the client closes or sends a length below the 6-byte header.</summary>
        void Serve(object state)
        {
            Peer p = new Peer { Socket = (Socket)state };
            using (NetworkStream stream = new NetworkStream(p.Socket, true))
            {
                byte[] head = new byte[6];
                try
                {
                    while (true)
                    {
                        stream.ReadExactly(head, 0, 6);
                        int len = head[0] | head[1] << 8;
                        ProtocolId pid = (ProtocolId)(head[2] << 24 | head[3] << 16 | head[4] << 8 | head[5]);
                        byte[] body = new byte[len - 6];
                        stream.ReadExactly(body, 0, body.Length);
                        lock (m_lock) Receive(p, pid, new MemoryStream(body), DateTime.UtcNow);
                    }
                }
                catch (Exception e) when (e is IOException || e is OverflowException || e is ObjectDisposedException) { }
                catch (Exception e)
                {
                    Console.Error.WriteLine("BattleServer: " + e);
                }
                lock (m_lock) Leave(p);
            }
        }

        static byte[] Frame<T>(ProtocolId pid, T msg)
        {
            MemoryStream stream = new MemoryStream();
            stream.SetLength(6);
            stream.Position = 6;
            Serializer.Serialize(stream, msg);
            byte[] frame = stream.ToArray();
            byte[] head = { (byte)frame.Length, (byte)(frame.Length >> 8), (byte)((int)pid >> 24), (byte)((int)pid >> 16), (byte)((int)pid >> 8), (byte)pid };
            head.CopyTo(frame, 0);
            return frame;
        }

        static void Send<T>(Peer p, ProtocolId pid, T msg)
        {
            Send(p, Frame(pid, msg));
        }

        static void Send(Peer p, byte[] frames)
        {
            if (p == null) return;
            try { p.Socket.Send(frames); }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
        }

        static void SendRoom<T>(Room room, ProtocolId pid, T msg, Peer except = null)
        {
            foreach (Fighter f in room.Fighters)
            {
                if (f.Peer != except) Send(f.Peer, pid, msg);
            }
        }

        void Receive(Peer p, ProtocolId pid, Stream body, DateTime now)
        {
            Room room = p.Room;
            switch (pid)
            {
                case ProtocolId.C_2_S_USERAUTHEN_REQ:
                {
                    c_2_s_UserAuthen_Req req = Serializer.Deserialize<c_2_s_UserAuthen_Req>(body);
                    Account a = m_accounts.FirstOrDefault(x => x.Uid == req.puid && x.Uid == req.uid);
                    if (a == null || !a.Tanks.TryGetValue(req.userTankId, out p.Tank))
                    {
                        Send(p, ProtocolId.S_2_C_USERAUTHEN_ACK, new s_2_c_UserAuthen_Ack { code = ErrorCode.EC_AUTHEN_FAILED });
                        break;
                    }
                    p.Acc = a;
                    Fighter back = m_rooms.SelectMany(r => r.Fighters).FirstOrDefault(f => f.Acc == a);
                    if (back != null)
                    {
                        back.Peer = p;
                        p.Room = m_rooms.First(r => r.Fighters.Contains(back));
                    }
                    Send(p, ProtocolId.S_2_C_USERAUTHEN_ACK, new s_2_c_UserAuthen_Ack { code = back != null ? ErrorCode.ALREADY_IN_ROOM : ErrorCode.OK });
                    break;
                }
                case ProtocolId.C_2_S_REQUESTMATCH_REQ:
                {
                    MatchType type = Serializer.Deserialize<c_2_s_RequestMatch_Req>(body).type;
                    bool ok = p.Acc != null && room == null && !m_waiting.Contains(p) && SideSize(type) > 0;
                    if (ok)
                    {
                        p.Type = type;
                        p.QueuedAt = now;
                        m_waiting.Add(p);
                    }
                    Send(p, ProtocolId.S_2_C_REQUESTMATCH_ACK, new s_2_c_RequestMatch_Ack { code = ok ? ErrorCode.OK : ErrorCode.EC_SYSTEM_INNER_ERROR, type = type });
                    break;
                }
                case ProtocolId.C_2_S_GETWAITINGNUM_REQ:
                {
                    MatchType type = Serializer.Deserialize<c_2_s_GetWaitingNum_Req>(body).type;
                    Send(p, ProtocolId.S_2_C_GETWAITINGNUM_ACK, new s_2_c_GetWaitingNum_Ack { type = type, num = m_waiting.Count(w => w.Type == type) });
                    break;
                }
                case ProtocolId.C_2_S_ENTERDUNGEON_REQ:
                    if (room == null)
                    {
                        Send(p, ProtocolId.S_2_C_ENTERDUNGEON_ACK, new s_2_c_EnterDungeon_Ack { code = ErrorCode.EC_SYSTEM_INNER_ERROR, mapName = "" });
                        break;
                    }
                    s_2_c_EnterDungeon_Ack ack = new s_2_c_EnterDungeon_Ack
                    {
                        code = ErrorCode.OK, roomId = room.Id, mapName = "Terrain_01_Big", battleTimeRemain = Remaining(room, now) / 1000,
                        Occupy_camp1 = room.Bars[1] > 0 ? YesOrNo.Yes : YesOrNo.NO, Occupy_camp2 = room.Bars[2] > 0 ? YesOrNo.Yes : YesOrNo.NO,
                        killTime1 = room.Kills[1], killTime2 = room.Kills[2]
                    };
                    ack.playerList_camp1.AddRange(TankParams(room, 1));
                    s_2_c_UserTankParam_Ntf ntf = new s_2_c_UserTankParam_Ntf();
                    ntf.playerList_camp2.AddRange(TankParams(room, 2));
                    // One write, so the other camp is read with the ack, before the loading screen shows the teams.
                    Send(p, Frame(ProtocolId.S_2_C_ENTERDUNGEON_ACK, ack).Concat(Frame(ProtocolId.S_2_C_USERTANKPARAM_NTF, ntf)).ToArray());
                    break;
                case ProtocolId.C_2_S_READYBATTLE_NTF:
                    if (room == null) break;
                    Send(p, ProtocolId.S_2_C_READYBATTLE_ACK, new s_2_c_ReadyBattle_Ack { clock = Remaining(room, now) });
                    if (room.RobotHost == null || room.RobotHost == p) DepositRobots(room, p);
                    break;
                case ProtocolId.C_2_S_SYNCUSERINFO_NTF:
                {
                    UserSyncInfo info = Serializer.Deserialize<c_2_s_SyncUserInfo_Ntf>(body).userSyncInfo;
                    Fighter f = room == null ? null : room.Find(info.puid);
                    if (f == null || (f.Peer != p && room.RobotHost != p)) break;
                    f.Pos = info.pos;
                    f.Rot = info.rot;
                    s_2_c_SyncUserInfo_BG bg = new s_2_c_SyncUserInfo_BG();
                    bg.userList.Add(info);
                    SendRoom(room, ProtocolId.S_2_C_SYNCUSERINFO_BG, bg, p);
                    break;
                }
                case ProtocolId.C_2_S_FIRE_NTF:
                    if (room != null) SendRoom(room, ProtocolId.S_2_C_FIRE_BG, new s_2_c_Fire_BG { puidAtk = p.Acc.Uid });
                    break;
                case ProtocolId.C_2_S_FIREROBOT_NTF:
                {
                    int puid = Serializer.Deserialize<c_2_s_FireRobot_Ntf>(body).puid;
                    if (room != null && room.RobotHost == p) SendRoom(room, ProtocolId.S_2_C_FIRE_BG, new s_2_c_Fire_BG { puidAtk = puid });
                    break;
                }
                case ProtocolId.C_2_S_UNDERFIRE_NTF:
                    if (room != null) Hit(room, room.Find(p.Acc.Uid), room.Find(Serializer.Deserialize<c_2_s_UnderFire_Ntf>(body).puidDef), now);
                    break;
                case ProtocolId.C_2_S_UNDERFIREROBOT_NTF:
                {
                    c_2_s_UnderFireRobot_Ntf hit = Serializer.Deserialize<c_2_s_UnderFireRobot_Ntf>(body);
                    if (room != null && room.RobotHost == p) Hit(room, room.Find(hit.puid), room.Find(hit.puidDef), now);
                    break;
                }
                case ProtocolId.C_2_S_BATTLEEND_ACK:
                    p.Room = null;
                    break;
            }
        }

        /// <summary>Players per side: PVP_1 to PVP_3 as named, PVP_5 (4) five; others none.</summary>
        static int SideSize(MatchType type)
        {
            return type == MatchType.PVP_5 ? 5 : type >= MatchType.PVP_1 && type <= MatchType.PVP_3 ? (int)type : 0;
        }

        static int Remaining(Room room, DateTime now)
        {
            return Math.Max(0, (int)(room.EndAt - now).TotalMilliseconds);
        }

        /// <summary>The ready client that drives the robots; another takes them when it leaves.</summary>
        static void DepositRobots(Room room, Peer host)
        {
            room.RobotHost = host;
            s_2_c_DepositRobot_Ntf ntf = new s_2_c_DepositRobot_Ntf();
            ntf.puid.AddRange(room.Fighters.Where(f => f.Acc == null).Select(f => f.Param.PUID));
            Send(host, ProtocolId.S_2_C_DEPOSITROBOT_NTF, ntf);
        }

        static IEnumerable<UserTankParam> TankParams(Room room, int camp)
        {
            return room.Fighters.Where(f => f.Camp == camp).Select(f => new UserTankParam { param = f.Param, pos = f.Pos, rot = f.Rot, curHP = f.Hp });
        }

        /// <summary>
        /// Pending matches: a full queue of one type makes a room at once; after MatchWait the
        /// players waiting longest go in, camps alternating, and robots fill the rest.
        /// </summary>
        void Match(DateTime now)
        {
            foreach (MatchType type in m_waiting.Select(w => w.Type).Distinct().ToList())
            {
                int size = SideSize(type);
                List<Peer> queue = m_waiting.Where(w => w.Type == type).OrderBy(w => w.QueuedAt).ToList();
                if (queue.Count < 2 * size && (now - queue[0].QueuedAt).TotalSeconds < MatchWait) continue;
                Room room = new Room { Id = ++m_roomSeq, EndAt = now.AddSeconds(BattleTime), NextCapture = now.AddSeconds(1) };
                foreach (Peer p in queue.Take(2 * size))
                {
                    m_waiting.Remove(p);
                    p.Room = room;
                    AddFighter(room, room.Fighters.Count % 2 + 1, p.Acc, p.Tank.TankId, p.Tank.Equip, p);
                }
                Tank model = room.Fighters.First().Peer.Tank;
                int[] equip = DefaultEquip(model.TankId);
                for (int camp = 1; camp <= 2; camp++)
                {
                    while (room.Fighters.Count(f => f.Camp == camp) < size)
                    {
                        AddFighter(room, camp, null, model.TankId, equip, null);
                    }
                }
                m_rooms.Add(room);
                SendRoom(room, ProtocolId.S_2_C_MATCHED_NTF, new s_2_c_MateWaitingEnd_BG { roomId = room.Id });
            }
        }

        /// <summary>
        /// A tank with the stats of BattleTank, lined up 10 m apart facing the other base. Robots
        /// carry the tank's own parts and negative puids.
        /// </summary>
        Fighter AddFighter(Room room, int camp, Account a, int tankid, int[] equip, Peer peer)
        {
            string tankname = (string)m_tables.Tanks[tankid]["tankname"];
            JsonData row = BattleTank(a != null ? a.Uid : --m_robotSeq, a != null ? a.Name : tankname, tankid, equip,
                a != null ? a.Level : 1, a != null ? a.HonorLevel : 1, false);
            BattleTankParam param = new BattleTankParam { PUID = (int)row["uid"], tankname = tankname };
            foreach (PropertyInfo prop in typeof(BattleTankParam).GetProperties())
            {
                string key = row.Keys.FirstOrDefault(k => string.Equals(k, prop.Name, StringComparison.OrdinalIgnoreCase));
                if (key == null) continue;
                JsonData v = row[key];
                prop.SetValue(param, prop.PropertyType == typeof(bool) ? (object)((int)v != 0) : v.IsString ? (object)(string)v : (int)v);
            }
            int index = room.Fighters.Count(f => f.Camp == camp);
            int side = camp == 1 ? -1 : 1;
            Fighter fighter = new Fighter
            {
                Param = param, Camp = camp, Hp = param.hp, Acc = a, Peer = peer,
                Pos = new Mine.Vector3 { x = index * 1000, y = 0, z = side * BaseDistance * 100 },
                Rot = new Mine.Vector3 { x = 0, y = camp == 1 ? 0 : 18000, z = 0 }
            };
            room.Fighters.Add(fighter);
            return fighter;
        }

        /// <summary>
        /// A hit as the shooter's client reports it: the attacker's damage times its penetration
        /// over the defender's armor (at most all of it), less the defender's resist, at least 1.
        /// The last point of HP counts a kill and a death.
        /// </summary>
        static void Hit(Room room, Fighter atk, Fighter def, DateTime now)
        {
            if (atk == null || def == null || def.Hp == 0 || atk.Camp == def.Camp) return;
            float ratio = def.Param.armor <= 0 ? 1f : Math.Min(1f, (float)atk.Param.penetration / def.Param.armor);
            int damage = Math.Max(1, (int)(atk.Param.damage * ratio - def.Param.resist));
            def.Hp = Math.Max(0, def.Hp - damage);
            SendRoom(room, ProtocolId.S_2_C_UNDERFIRE_BG, new s_2_c_UnderFire_BG { puidDef = def.Param.PUID, damageDef = damage });
            if (def.Hp > 0) return;
            def.Deaths++;
            def.DeadAt = now;
            atk.Kills++;
            room.Kills[atk.Camp]++;
        }

        /// <summary>Every 100 ms: matches, revives, the capture bars each second, and the end.</summary>
        void Tick(DateTime now)
        {
            Match(now);
            foreach (Room room in m_rooms.ToList())
            {
                foreach (Fighter f in room.Fighters.Where(f => f.Hp == 0 && (now - f.DeadAt).TotalSeconds >= ReviveTime))
                {
                    f.Hp = f.Param.hp;
                    SendRoom(room, ProtocolId.S_2_C_REVIVE_BG, new s_2_c_Revive_BG { puid = f.Param.PUID });
                }
                if (now >= room.NextCapture)
                {
                    room.NextCapture = room.NextCapture.AddSeconds(1);
                    Capture(room);
                }
                if (now >= room.EndAt || room.Bars[1] >= 100 || room.Bars[2] >= 100) End(room);
            }
        }

        /// <summary>
        /// As OccupiedArea counts: each live tank of a camp inside the other camp's base adds 2
        /// to its camp's bar a second, up to 100; a bar with none inside drops to 0.
        /// </summary>
        static void Capture(Room room)
        {
            int[] old = (int[])room.Bars.Clone();
            for (int camp = 1; camp <= 2; camp++)
            {
                long baseZ = (camp == 1 ? 1 : -1) * BaseDistance * 100L;
                int inside = room.Fighters.Count(f => f.Camp == camp && f.Hp > 0 &&
                    (long)f.Pos.x * f.Pos.x + (f.Pos.z - baseZ) * (f.Pos.z - baseZ) < CaptureRadius * CaptureRadius * 10000L);
                room.Bars[camp] = inside == 0 ? 0 : Math.Min(100, room.Bars[camp] + 2 * inside);
            }
            if (old[1] != room.Bars[1] || old[2] != room.Bars[2])
            {
                SendRoom(room, ProtocolId.S_2_C_SYNCOCCUPY_BG, new s_2_c_SyncOccupy_BG { camp1 = room.Bars[1], camp2 = room.Bars[2] });
            }
        }

        /// <summary>
        /// Each player gets both teams' kills and deaths, own side first, and a PVP reward to
        /// claim over HTTP.
        /// </summary>
        void End(Room room)
        {
            m_rooms.Remove(room);
            foreach (Fighter f in room.Fighters.Where(f => f.Acc != null))
            {
                f.Acc.PvpPending++;
                if (f.Peer == null) continue;
                s_2_c_BattleEnd_BG bg = new s_2_c_BattleEnd_BG();
                bg.infos.AddRange(room.Fighters.OrderBy(o => o.Camp != f.Camp).Select(o => new UserBattleEndInfo
                {
                    username = o.Param.nickname, tankname = o.Param.tankname, deadtimes = o.Deaths, killtimes = o.Kills, puid = o.Param.PUID
                }));
                Send(f.Peer, ProtocolId.S_2_C_BATTLEEND_BG, bg);
            }
        }

        /// <summary>A closed connection leaves the queue; its tank stays, and its robots go to another player.</summary>
        void Leave(Peer p)
        {
            m_waiting.Remove(p);
            Room room = p.Room;
            if (room == null) return;
            foreach (Fighter f in room.Fighters.Where(f => f.Peer == p)) f.Peer = null;
            if (room.RobotHost != p) return;
            room.RobotHost = null;
            Fighter next = room.Fighters.FirstOrDefault(f => f.Peer != null);
            if (next != null) DepositRobots(room, next.Peer);
        }
    }
}

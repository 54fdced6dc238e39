using System.Collections.Generic;
using System.IO;
using Mine;
using NetGame;
using ProtoBuf;
using TKNetwork;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// PVP over TCP: the framing that Package.Parse reads from a NetBuff, and the match against the
    /// stand-in's battle server.
    /// </summary>
    public class PvpTests
    {
        /// <summary>A network object that records what the protocol handler hands it.</summary>
        class Recorder : IMsgHandler
        {
            public readonly List<string> Msgs = new List<string>();

            public void ProcessMsg(int id, object[] objs = null)
            {
                Msgs.Add(id + (objs == null ? "" : ":" + objs[0]));
            }
        }

        static byte[] Frame<T>(ProtocolId pid, T msg)
        {
            MemoryStream stream = new MemoryStream();
            stream.Position = 6;
            Serializer.Serialize(stream, msg);
            byte[] frame = stream.ToArray();
            byte[] head = { (byte)frame.Length, (byte)(frame.Length >> 8), 0, 0, (byte)((int)pid >> 8), (byte)pid };
            head.CopyTo(frame, 0);
            return frame;
        }

        static Recorder Register(int puid)
        {
            Recorder recorder = new Recorder();
            TKNetworkManager.Instance.NetworkObjGroup.Clear();
            new TKNetworkObject().Init(puid, recorder);
            return recorder;
        }

        [Fact]
        public void SplitPackageIsJoinedAndTwoInOneReadAreBothHandled()
        {
            TestGame.Start();
            Recorder tank = Register(7);
            byte[] revive = Frame(ProtocolId.S_2_C_REVIVE_BG, new s_2_c_Revive_BG { puid = 7 });
            byte[] hit = Frame(ProtocolId.S_2_C_UNDERFIRE_BG, new s_2_c_UnderFire_BG { puidDef = 7, damageDef = 230 });
            NetBuff buff = new NetBuff();

            buff.AppendBuff(hit, 0, 7);
            Package.Parse(ref buff);
            Assert.Empty(tank.Msgs);
            Assert.Equal(7, buff.GetLength());

            buff.AppendBuff(hit, 7, hit.Length - 7);
            Package.Parse(ref buff);
            Assert.Equal(new[] { "5:230" }, tank.Msgs);
            Assert.Equal(0, buff.GetLength());

            List<byte> both = new List<byte>(revive);
            both.AddRange(hit);
            buff.AppendBuff(both.ToArray(), 0, both.Count);
            Package.Parse(ref buff);
            Assert.Equal(new[] { "5:230", "6", "5:230" }, tank.Msgs);
            Assert.Equal(0, buff.GetLength());
        }

        [Fact]
        public void LengthBelowHeaderIsRefused()
        {
            TestGame.Start();
            Recorder tank = Register(7);
            byte[] revive = Frame(ProtocolId.S_2_C_REVIVE_BG, new s_2_c_Revive_BG { puid = 7 });
            revive[0] = 5;
            NetBuff buff = new NetBuff();
            buff.AppendBuff(revive, 0, revive.Length);

            Package.Parse(ref buff);

            Assert.Empty(tank.Msgs);
            Assert.Equal(revive.Length, buff.GetLength());
        }
    }
}

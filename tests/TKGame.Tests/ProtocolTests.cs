using System.IO;
using Mine;
using ProtoBuf;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// The battle messages of 003_Mine on the wire, as protobuf-net 2.4.4 writes and reads them.
    /// </summary>
    public class ProtocolTests
    {
        static byte[] Write<T>(T msg)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serializer.Serialize(ms, msg);
                return ms.ToArray();
            }
        }

        [Fact]
        public void UnderFireSurvivesRoundTripWithItsRequiredFields()
        {
            s_2_c_UnderFire_BG hit = Serializer.Deserialize<s_2_c_UnderFire_BG>(
                new MemoryStream(Write(new s_2_c_UnderFire_BG { puidDef = 7, damageDef = 230 })));
            Assert.Equal(7, hit.puidDef);
            Assert.Equal(230, hit.damageDef);

            // Required fields go on the wire even at zero: two keys and two zero varints.
            Assert.Equal(new byte[] { 0x08, 0, 0x10, 0 }, Write(new s_2_c_UnderFire_BG()));
        }
    }
}

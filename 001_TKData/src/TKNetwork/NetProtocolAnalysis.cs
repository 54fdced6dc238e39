/*
 * Inflates a gzip stream into memory in 4096-byte blocks and decodes the whole result as UTF-8
 * text; TKWebRequest uses it for gzip-encoded HTTP responses.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.IO.Compression;

using ICSharpCode.SharpZipLib.GZip;

using Mine;

namespace TKNetwork
{
    public class NetProtocolAnalysis
    {
        public static string DecompressStreamGZip(Stream inStream)
        {
            GZipInputStream stream = new GZipInputStream(inStream);
            MemoryStream outputstream = new MemoryStream();

            int length = 0;
            byte[] block = new byte[4096];

            while ((length = stream.Read(block, 0, block.Length)) != 0)
                outputstream.Write(block, 0, length);

            return Encoding.UTF8.GetString(outputstream.ToArray());


        }
    }
}

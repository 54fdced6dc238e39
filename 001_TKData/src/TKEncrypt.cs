using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 digests as lower-case hex, used to check downloaded files against their checksums.
/// </summary>
public static class TKEncrypt
{
    /// <summary>
    /// The digest of the text's UTF-8 bytes.
    /// </summary>
    public static string GetMd5Hash(MD5 hasher, string source)
    {
        return GetMd5Hash(hasher, Encoding.UTF8.GetBytes(source));
    }

    public static string GetMd5Hash(MD5 hasher, byte[] source)
    {
        return System.Convert.ToHexStringLower(hasher.ComputeHash(source));
    }
}

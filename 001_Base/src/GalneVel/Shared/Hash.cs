/*
 * Returns the MD5 digest of the input's UTF-8 bytes as lowercase hex, two characters per byte, so
 * the result is always 32 characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace GalneVel.Shared
{
    public class Hash
    {
        public static string GetMd5Hash(string input)
        {
            var md5 = MD5.Create();
            var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
            var sb = new StringBuilder();
            for (var i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}

using System.Text;

namespace utils
{
    public class ObjectUtils
    {
        /// <summary>
        /// MD5 of the UTF-8 bytes, as lower-case hex.
        /// </summary>
        public static string MD5(string str)
        {
            byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(str));
            return System.Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}

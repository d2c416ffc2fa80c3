// Stand-in for SharpAESCrypt (utils.SharpAESCrypt): password-based AES on streams with .NET's own cryptography.
// Layout: salt (16), IV (16), AES-CBC ciphertext, HMAC-SHA256 (32) over all before it; keys from PBKDF2.
using System.IO;
using System.Security.Cryptography;

namespace utils
{
    public static class SharpAESCrypt
    {
        /// <summary>
        /// The bytes are not the AES Crypt file format that SharpAESCrypt reads and writes, so data
        /// encrypted by one cannot be decrypted by the other.
        /// </summary>
        public static void Encrypt(string password, Stream input, Stream output)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(16), iv = RandomNumberGenerator.GetBytes(16);
            var keys = Keys(password, salt);
            var plain = new MemoryStream();
            input.CopyTo(plain);
            using var aes = Aes.Create();
            aes.Key = keys[..32];
            var body = new MemoryStream();
            body.Write(salt); body.Write(iv); body.Write(aes.EncryptCbc(plain.ToArray(), iv));
            var data = body.ToArray();
            output.Write(data);
            output.Write(HMACSHA256.HashData(keys[32..], data));
        }

        public static void Decrypt(string password, Stream input, Stream output)
        {
            var all = new MemoryStream();
            input.CopyTo(all);
            var data = all.ToArray();
            if (data.Length < 80) throw new CryptographicException("Not an encrypted stream");
            var keys = Keys(password, data[..16]);
            if (!CryptographicOperations.FixedTimeEquals(HMACSHA256.HashData(keys[32..], data[..^32]), data[^32..]))
                throw new CryptographicException("Wrong password or damaged data");
            using var aes = Aes.Create();
            aes.Key = keys[..32];
            output.Write(aes.DecryptCbc(data[32..^32], data[16..32]));
        }

        static byte[] Keys(string password, byte[] salt) => Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 64);
    }
}

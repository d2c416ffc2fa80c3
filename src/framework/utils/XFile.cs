/*
 * File helpers for reading and writing plain text and for saving and loading objects with
 * protobuf-net. Saved objects are stored in one of three formats: zlib-compressed
 * (SaveProtobufFile/GetProtobufFile), SharpAESCrypt-encrypted (SaveData1/GetData1), or a fixed
 * header plus AES with a key derived from password and salt (SaveData/GetData). Each save builds
 * the whole payload in memory first, then creates or truncates the target file and writes it in.
 * Each loader returns null for a missing file, and a file must be read with the loader that
 * matches the saver that wrote it.
 */
using ComponentAce.Compression.Libs.zlib;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace framework.utils
{
    public class XFile
    {
        /// <summary>
        /// With name null, path is the full file path; otherwise name is combined under path.
        /// Returns null if the file cannot be opened, for example when it does not exist.
        /// </summary>
        public static string LoadFile(string path, string name = null)
        {
            StreamReader sr = null;
            try
            {
                if(name == null)
                {
                    sr = File.OpenText(path);
                }
                else
                {
                    sr = File.OpenText(Path.Combine(path, name));
                }
            }
            catch (Exception e)
            {
                return null;
            }
            string info = sr.ReadToEnd();
            sr.Dispose();
            return info;
        }



        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        /// <param name="info"></param>
        public static void CreateFile(string path, string name, string info)
        {
            // Uses the same path and name rule as LoadFile. CreateText replaces any existing
            // content and WriteLine adds Environment.NewLine, so LoadFile later returns info plus
            // a line break: "abc" reads back as "abc\n" or "abc\r\n" depending on the platform.
            FileInfo t = null;
            if(name == null)
            {
                t = new FileInfo(path);
            }
            else
            {
                t = new FileInfo(Path.Combine(path, name));
            }
            StreamWriter sw = t.CreateText();
            sw.WriteLine(info);
            sw.Close();
            sw.Dispose();
        }

        public static T GetProtobufFile<T>(string path)
        {
            // The cast throws if the stored object is not a T; a missing file gives null.
            return (T)GetProtobufFile(typeof(T), path);
        }

        public static object GetProtobufFile(Type type, string path)
        {
            object itemBase = null;
            if (new FileInfo(path).Exists)
            {
                FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);

                try
                {
                    // First treats the file as zlib-compressed. If decompression or
                    // deserialization throws, the catch rewinds and reads the file as raw
                    // protobuf, so uncompressed files load too. An exception from that second
                    // attempt propagates after the finally closes the file.
                    var steamz = Zlib.deCompressStream(fileStream);
                    steamz.Position = 0;
                    itemBase = Serializer.Deserialize(type, steamz);
                    steamz.Close();
                    steamz.Dispose();
                }
                catch (Exception)
                {
                    fileStream.Position = 0;//防止前面的问题，deCompressStream改变了fileStream值
                    itemBase = Serializer.Deserialize(type, fileStream);
                }
                finally
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            return itemBase;
        }

        public static void SaveProtobufFile<T>(string path, T instance)
        {
            long  a  = XTimer.GetTimer();
            // A null path returns without writing; the timer value taken above only feeds the
            // elapsed-time log at the end.
            if (path == null)
                return;
            FileInfo file = new FileInfo(path);

            FileStream fileStream;
            if (!file.Exists)
            {
                fileStream = file.Create();
            }
            else
            {
                // Truncate empties an existing file so a shorter payload leaves no bytes of the
                // old content behind.
                fileStream = file.Open(FileMode.Truncate);
            }
            fileStream.Position = 0;

            using (MemoryStream steam = new MemoryStream())
            {
                // Serializes to memory, rewinds, compresses, rewinds the compressed stream and
                // copies it into the file. Each Position = 0 is needed because writing leaves a
                // stream at its end and CopyTo reads from the current position.
                Serializer.Serialize(steam, instance);
                steam.Position = 0;
                var steamz = Zlib.compressStream(steam);
                steamz.Position = 0;
                steamz.CopyTo(fileStream);
                steamz.Close();
                steamz.Dispose();
                steam.Close();
                steam.Dispose();
            }
            fileStream.Close();
            fileStream.Dispose();
            UnityEngine.Debug.Log(string.Format("Save:{0}ms",XTimer.GetTimer() - a));
        }

        /// <summary>
        /// Fixed header that SaveData writes at the start of every file and that GetData checks
        /// before decrypting. Its byte length depends on Encoding.Default, so writer and reader
        /// must use the same encoding.
        /// </summary>
        public static byte[] verification = Encoding.Default.GetBytes("苟得住");

        /// <summary>
        /// Decrypts a file written by SaveData1 with the password, then deserializes it. If either
        /// step throws, it rewinds and deserializes the file as plain protobuf instead.
        /// </summary>
        public static T GetData1<T>(string path, string password)
        {
            object itemBase = null;
            if (new FileInfo(path).Exists)
            {
                FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                
                try
                {
                    MemoryStream steamz = new MemoryStream();

                    global::utils.SharpAESCrypt.Decrypt(password,fileStream, steamz);//解密

                    steamz.Position = 0;
                    itemBase = Serializer.Deserialize<T>(steamz);
                    steamz.Close();
                    steamz.Dispose();
                }
                catch (Exception)
                {
                    fileStream.Position = 0;//防止前面的问题，解密改变了fileStream值
                    itemBase = Serializer.Deserialize<T>(fileStream);
                }
                finally
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            return (T)itemBase;
        }

        /// <summary>
        /// Counterpart of GetData1: serializes to memory, encrypts with SharpAESCrypt and the
        /// password into a second memory stream, then copies that into the new or truncated file.
        /// No header is written.
        /// </summary>
        public static void SaveData1<T>(string path, T instance, string password)
        {
            long a = XTimer.GetTimer();
            if (path == null)
                return;
            FileInfo file = new FileInfo(path);

            FileStream fileStream;
            if (!file.Exists)
            {
                fileStream = file.Create();
            }
            else
            {
                fileStream = file.Open(FileMode.Truncate);
            }
            fileStream.Position = 0;

            using (MemoryStream steam = new MemoryStream())
            {
                Serializer.Serialize(steam, instance);
                steam.Position = 0;

                MemoryStream steamz = new MemoryStream();

                global::utils.SharpAESCrypt.Encrypt(password,steam, steamz);

                steamz.Position = 0;
                steamz.CopyTo(fileStream);
                steamz.Close();
                steamz.Dispose();
                steam.Close();
                steam.Dispose();
            }
            fileStream.Close();
            fileStream.Dispose();
            UnityEngine.Debug.Log(string.Format("Save:{0}ms", XTimer.GetTimer() - a));
        }


        /// <summary>
        /// Loads a file written by SaveData. Returns null when the file is missing, when its first
        /// bytes differ from verification, or when any later step throws, since the catch swallows
        /// every exception.
        /// </summary>
        public static T GetData<T>(string path,string password,string salt)
        {
            object itemBase = null;
            if (new FileInfo(path).Exists)
            {
                FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);

                try
                {
                    byte[] verificated = new byte[verification.Length];
                    // Reads the header-length bytes from the start, leaving the stream positioned
                    // at the ciphertext that Decrypt reads next.
                    fileStream.Read(verificated, 0, verificated.Length);
                    if (!IsSame(verification, verificated))
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                        return (T)itemBase;
                    }


                    var steamz = new MemoryStream();
                    // Decrypt sizes its buffer as stream length minus header length, which equals
                    // the remaining bytes only because the header was just consumed.
                    byte[] bys = Decrypt(password, salt, fileStream);//解密
                    steamz.Write(bys, 0, bys.Length);
                    steamz.Position = 0;
                    itemBase = Serializer.Deserialize<T>(steamz);
                    steamz.Close();
                    steamz.Dispose();
                }
                catch (Exception)
                {
                }

                fileStream.Close();
                fileStream.Dispose();
            }
            return (T)itemBase;
        }

        /// <summary>
        /// Compares byte by byte and returns false if either array is null or the lengths differ.
        /// Two empty arrays compare true; for {1,2,3} against {1,2,4} the loop stops at index 2 and
        /// returns false.
        /// </summary>
        static bool IsSame(byte[] a, byte[] b)
        {
            if (a == null || b == null) return false;
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes verification followed by the AES ciphertext of the protobuf-serialized instance,
        /// replacing any existing file. GetData with the same password and salt reads it back.
        /// </summary>
        public static void SaveData<T>(string path, T instance, string password, string salt)
        {
            long a = XTimer.GetTimer();
            if (path == null)
                return;
            FileInfo file = new FileInfo(path);

            FileStream fileStream;
            if (!file.Exists)
            {
                fileStream = file.Create();
            }
            else
            {
                fileStream = file.Open(FileMode.Truncate);
            }
            fileStream.Position = 0;

            using (MemoryStream steam = new MemoryStream())
            {
                Serializer.Serialize(steam, instance);
                steam.Position = 0;


                // Encrypt reads steam.Length bytes from the current position, so the rewind above
                // is required.
                byte[] bys = Encrypt(password, salt, steam) ;

                // Builds header plus ciphertext into one array so that a single Write puts both in
                // the file.
                var listBytes = verification.ToList();
                listBytes.AddRange(bys.ToList());
                bys = listBytes.ToArray();

                fileStream.Write(bys,0,bys.Length);

                steam.Close();
                steam.Dispose();
            }
            fileStream.Close();
            fileStream.Dispose();
            UnityEngine.Debug.Log(string.Format("Save:{0}ms", XTimer.GetTimer() - a));
        }


        /// <summary>
        /// step 1 AES加密
        /// </summary>
        public static byte[] Encrypt(string password, string salt, MemoryStream input)
        {
            return AES(password,salt,input, 1);
        }

        /// <summary>
        /// step 2解密
        /// </summary>
        public static byte[] Decrypt(string password, string salt, Stream input)
        {
            return AES(password, salt, input, 2);
        }


        /// <summary>
        /// type 1 encrypts and any other value decrypts. Key and IV come from one
        /// Rfc2898DeriveBytes over password and salt: the first 16 bytes become the AES-128 key and
        /// the next 16 the IV, so the same password and salt always give the same key and IV.
        /// Rfc2898DeriveBytes rejects salts shorter than eight bytes. For decryption the input must
        /// sit just past the header; for encryption it must be at position 0.
        /// </summary>
        public static byte[] AES(string password, string salt, Stream input,int type)
        {
            byte[] bys;
            
            if (type == 2)
            {
                bys = new byte[input.Length - verification.Length];
            }
            else
            {
                bys = new byte[input.Length];
            }
            input.Read(bys,0,bys.Length);

            using (var aes = Aes.Create())
            {
                var dataDerive = new Rfc2898DeriveBytes(password, Encoding.Default.GetBytes(salt));
                aes.Key = dataDerive.GetBytes(16);
                aes.IV = dataDerive.GetBytes(16);
                using (var ms = new MemoryStream())
                {
                    // Closing the CryptoStream flushes the final padded block into ms, so ToArray
                    // has to come after Close. Aes.Create defaults to CBC with PKCS7 padding, so
                    // ciphertext is the plaintext length rounded up to the next multiple of 16: 20
                    // bytes give 32, and 32 give 48.
                    using (var cs = new CryptoStream(ms, type == 1? aes.CreateEncryptor():aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bys, 0, bys.Length);
                        cs.Close();
                    }
                    bys = ms.ToArray();
                }
            }
            return bys;
        }

        /// <summary>
        /// Logs the bytes as decimal values, each followed by a comma: {7, 255} gives "7,255,".
        /// </summary>
        private static void Log(byte[] bytes)
        {
            string s = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                s = s + bytes[i];
                s += ",";
            }
            Debug.Log(s);
        }
    }
}

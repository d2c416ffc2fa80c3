/*
 * Describes one asset bundle entry parsed from a text entry and compares entries by name, hash and
 * size. PATH and PATH_STREAMING point to the "ab" folders under persistent data and streaming
 * assets.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace scene.main.loading
{
    public class AbItem
    {
        public const string SEP = "-";
        public const string MD5_SEP = "_";
        public static string PATH = Path.Combine(Application.persistentDataPath, "ab");
        public static string PATH_STREAMING = Path.Combine(Application.streamingAssetsPath, "ab");

        //assetbundle名
        public string res;

        //文件md5
        public string md5;

        //文件大小
        public long size;

        //是否直接在包里加载
        public bool isStreaming = false;

        //带MD5名称
        public string fullName;

        //不带MD5名的文件名
        public string name;

        /// <summary>
        /// For example, "ui_abc123-2048" gives res "ui_abc123", size 2048, name "ui" and md5
        /// "abc123". Without "-" the size stays 0, without "_" md5 stays null, and a non-numeric
        /// size makes long.Parse throw.
        /// </summary>
        public AbItem(string info)
        {
            string[] arr = Regex.Split(info, SEP);

            res = arr[0];
            if (arr.Length > 1)
            {
                size = long.Parse(arr[1]);
            }

            arr = Regex.Split(res, MD5_SEP);

            name = arr[0];
            if (arr.Length > 1)
            {
                md5 = arr[1];
            }
        }

        public bool IsSame(AbItem ab)
        {
            return name == ab.name && md5 == ab.md5 && size == ab.size;
        }
    }
}

/*
 * Static table of the supported distribution platforms, each a PlatVo with a plugin name, app id,
 * display name, and login and pay plugin lists. GetPlatByName searches the Android list and then
 * the iOS list by plugin name. Next steps through a string array in a cycle.
 */
using UnityEngine;

namespace plat
{
    public class Plat
    {
        /// <summary>
        /// PlatVo takes login plugins before pay plugins, so this entry has one login plugin and no
        /// pay plugins.
        /// </summary>
        public static PlatVo google = new PlatVo("google", "com.wifi.shipmerger", "Ship Merger", new string[] { PlatPlugins.facebook }, new string[0]);
        public static PlatVo wifi = new PlatVo("wifi", "com.lorronex.shipmerger.wifi", "造船大师", new string[] { PlatPlugins.WIFIKEY }, new string[] { PlatPlugins.WIFIKEY });
        public static PlatVo[] andList = new PlatVo[] { google, wifi };
        public static PlatVo[] iosList = new PlatVo[] { google };
        public static PlatVo GetPlatByName(string name)
        {
            for (int i = 0; i < andList.Length; i++)
            {
                var vo = andList[i];
                // The first entry is in both lists, so a name match for it always returns from
                // this loop.
                if (vo.pluginName == name)
                    return vo;
            }
            for (int i = 0; i < iosList.Length; i++)
            {
                var vo = iosList[i];
                if (vo.pluginName == name)
                    return vo;
            }
            return null;
        }

        public static string Next(string[] platArr, string curr)
        {
            // If curr is not found, idx stays 0, so the result is the second element, or the first
            // when the array has only one. For {a, b, c} with curr c, idx goes from 2 to 3, wraps
            // to 0 and returns a. An empty array throws on the final index.
            int idx = 0;
            for (int i = 0; i < platArr.Length; i++)
            {
                if (platArr[i] == curr)
                {
                    idx = i;
                    break;
                }
            }
            idx++;
            if (idx >= platArr.Length)
            {
                idx = 0;
            }
            return platArr[idx];
        }
    }

    public class PlatVo
    {
        public string appid;
        public string appName;
        public string pluginName;
        public string[] payPlugins;
        public string[] loginPlugins;

        public PlatVo(string pluginName, string appid, string appName, string[] loginPlugins, string[] payPlugins)
        {
            this.pluginName = pluginName;
            this.appid = appid;
            this.appName = appName;
            this.payPlugins = payPlugins;
            this.loginPlugins = loginPlugins;
        }
    }

    public class PlatPlugins
    {
        public const string WIFIKEY = "wifikey.";
        public const string facebook = "facebook.";
        public const string signFacebook = "Facebook";
        public const string signGoogle = "Google";
    }

}

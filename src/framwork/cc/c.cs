/*
 * Holds the loaded localisation table and maps text keys to translated strings. ChangeLanguage
 * fills langDict through Init and then asks every bound LocalTextFiled to refresh. GetLocalTxt and
 * the c extension look keys up, and Bind and Unbind keep the refresh list. GetNormalLang picks a
 * starting language from the system language.
 */
using framework.utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace framwork.cc
{
    static partial class C
    {
        private static string sep = Convert.ToChar(0x03).ToString();
        private static string wrap = "\n\r";
        public static string CHS = "chs";
        public static string CHT = "cht";
        public static string EN = "en";
        private static CItem[] _list;
        public static string currLang;

        private static Dictionary<string, string> langDict;
        public static List<LocalTextFiled> txtList=new List<LocalTextFiled>();
        public static void ChangeLanguage(string lang)
        {
            // Loading and refreshing run only when the language changes; currLang is assigned
            // after the loop, so RefreshKey still sees the old value.
            if (currLang != lang)
            {
                Init(lang);
                foreach (LocalTextFiled txt in txtList)
                {
                    txt.RefreshKey();
                }
            }
            currLang = lang;
        }


        public static string c(this string v)
        {
            return GetLocalTxt(v);
        }

        public static string GetLocalTxt(string v)
        {
            // Before any load, or for an unknown key, the key itself is returned, so untranslated
            // text shows its key.
            if (langDict == null)
            {
                return v;
            }
            if (!langDict.ContainsKey(v))
            {
                return v;
            }
            return langDict[v];
        }

        static void Init(string lang)
        {
            Debug.Log(Style.SetColor("切换语言:" + lang, "#990000"));
            string txt = GameObject.Instantiate<TextAsset>(Resources.Load<TextAsset>("Local/" + System.IO.Path.Combine(lang, "lang"))).text;
            char[] c1 = wrap.ToCharArray();
            char[] c2 = sep.ToCharArray();
            // Splitting on '\n' or '\r' leaves empty entries between CRLF pairs, and the empty
            // check skips them. Every other line must contain the 0x03 separator. Text after a
            // second separator is dropped, and a repeated key keeps its last value.
            string[] arr = txt.Split(c1);
            langDict = new Dictionary<string, string>(arr.Length);
            for (int i = 0; i < arr.Length; i++)
            {
                string line = arr[i];
                if (!string.IsNullOrEmpty(line))
                {
                    string[] keyValue = line.Split(c2);
                    langDict[keyValue[0]] = keyValue[1];
                }
            }
        }

        public static void Bind(LocalTextFiled txt)
        {
            if (!txtList.Contains(txt))
            {
                txtList.Add(txt);
            }
        }
        public static void Unbind(LocalTextFiled txt)
        {
            txtList.Remove(txt);
        }

        public static String GetNormalLang()
        {
            SystemLanguage lang = Application.systemLanguage;
            // The first entry whose list holds the system language wins, so the order of entries
            // decides overlaps; EN is the fallback.
            for (int s = 0, len = list.Length; s < len; s++)
            {
                if (list[s].list.Contains(lang))
                {
                    return list[s].type;
                }
            }
            return EN;
        }
    }
}

/*
 * Keeps a real-name verification record that XFile stores under two keys, and updates it from a
 * remote check. Init must run first to set the keys and the file path under persistentDataPath.
 * Load then reads the record, or creates and saves a default one. RealName posts the identity
 * form, and its completion handler Loaded updates vo, raises CHANGED and saves only when the check
 * passes.
 */
using com.xun.events;
using framework.utils;
using managers.constant;
using managers.protobufvo;
using System;
using System.IO;
using UnityEngine;
using utils;
using utils.loader;
using Event = com.xun.events.Event;

namespace managers
{
    public class FcmProxy : EventDispatcher
    {
        Loader www;
        public const string Realname = "https://realname.example/api/mobile/eid";

        string key; string key2;
        string dataPath;
        public FcmVo vo;
        public void Init(string key, string key2)
        {
            this.key = key; this.key2 = key2;
            this.dataPath = Path.Combine(Application.persistentDataPath, PathData.fcm);
        }
        public FcmVo Load()
        {
            // When XFile returns null, a fresh record with ok set to false is created and written
            // back at once.
            vo = XFile.GetData<FcmVo>(dataPath, key, key2);
            if (vo == null)
            {
                vo = new FcmVo();
                vo.ok = false;
                Save();
            }
            return vo;
        }

        void Save()
        {
            XFile.SaveData<FcmVo>(dataPath, vo, key, key2);
        }

        public void RealName(string idcard, string name)
        {
            // The auth field is the MD5 of the id number joined to a fixed suffix.
            string md5 = ObjectUtils.MD5(idcard + "AUTH_SALT_PLACEHOLDER"); var uid = "UID_PLACEHOLDER";
            WWWForm form = new WWWForm();
            form.AddField("uid", uid);
            form.AddField("idcard", idcard);
            form.AddField("realname", name);
            form.AddField("auth", md5);
            www = new Loader(Realname, form);
            www.AddEventListener(Event.COMPLETE, Loaded);
        }

        private void Loaded(Event obj)
        {
            // Reads the body from the Loader currently held in www, so a newer RealName call
            // replaces the request whose result is read here.
            ResultRealname res = JsonUtility.FromJson<ResultRealname>(www.www.downloadHandler.text);
            // Any code other than 200 shows the returned message and leaves vo unchanged, with no
            // event.
            if (res.code != 200)
            {
                Proxies.player.Alert(res.data.msg);
                return;
            }
            vo.adult = res.data.adult;
            // ok becomes true only when the service reports adult as 0. CHANGED fires either way,
            // but the record is saved only in that case.
            vo.ok = vo.adult == 0;
            DispatchEvent(Event.CHANGED);
            if (vo.ok) Save();
        }
    }
    /// <summary>
    /// JsonUtility fills these fields by matching their names to the JSON keys code, data, msg and
    /// adult.
    /// </summary>
    [Serializable]
    public class ResultRealname
    {
        public int code;
        public RealnameMsg data;
    }
    [Serializable]
    public class RealnameMsg
    {
        public string msg;
        public int adult;
    }
}

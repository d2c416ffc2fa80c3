/*
 * Keeps the save in a main file and a backup file under persistentDataPath, using the two keys
 * given to Init. Save copies the current main file over the backup before writing, so the backup
 * always holds the previous save. Init must run before Load or Save.
 */
using UnityEngine;
using System.IO;
using managers.protobufvo;
using framework.utils;
using managers.constant;

namespace managers
{
    public class ServiceProxy  {
        private string dataPath;
        private string data1Path;
        public void Init(string key,string key2)
        {
            this.key = key;
            this.key2 = key2;
            dataPath = Path.Combine(Application.persistentDataPath, PathData.playGame);
            data1Path = Path.Combine(Application.persistentDataPath, PathData.playGame1);
        }
        private string key;
        private string key2;
        public PlayGame Load()
        {
            
            var data = XFile.GetData<PlayGame>(dataPath, key,key2);
            // If the main file can't be read, the backup is read instead, and the main file is
            // replaced by a copy of the backup.
            if (data == null)
            {
                //备份
                data = XFile.GetData<PlayGame>(data1Path, key, key2);
                if (File.Exists(dataPath))
                {
                    File.Delete(dataPath);
                }
                if (File.Exists(data1Path))
                {
                    File.Copy(data1Path, dataPath);
                }
            }
            // With neither file readable, a new record is built from the data defaults.
            if (data == null)
            {
                var money = Proxies.data.varData.initMoney;
                data = new PlayGame();
                data.lv = Proxies.data.lv.initLv;
                data.value = money.value;
                data.exponent = money.coreExponent;
              
                data.time = framework.Core.timer.Now().ToFileTimeUtc();
                data.signPlat = "self";
                XFile.SaveData<PlayGame>(dataPath, data,key,key2);
                // Save copies the fresh main file to the backup and then writes the main file
                // again, so both files exist afterwards.
                Save(data);
            }
            return data;
        }
        public void Save(PlayGame vo)
        {
            if (File.Exists(dataPath))
            {
                if (File.Exists(data1Path))
                {
                    File.Delete(data1Path);
                }
                File.Copy(dataPath, data1Path);
            }
            XFile.SaveData<PlayGame>(dataPath, vo, key, key2);
        }
    }

}

/*
 * Plays sound effects and background music through AudioSources added to the UI camera's
 * GameObject, with clips loaded from Resources under Sound/. Effects are pooled per name in dict,
 * and background tracks keep one source per name in bgmDict. Volumes are whole numbers on a 0 to
 * 100 scale, divided by 100 when applied, and a volume of 0 skips playback.
 */
using System.Collections.Generic;
using UnityEngine;
namespace managers
{
    public class SoundProxy
    {
        public int musicVolume;
        public int soundVolume;
        AssetBundle ab;
        public void Init()
        {
        }
        public Dictionary<string, List<AudioSource>> dict = new Dictionary<string, List<AudioSource>>(20);
        public Dictionary<string, AudioSource> bgmDict = new Dictionary<string, AudioSource>(5);
        /// <summary>
        /// A music change updates every existing track at once, for example 75 becomes 0.75. The
        /// effect volume is only applied on each later ShowSound.
        /// </summary>
        public void SetVolume(int music, int sound)
        {
            if (musicVolume != music)
            {
                musicVolume = music;
                
                foreach (var item in bgmDict.Values)
                {
                    item.volume = musicVolume / 100.0f;
                }
            }
            soundVolume = sound;
        }
        public void ShowSound(string type)
        {
            if (soundVolume == 0)
            {
                return;
            }
            AudioSource audio = GetAudio(type);
            audio.Play();
            // Volume and loop are set on every play, because pooled sources are reused across
            // calls.
            audio.volume = soundVolume / 100.0f;
            audio.loop = false;
        }

        public void ShowBgm(string type)
        {
            // Returning here leaves any track that is already playing untouched.
            if (musicVolume == 0)
            {
                return;
            }
            AudioSource bgm;
            if (bgmDict.ContainsKey(type))
            {
                bgm = bgmDict[type];
            } else
            {
                bgm = GetBGM(type);
            }
            foreach (var item in bgmDict)
            {
                if (item.Key != type)
                {
                    item.Value.Stop();
                }
            }
            // Calling again for the current track does not restart it.
            if (!bgm.isPlaying)
            {
                bgm.Play();
            }
            bgm.volume = musicVolume / 100.0f;
            bgm.loop = true;
        }
        private AudioSource GetBGM(string type)
        {
            var clip = GetClip(type);
            AudioSource audio;
            if (bgmDict.ContainsKey(type))
            {
                audio = bgmDict[type];
            }
            else
            {
                audio = framework.Core.uiCamera.gameObject.AddComponent<AudioSource>();
                audio.clip = clip;
                bgmDict[type] = audio;
            }
            return audio;
        }
        /// <summary>
        /// Reuses any idle source for this name. If all are busy, another source is added and kept,
        /// so three overlapping buy sounds leave three sources in the pool.
        /// </summary>
        private AudioSource GetAudio(string type)
        {
            var clip = GetClip(type);
            if (dict.ContainsKey(type))
            {
                foreach (var item in dict[type])
                {
                    if (!item.isPlaying)
                    {
                        return item;
                    }
                }
            } else
            {
                dict[type] = new List<AudioSource>();
            }
            var audio = framework.Core.uiCamera.gameObject.AddComponent<AudioSource>();
            audio.clip = clip;
            dict[type].Add(audio);
            return audio;
        }
        public AudioClip GetClip(string name)
        {
                return Resources.Load<AudioClip>("Sound/"+name);   
            
        }
        /// <summary>
        /// Destroys and removes the sources for the given names. Names not in dict are skipped.
        /// </summary>
        public void Clear(params string[] args)
        {
            foreach (var item in args)
            {
                if (dict.ContainsKey(item))
                {
                    foreach (var soundItem in dict[item])
                    {
                        GameObject.Destroy(soundItem);
                    }
                }
            }
            foreach (var item in args)
            {
                dict.Remove(item);
            }
        }
        /// <summary>
        /// Stops and destroys every effect source. Background tracks in bgmDict are not touched.
        /// </summary>
        public void Clear()
        {
            foreach (var listItem in dict.Values)
            {
                foreach (var soundItem in listItem)
                {
                    soundItem.Stop();
                    GameObject.Destroy(soundItem);
                }
            }
            dict.Clear();
        }
    }
    /// <summary>
    /// Clip names, looked up under Sound/ in Resources.
    /// </summary>
    public class SoundType
    {
        public const string buy = "buy";
        public const string earn = "earn";
        public const string merge1 = "merge1";
        public const string merge2 = "merge2";
        public const string open = "open";
        public const string upgrade = "upgrade";
        public const string window = "window";
    }
}

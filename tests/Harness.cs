using System;
using System.IO;
using System.Reflection;
using DG.Tweening;
using Example;
using framwork.cc;
using managers;
using UnityEngine;

// The engine stand-in and Proxies are static: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Starts the game the way the example does: the scene skeleton, the settings file, Main, on a
    /// fresh data folder (or a given one, for a restart), then drives it with the example's commands.
    /// </summary>
    static class Harness
    {
        public static string Start(string dataPath = null)
        {
            Host.Reset();
            DOTween.KillAll();
            foreach (var field in typeof(Proxies).GetFields(BindingFlags.Public | BindingFlags.Static))
                field.SetValue(null, Activator.CreateInstance(field.FieldType));
            framework.utils.TouchUtils.isInteractive = true;
            // The language state that C keeps: no table loaded, no language, no bound labels.
            typeof(C).GetField("langDict", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            C.currLang = null;
            C.txtList.Clear();
            dataPath ??= Directory.CreateTempSubdirectory("game").FullName;
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
            Scene.Build();
            Commands.Step();
            return dataPath;
        }

        /// <summary>Quits (which saves) and starts again on the same data folder.</summary>
        public static string Restart(string dataPath)
        {
            Host.Quit();
            return Start(dataPath);
        }

        public static string Run(params string[] lines)
        {
            var output = "";
            foreach (var line in lines) output += Commands.Run(line);
            return output;
        }

        public static void Wait(float seconds) => Commands.Wait(seconds);

        /// <summary>An object under the Canvas by path, or null where a part is missing.</summary>
        public static Transform Find(string path)
        {
            var t = GameObject.Find("Canvas").transform;
            foreach (var name in path.Split('/'))
                if ((t = Commands.Find(t, name)) == null) return null;
            return t;
        }

        public static T Find<T>(string path) where T : Component => Find(path).GetComponent<T>();

        /// <summary>Starts as a player who has finished the tutorial: gifts, chests and ads run.</summary>
        public static string StartPlayed()
        {
            var dataPath = Start();
            Proxies.player.vo.newbieStep = 6;
            return Restart(dataPath);
        }
    }
}

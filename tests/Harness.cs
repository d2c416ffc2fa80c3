using System;
using System.IO;
using System.Reflection;
using DG.Tweening;
using Example;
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

        /// <summary>An object under the Canvas by path.</summary>
        public static Transform Find(string path) => GameObject.Find("Canvas").transform.Find(path);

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

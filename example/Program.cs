// The host program: does the engine's part for the game in src/. It builds the scene skeleton that the
// code cannot do without, adds Main, runs frames in real time and reads one command a line from
// standard input (see Commands). The end of input ends the run with OnApplicationQuit.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.Json;
using System.Threading;
using UnityEngine;

namespace Example
{
    public static class Scene
    {
        // The save file's password (the name of Main's first child) and salt (its Panda's tips).
        public const string Password = "harbour-ledger", Salt = "salt-of-the-sea";

        // Builds camera, EventSystem, Data, Canvas, then the object carrying Main; Main is added last.
        public static GameObject Build()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();

            var data = new GameObject("Data");
            var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "settings.json"))).RootElement;
            var ships = Fill<param.ShipData>(data, "shipData", settings);
            foreach (var ship in ships.shipList) ship.res = new Sprite { name = "ship" + ship.id };
            Fill<param.LvData>(data, "lvData", settings);
            Fill<param.VarData>(data, "varData", settings);

            var canvas = new GameObject("Canvas");
            // A screen-space canvas seen by the camera: one canvas unit is one screen pixel.
            var rect = canvas.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            rect.localScale = Vector3.one * (2 * camera.orthographicSize / Screen.height);
            canvas.AddComponent<Canvas>().worldCamera = camera;
            // The cities the sea route counts (left, top, bottom) and the language tab template.
            Vector2[] cities = { new Vector2(-430, 500), new Vector2(0, 780), new Vector2(0, 130) };
            for (int i = 0; i < cities.Length; i++)
                Child(canvas.transform, "sea/city/city" + i).GetComponent<RectTransform>().anchoredPosition = cities[i];
            Child(canvas.transform, "setup/menu/lang/tab");

            var main = new GameObject("Main");
            Child(main.transform, Password).gameObject.AddComponent<game.Panda>().tips = Salt;
            main.AddComponent<Main>();
            return main;
        }

        static T Fill<T>(GameObject data, string name, JsonElement settings) where T : MonoBehaviour
        {
            var component = Child(data.transform, name).gameObject.AddComponent<T>();
            JsonUtility.FromJsonOverwrite(settings.GetProperty(name).GetRawText(), component);
            return component;
        }

        // Finds or makes the child at a slash-separated path.
        static Transform Child(Transform parent, string path)
        {
            foreach (var name in path.Split('/'))
            {
                var next = Commands.Find(parent, name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    next.SetParent(parent, false);
                }
                parent = next;
            }
            return parent;
        }
    }

    public static class Program
    {
        public static void Main()
        {
            Commands.RealTime = true;
            Scene.Build();
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            while (!Host.quit)
            {
                if (lines.TryTake(out var line)) Console.Write(Commands.Run(line));
                else if (lines.IsCompleted) { Host.Quit(); break; }
                else Commands.Step();
            }
        }
    }
}

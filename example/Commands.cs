// The host's typed input: one command a line, run on the frame thread.
//   click <path>            a Button's onClick, else the pointer down, up and click handlers there
//   drag <face path> <path> pointer down, drag and up from a dock's ship face, dropped on the target
//   type <path> <text>      the text of an InputField
//   key F1                  a key held during the next frame
//   wait <seconds>          keeps running frames
//   show                    money and level, and each visible Text under the Canvas with its path
//   quit                    Application.Quit
// Paths are under the Canvas, e.g. buyG/buy1Btn, factory/box0/face, factory/box1/hit, sea/road; a part that
// is a number is a child index (as `show` prints it for siblings that share a name, e.g. mall rows).
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        public const float FrameTime = 1 / 30f;
        // The example paces frames in real time; the tests run them at once, each FrameTime long.
        public static bool RealTime;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double last;

        // One frame: in real time it waits for the next 1/30 s and lasts the time that really passed.
        public static void Step()
        {
            float dt = FrameTime;
            if (RealTime)
            {
                double wait = last + FrameTime - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                double now = clock.Elapsed.TotalSeconds;
                dt = (float)(now - last);
                last = now;
            }
            Host.Frame(dt);
        }

        public static void Wait(float seconds)
        {
            for (float end = Time.time + seconds - 0.001f; Time.time < end && !Host.quit;) Step();
        }

        public static string Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            try
            {
                switch (words[0])
                {
                    case "click": return Click(Get(words[1]));
                    case "drag": return Drag(Get(words[1]), Get(words[2]));
                    case "type":
                        Get(words[1]).GetComponent<InputField>().text = string.Join(' ', words[2..]);
                        return $"typed {words[1]}\n";
                    case "key":
                        Input.Press(Enum.Parse<KeyCode>(words[1], true));
                        Step();
                        return $"key {words[1]}\n";
                    case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
                    case "show": return Show();
                    case "quit": Application.Quit(); return "quit\n";
                }
                return $"unknown command: {line}\n";
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException)
            {
                return $"{e.Message}: {line}\n";
            }
        }

        static Transform Canvas => GameObject.Find("Canvas").transform;

        // A child by name, or by index where siblings share a name (Instantiate's clones), without making
        // a blank one (Transform.Find answers a missing child with a blank).
        public static Transform Find(Transform parent, string name)
        {
            if (int.TryParse(name, out int index)) return index < parent.childCount ? parent.GetChild(index) : null;
            for (int i = 0; i < parent.childCount; i++)
                if (parent.GetChild(i).name == name) return parent.GetChild(i);
            return null;
        }

        static GameObject Get(string path)
        {
            var t = Canvas;
            foreach (var name in path.Split('/'))
                if ((t = Find(t, name)) == null) throw new ArgumentException("no object " + path);
            if (!t.gameObject.activeInHierarchy) throw new ArgumentException("not active " + path);
            return t.gameObject;
        }

        static PointerEventData Pointer(GameObject target)
        {
            var camera = Camera.main;
            return new PointerEventData(EventSystem.current)
            {
                position = camera.WorldToScreenPoint(target.transform.position),
                pressEventCamera = camera,
                pointerCurrentRaycast = new RaycastResult { gameObject = target },
            };
        }

        static string Click(GameObject target)
        {
            var button = target.GetComponents<Component>().OfType<Button>().FirstOrDefault();
            if (button != null) button.onClick.Invoke();
            else
            {
                var pointer = Pointer(target);
                pointer.pointerPressRaycast = pointer.pointerCurrentRaycast;
                ExecuteEvents.Execute(target, pointer, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(target, pointer, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(target, pointer, ExecuteEvents.pointerClickHandler);
            }
            Step();
            return $"clicked {Path(target.transform)}\n";
        }

        static string Drag(GameObject face, GameObject target)
        {
            var pointer = Pointer(face);
            pointer.pointerPressRaycast = pointer.pointerCurrentRaycast;
            ExecuteEvents.Execute(face, pointer, ExecuteEvents.pointerDownHandler);
            Step();
            var to = Pointer(target);
            pointer.position = to.position;
            pointer.pointerCurrentRaycast = to.pointerCurrentRaycast;
            ExecuteEvents.Execute(face, pointer, ExecuteEvents.dragHandler);
            Step();
            ExecuteEvents.Execute(face, pointer, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(face, pointer, ExecuteEvents.endDragHandler);
            Step();
            return $"dragged {Path(face.transform)} to {Path(target.transform)}\n";
        }

        static string Show()
        {
            var player = Proxies.player;
            var s = new StringBuilder();
            s.Append($"money {player.money}  level {player.vo.lv}  exp {player.vo.exp}/{Proxies.data.lv.GetUpExp(player.vo.lv)}\n");
            // What each open dock shows (its ship's sprite, * while it trades, a gift box) and what is on the sea.
            s.Append("  docks:");
            var factory = Find(Canvas, "factory");
            for (int i = 0; i < factory.childCount; i++)
            {
                var box = factory.GetChild(i);
                if (!box.gameObject.activeInHierarchy) continue;
                var face = Find(box, "face").gameObject;
                s.Append(' ').Append(face.activeSelf ? face.GetComponent<Image>().sprite.name.Replace("(Clone)", "")
                    : Find(box, "box(Clone)") != null ? "gift" : "-");
                if (Find(box, "icon").gameObject.activeSelf) s.Append('*');
            }
            s.Append('\n').Append(Items("sea/ships")).Append(Items("sea/unload"));
            foreach (var text in Canvas.GetComponentsInChildren<Text>())
                if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
                    s.Append($"  {Path(text.transform)}: {text.text.Replace("\n", " ")}\n");
            return s.ToString();
        }

        // The active children of an object by index, e.g. "sea/ships: 0 runningShip(Clone), 2 chest(Clone)".
        static string Items(string path)
        {
            var t = Get(path).transform;
            var items = Enumerable.Range(0, t.childCount).Where(i => t.GetChild(i).gameObject.activeSelf).Select(i => i + " " + t.GetChild(i).name);
            return $"  {path}: {string.Join(", ", items)}\n";
        }

        static string Path(Transform t)
        {
            string path = Name(t);
            while ((t = t.parent) != null && t.name != "Canvas") path = Name(t) + "/" + path;
            return path;
        }

        static string Name(Transform t)
        {
            var p = t.parent;
            int index = -1, same = 0;
            for (int i = 0; p != null && i < p.childCount; i++)
            {
                if (p.GetChild(i) == t) index = i;
                if (p.GetChild(i).name == t.name) same++;
            }
            return same > 1 ? index.ToString() : t.name;
        }
    }
}

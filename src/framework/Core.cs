/*
 * Boots the shared runtime services: Init creates a persistent "core" object, starts the timer,
 * adds a child "frame" object whose MonoFrameObject drives per-frame events, and builds XLater and
 * Delay on that same object before logging device and screen details. Other code reaches these
 * through the static fields, so Init must run before anything that uses mono, delay, timer or
 * CallLater.
 */
using com.jallevia.events;
using framework.gui;
using framework.gui.events;
using framework.utils;
using UnityEngine;
using Event = com.jallevia.events.Event;

namespace framework
{
    public class Core : MonoBehaviour
    {
        public static framework.gui.MonoFrameObject mono;
        static framework.utils.XLater xLater;

        public static Delay delay;

        public static bool useDebug;

        public static Timer timer;
        public static Camera uiCamera;

        public static void Init()
        {
            // Camera.main is the camera tagged MainCamera in the current scene; the log lines
            // below read from it, so one must exist when Init runs.
            uiCamera = Camera.main;

            var core = new GameObject("core");
            core.AddComponent<Core>();
            // Keeps the object, and with it the frame child and its listeners, alive across scene
            // loads.
            DontDestroyOnLoad(core);

            timer = Timer.Init();

            Debug.Log(uiCamera.pixelHeight);

            GameObject frame = new GameObject("frame");
            frame.transform.SetParent(core.transform);

            mono = frame.AddComponent<MonoFrameObject>();
            mono.AddEventListener(MonoEvent.UPDATE, Update);

            // Both helpers take mono so their work is driven by its UPDATE events, which is why
            // mono must be assigned first.
            xLater = new XLater(mono);
            delay = new Delay(mono);

            Debug.Log(SystemInfo.deviceUniqueIdentifier);
            Debug.Log(SystemInfo.deviceName);
            Debug.Log(SystemInfo.deviceModel);
            Debug.Log("width:"+Screen.width);
            Debug.Log("height:"+Screen.height);
            Debug.Log("UIwidth:"+uiCamera.pixelWidth);
            Debug.Log("UIuiheight:"+uiCamera.pixelHeight);

            Debug.Log("===============");
        }

        static void Update(Event e)
        {
            // The else-if chain handles at most one of F1 to F4 per frame: the first key in this
            // order that went down.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F1))
            {
                managers.Proxies.player.F1();
            }
            else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F2))
            {
                managers.Proxies.player.F2();
            }
            else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F3))
            {
                managers.Proxies.player.F3();
            }
            else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F4))
            {
                managers.Proxies.player.F4();
            }
        }

        public static void CallLater(System.Action func)
        {
            xLater.CallLater(func);
        }
    }

}

/*
 * Downloads a URL with UnityWebRequest and reports the outcome as events. Load starts a coroutine
 * on Core.mono that sends a GET, or a POST when a form was given, and an UPDATE listener polls the
 * request each frame until it finishes. It then dispatches COMPLETE or ERROR and disposes the
 * request. AbLoader adds an asset bundle entry whose res is appended to the host URL.
 */
using System.Collections;
using com.jallevia.events;
using framework;
using framework.gui;
using framework.gui.events;
using UnityEngine;
using UnityEngine.Networking;
using Event = com.jallevia.events.Event;

namespace utils.loader
{
    public class AbLoader:Loader
    {
        public readonly scene.main.loading.AbItem item;
        public string res;

        /// <summary>
        /// Passing a URL to the base constructor starts the download immediately.
        /// </summary>
        public AbLoader(string resHost, scene.main.loading.AbItem item) : base(resHost + item.res)
        {
            this.item = item;
            res = item.res;
        }

        public float bytesDownloaded
        {
            get
            {
                if (www == null)
                    return 0;
                // This is an estimate from the listed bundle size, e.g. size 2048 at progress 0.5
                // gives 1024.
                return item.size * progress;
            }
        }

        public void Dispose()
        {
            www.Dispose();
        }
    }

    public class Loader : EventDispatcher
    {
        public UnityWebRequest www;

        private WWWForm data;
        private bool done;

        public string url;

        /// <summary>
        /// With a URL the request starts at once; with none, Load must be called later. Core.Init
        /// must have run, since Load uses Core.mono.
        /// </summary>
        public Loader(string pathUrl = null, WWWForm form = null)
        {
            url = pathUrl;
            data = form;
            if (url != null)
                Load();
        }

        public void Load(string pathUrl = null)
        {
            if (pathUrl != null)
                url = pathUrl;

            Debug.Log(url);
            Core.mono.AddEventListener(MonoEvent.UPDATE, Update);
            Core.mono.StartCoroutine(BeginLoad());
        }

        private IEnumerator BeginLoad()
        {
            if (data == null)
            {
                www = UnityWebRequest.Get(url);
            }
            else
            {
                www = UnityWebRequest.Post(url, data);
            }

            yield return www.SendWebRequest();
            yield return new WaitForEndOfFrame();
        }

        protected void Update(Event e)
        {
            // The listener is removed on completion, so each Load dispatches exactly one COMPLETE
            // or ERROR.
            if (www != null && www.isDone)
            {
                done = true;
                Core.mono.RemoveEventListener(MonoEvent.UPDATE, Update);
                if (www.error != null)
                {
                    framework.log.Log.C(url + "--" + www.error);
                    DispatchEvent(Event.ERROR);
                    www.Dispose();
                }
                else
                {
                    DispatchEvent(Event.COMPLETE);
                    www.Dispose();
                }
            }
        }

        public float progress
        {
            // 0 before the request exists, 1 once it is done and disposed.
            get { return done ? 1 : www == null ? 0 : www.downloadProgress; }
        }
    }
}

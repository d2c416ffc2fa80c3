/*
 * Puts a clickable chest on the road and keeps it sailing until it expires or has been clicked
 * enough times. Show loads the prefab under the given parent and attaches this component. Awake
 * schedules Dispose after chestExistTime seconds and starts the first path tween, and each
 * finished lap starts the next road, wrapping to 0. Clicks below chestClickMaxNum report the chest
 * to the callback.
 */
using framework;
using UnityEngine;
using game.model;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine.EventSystems;
using managers;
using System;
using framework.utils;

namespace game.ui
{
    public class Chest : MonoBehaviour,IPointerClickHandler
    {
        private Action<Chest> callback;
        private static GameObject _baseAni;
        /// <summary>
        /// Loaded on first read and cached in a static field, so every chest shares one reference.
        /// </summary>
        private static GameObject BaseAni
        {
            get
            {
                if(_baseAni==null)
                    _baseAni =Resources.Load("Prefab/ani/shipMoneyAni") as GameObject;
                return _baseAni;
            }
        }
        public static void Show(Transform parent, Action<Chest> callback)
        {
            // On an active object, AddComponent runs Awake at once, so callback is assigned only
            // after Awake; Awake must not use it.
            GameObject go = Instantiate(Resources.Load("Prefab/ani/chest"), parent) as GameObject;
            go.AddComponent<Chest>().callback = callback;
        }
        private int clickCount = 0;
        private RectTransform rect;
        public void Awake()
        {
            // Invoke finds Dispose by its name, so renaming that method silently stops the
            // timeout.
            Invoke("Dispose",Proxies.data.varData.chestExistTime);
            //在哪个航线出现
            Vector3 p = Proxies.road.GetRandomRoadPos();
            GetComponent<RectTransform>().anchoredPosition = p;
            // This index keys startPointDict and wpsDict in GoTween, so both need an entry for
            // every index below points.Length.
            roadid = XMath.GetRandom(0, Proxies.road.points.Length);
            rect = transform.GetComponent<RectTransform>();
            GoTween(roadid);
        }
        private int roadid = 0;
        private void GoTween(int roadid)
        {
            rect.anchoredPosition = Proxies.road.startPointDict[roadid];
            //设定路程参照
            Vector3[] wps = Proxies.road.wpsDict[roadid].ToArray();
            //计算行驶速度
            float time = Proxies.data.varData.GetRunTime(
                Proxies.data.ship.GetLowestShip().id
                )/ Proxies.data.varData.chestSpdMultiply;
            //设置路劲移动
            // Duration comes from the slowest-ranked ship's run time divided by chestSpdMultiply,
            // e.g. 20 s / 2 = a 10 s lap; a zero multiplier gives an infinite duration.
            TweenerCore<Vector3, Path, PathOptions> tween = transform
                .DOLocalPath(
                 wps,
                 time,
                 PathType.CatmullRom,
                 PathMode.Ignore, 10,
                 new Color?())
                .SetEase(Ease.Linear)
                .SetAutoKill(true)
                .SetLoops(1);
            // The tween is auto-killed, so each lap builds a new one and chains the next lap
            // through this callback.
            tween.onComplete = MoveDone;
        }

        private void MoveDone()
        {
            roadid++;
            if (roadid >= Proxies.road.points.Length)
            {
                roadid = 0;
            }
            GoTween(roadid);
        }

        public void Dispose()
        {
            callback = null;
            Destroy(gameObject);
        }

        /// <summary>
        /// With chestClickMaxNum = 3, clicks one and two invoke the callback and the third destroys
        /// the chest without invoking it; with a limit of 1 the callback never runs.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            clickCount++;
            if (clickCount >= Proxies.data.varData.chestClickMaxNum)
            {
                Dispose();
                return;
            }
            callback(this);
        }
    }
}

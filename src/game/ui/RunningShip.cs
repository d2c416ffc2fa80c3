/*
 * One pooled ship sprite that sails the road paths and unloads at the end of each path. WakeUp
 * assigns a ShipDetail and starts the tween for a road. MoveDone runs the fill bar for the unload
 * time, and FillDone, also reached by tapping the bar, advances to the next road and dispatches a
 * BUSINESS RunEvent. Tweens are built once per road, kept alive and retimed through timeScale, so
 * speed changes apply during a run. Sleep pauses and hides the ship, and Clear hands it to the
 * pool.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using managers;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using game.model;
using DG.Tweening.Core;
using managers.protobufvo;
using com.jallevia.events;
using game.events;

namespace game.ui
{
    public class RunningShip
    {
        public bool inPool = false;
        public RunningShipPool pool=null;

        public bool useFast = false;
        private TweenerCore<Vector3, Path, PathOptions>[] tweens;
        public GameObject gameObject;
        private RectTransform rect;
        private Image img;
        public managers.protobufvo.ShipDetail ship = null;
        private int roadid = 0;

        private Image fill;
        private Tweener fillAni = null;
        private TrailRenderer trail;
        private Vector2 centerPos;
        private Vector3 centerLine;
        private Vector3 angleV = Vector3.zero;
        private GameEventDispather dispatcher;
        private RunEvent runEvt;
        public int resSn=-1;

        public RunningShip(GameObject gameObject,GameObject fillObj, Vector3 centerLine
            , GameEventDispather dispatcher
            )
        {
            this.gameObject = gameObject;
            rect = gameObject.GetComponent<RectTransform>();
            img = gameObject.GetComponent<Image>();
            trail = gameObject.GetComponent<TrailRenderer>();
            trail.enabled = false;
            // One cached tween slot per road start point; FillDone wraps roadid on this same
            // length.
            tweens = new TweenerCore<Vector3, Path, PathOptions>[Proxies.road.startPointDict.Length];
            fill = fillObj.GetComponent<Image>();
            fill.gameObject.SetActive(false);
            // Pressing the fill bar ends the unload early through ClickFill.
            fill.gameObject.AddComponent<framework.gui.UIInteractiveObject>().onPointerDown = ClickFill;
            this.centerLine = centerLine;
            centerPos = new Vector2(centerLine.x,0);
            this.dispatcher = dispatcher;
            // One event object is reused for every dispatch, so a listener that keeps it sees its
            // ship overwritten on the next dispatch.
            runEvt = new RunEvent(RunEvent.BUSINESS);
            runEvt.shipItem = this;
        }

        public void Sleep()
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                var tween = tweens[i];
                tween.Pause();
            }
            fillAni.Pause();
            ship = null;
            gameObject.SetActive(false);
            fill.gameObject.SetActive(false);
        }

        public void WakeUp(ShipDetail ship, int roadid)
        {
            this.ship = ship;
            // resSn starts at -1, so the first WakeUp always copies the sprite; later wake-ups
            // copy it only when shipsn changes.
            if (resSn != ship.shipsn)
            {
                img.sprite = UnityEngine.Object.Instantiate(ship.data.res);
                resSn = ship.shipsn;
            }
            gameObject.SetActive(true);
            this.roadid = roadid;
            // RefreshSpd must run after ship and roadid are set, since it reads both.
            RefreshSpd();
            GoTween(roadid);
        }

        private void GoTween(int roadid)
        {
            rect.anchoredPosition = Proxies.road.startPointDict[roadid];
            TweenerCore<Vector3, Path, PathOptions> tween;
            // The first visit to a road builds its tween; later visits reuse it.
            if (tweens[roadid] == null)
            {
                Vector3[] wps = Proxies.road.wpsDict[roadid].ToArray();
                // The base duration of ts pairs with timeScale = speed * ts / runTime, which
                // gives a real duration of runTime / speed, e.g. a 20 s run at speed 2 takes 10 s.
                tween = gameObject.transform
               .DOLocalPath(
                wps,
                ts,
                PathType.CatmullRom,
                PathMode.Ignore, 10,
                new Color?())
               .SetEase(Ease.InOutCubic)
               .SetAutoKill(false)
               .SetLoops(1);
                tween.onComplete = MoveDone;
                tween.onUpdate = UpdatePos;
                tweens[roadid] = tween;
            }
            tween = tweens[roadid];
            //计算行驶速度
            float time = Proxies.data.varData.GetRunTime(ship.shipsn);
            // In fast mode with speedFast 2 and a 20 s run, timeScale is 2 * 1000 / 20 = 100, so
            // the 1000 s base plays in 10 s. A run time of 0 makes it infinite.
            tween.timeScale = GetSpd() * ts / time;
            //设置路劲移动
            tween.Restart();
        }

        private void UpdatePos()
        {
        }

        private void MoveDone()
        {
            // The unload bar appears at the ship's world position at the end of the path.
            fill.transform.position = gameObject.transform.position;
            if (fillAni == null)
            {
                // Unload bar over 0..1; the base of ts works as in GoTween.
                fillAni = DOTween.To(OnFillUpdate, 0, 1, ts);
                fillAni.OnComplete(FillDone);
                fillAni.SetEase(Ease.Linear);
                fillAni.SetAutoKill(false);
            }
            //计算卸货时间
            float time = Proxies.data.varData.GetUnloadTime(ship.shipsn);
            fill.gameObject.SetActive(true);
            // With speed 1 and a 5 s unload, timeScale is 1000 / 5 = 200, so the bar fills in 5 s.
            fillAni.timeScale = GetSpd() * ts / time;
            fillAni.Restart();
        }

        private void FillDone()
        {
            fill.gameObject.SetActive(false);
            roadid++;
            if (roadid >= tweens.Length)
            {
                roadid = 0;
            }
            // The next lap starts before the event goes out, so listeners see the ship already on
            // its next road.
            GoTween(roadid);
            runEvt.ship = ship;
            dispatcher.DispatchEvent(runEvt);
        }

        private void OnFillUpdate(float v)
        {
            fill.fillAmount = v;
        }
        private void ClickFill()
        {
            // Pausing first stops the running bar from completing later and calling FillDone a
            // second time.
            fillAni.Pause();
            FillDone();
        }

        private const int ts = 1000;
        public void Clear()
        {
            // pool must be set before Clear is called.
            pool.Push(this);
        }

        public void RefreshSpd()
        {
            // Fast mode depends on the remaining fast seconds; the trail shows only in fast mode.
            useFast = Proxies.player.GetFastLeftSeconds() > 0;
            //tweener速度改变
            if (tweens[roadid] != null)
            {
                float time = Proxies.data.varData.GetRunTime(ship.shipsn);
                tweens[roadid].timeScale = GetSpd() * ts / time;
            }
            if (fillAni != null)
            {
                float time = Proxies.data.varData.GetUnloadTime(ship.shipsn);
                fillAni.timeScale = GetSpd() * ts / time;
            }
            trail.enabled = useFast;
        }
        public int GetSpd()
        {
            if (useFast == false)
            {
                return Proxies.data.varData.speedNormal;
            }
            else
            {
                return Proxies.data.varData.speedFast;
            }
        }

        public void SetFillRayCast(bool b)
        {
            fill.raycastTarget = b;
        }

        public Vector2 GetFillPos()
        {
            // World position, with z dropped.
            return new Vector2(fill.transform.position.x, fill.transform.position.y);
        }
    }
}

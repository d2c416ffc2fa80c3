/*
 * Plays the merge effect over a ShipFactoryBox. MergeAniPool hands out an instance, and WakeUp
 * attaches it to the box face, restarts every DOTweenAnimation under it and schedules two timed
 * steps. At 0.6 seconds the box shows its ship and refreshes its running state, and at 1.5 seconds
 * the instance hands itself back to its pool, which hides it. Sprites are copied again only when
 * the box holds a different ship than the last one shown.
 */
using framework.gui;
using framework.utils;
using game.model;
using managers;
using UnityEngine;
using UnityEngine.UI;
using utils;
using managers.protobufvo;
using game.ui;
using DG.Tweening;

namespace game.ani
{
    /// <summary>
    /// 合并动画
    /// </summary>
    public class MergeAni
    {
        /// <summary>
        /// On each wake-up the third image is reset to this fully transparent white, while the
        /// first two start opaque.
        /// </summary>
        private static Color ALPHA = new Color(1,1,1,0);
        /// <summary>
        /// 是否在缓存池
        /// </summary>
        public bool inPool;

        /// <summary>
        /// 缓存池
        /// </summary>
        public MergeAniPool pool;

        Transform particle;
        Image img1;
        Image img2;
        Image img3;
        Transform transform;
        ShipDetail ship;
        Delay delay;
        ShipFactoryBox box;
        RectTransform rect;

        DOTweenAnimation[] anis;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MergeAni(GameObject gameObject)
        {
            transform = gameObject.transform;
            rect = gameObject.GetComponent<RectTransform>();
            particle = gameObject.transform.Find("particle");
            img1 = UnityUtils.GetChild<Image>(gameObject.transform, "ship1");
            img2 = UnityUtils.GetChild<Image>(gameObject.transform, "ship2");
            img3 = UnityUtils.GetChild<Image>(gameObject.transform, "ship3");
            delay = new Delay(gameObject.AddComponent<MonoFrameObject>());
            anis = gameObject.transform.GetComponentsInChildren<DOTweenAnimation>();
        }

        /// <summary>唤醒</summary>
        public void WakeUp(ShipFactoryBox box)
        {
            this.box = box;
            transform.SetParent(box.face.gameObject.transform);
            rect.anchoredPosition = Vector2.zero;
            transform.localScale = Vector3.one;

            // The two source images use the ship found at box.ship.shipsn minus one; for shipsn 5
            // that is GetShip(4).
            param.Ship s1 = Proxies.data.ship.GetShip((box.ship.shipsn - 1));
            // ship caches the last ShipDetail shown, so reusing the instance for the same ship
            // skips the sprite copies.
            if (ship != box.ship)
            {
                img1.sprite = UnityEngine.Object.Instantiate(s1.res);
                img2.sprite = UnityEngine.Object.Instantiate(s1.res);
                img3.sprite = UnityEngine.Object.Instantiate(box.ship.data.res);
                ship = box.ship;
            }
            foreach (var item in anis)
            {
                item.DORestart(false);
            }
            img1.color = Color.white;
            img2.color = Color.white;
            img3.color = ALPHA;

            transform.gameObject.SetActive(true);
            particle.gameObject.SetActive(true);
           
            // Clear is timed after RefreshBox, so the box is updated while the effect is still
            // visible.
            delay.SetTimeOut(Clear,1.5f);
            delay.SetTimeOut(RefreshBox, 0.6f);
            box.SetAlpha();
        }

        void RefreshBox()
        {
            box.ShowShip(box.ship,true);
            box.face.RefreshRunning();
        }

        private void Clear()
        {
            pool.Push(this);
        }

        /// <summary>休眠</summary>
        public void Sleep()
        {
            transform.gameObject.SetActive(false);
        }


    }
}

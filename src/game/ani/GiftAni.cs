/*
 * Spawns a gift box from a prefab that opens either on click or after a configured delay,
 * whichever comes first. Opening fades the box, plays particles and a sound, runs the caller's
 * callback and destroys the object two seconds later. The isClick flag and CancelInvoke keep the
 * click and the timer from opening it twice.
 */
using DG.Tweening;
using framework.gui;
using framework.utils;
using managers;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using utils;

namespace game.ani
{
    /// <summary>
    /// 获取道具动画
    /// </summary>
    public class GiftAni : MonoBehaviour,IPointerClickHandler
    {
        Action callback;
        public static void Show(Transform parent, Action callback)
        {
            // AddComponent runs Awake at once, so the callback is assigned after Awake; the Open
            // scheduled there runs later and sees it.
            GameObject giftObj = GameObject.Instantiate(Resources.Load("Prefab/ani/box"), parent) as GameObject;
            GiftAni giftAni = giftObj.AddComponent<GiftAni>();
            giftAni.callback = callback;
        }

        bool isClick;
        public void Awake()
        {
            Invoke("Open", Proxies.data.varData.aotoOpenTime);
            isClick = false;
        }


        void Open()
        {
            isClick = true;
            UnityUtils.GetChild<Image>(transform, "box").raycastTarget = false;
            transform.Find("box").GetComponent<Image>().DOColor(Color.clear, 0.5f);
            transform.Find("particl").GetComponent<ParticleSystem>().Play();
            Invoke("Sucide", 2);
            Proxies.sound.ShowSound(SoundType.open);
            callback();
        }

        void Sucide()
        {
            Destroy(gameObject);

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isClick == true)
                return;
            isClick = true;
            CancelInvoke("Open");
            Open();

        }
    }
}

/*
 * Drives a reusable floating "+ value" label with an icon. Show makes both objects visible and
 * starts a rise tween. When the rise completes it starts a fade tween, and when the fade completes
 * both objects are hidden and the done callback runs. Both tweens are built once, kept alive and
 * paused, so every Show restarts them instead of creating new ones.
 */
using DG.Tweening;
using framework.gui;
using System;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ani
{
    /// <summary>
    /// 动画是一直触发
    /// </summary>
    public class TimesAni
    {
        CanvasGroup aniG;
        Text txt;

        Tweener tweener1;
        Tweener tweener2;

        Action doneFunc;
        Transform txtT;
        Transform iconT;

        Image icon;
        RectTransform iconRect;
        RectTransform txtRect;
        RectTransform aniRect;

        public TimesAni(GameObject ani1,GameObject ani2,Action done)
        {
            doneFunc = done;
            txtT = ani2.transform;
            iconT = ani1.transform;
            icon = utils.UnityUtils.GetChild<Image>(iconT, "p");
            iconRect = icon.GetComponent<RectTransform>();
            ani1.SetActive(false);
            ani2.SetActive(false);
            aniG = utils.UnityUtils.GetChild<CanvasGroup>(txtT, "p");
            txt = UnityUtils.GetChild<Text>(aniG.transform,"txt");
            txtRect =txt.GetComponent<RectTransform>();
            aniRect = aniG.GetComponent<RectTransform>();

            // Rises to local y 50 over 0.6 seconds with whole-pixel snapping; each update
            // re-aligns the icon.
            tweener1 = aniG.transform.DOLocalMoveY(50, 0.6f, true);
            tweener1.onComplete = AniDone1;
            tweener1.onUpdate = onPosUpdate;
            tweener1.SetAutoKill(false);
            tweener1.Pause();

            // Drives a value from 1 to 0 over 0.3 seconds into OnUpdate, fading the text group and
            // the icon together.
            tweener2 = DOTween.To(OnUpdate, 1, 0, 0.3f);
            tweener2.onComplete = AniDone;
            tweener2.SetAutoKill(false);
            tweener2.Pause();
        }

        public void SetPos(Vector2 pos)
        {
            // Both objects share one world position raised by 0.1 on y.
            Vector3 posR = new Vector3(pos.x, pos.y + 0.1f , 0);
            txtT.position = posR;
            iconT.position = posR;
        }

        public void Show(string str)
        {
            aniG.alpha = 1;
            txt.text = "+    " + str;
            txtT.gameObject.SetActive(true);
            iconT.gameObject.SetActive(true);
            tweener1.Restart();
        }

        private void AniDone1()
        {
            tweener2.Restart();
        }

        /// <summary>
        /// The icon sits 28 units right of the text's left edge: for text 120 wide its x is -60 +
        /// 28 = -32, and its y copies the group's current y.
        /// </summary>
        private void onPosUpdate()
        {
            //在移动过程中调整图标位置
            iconRect.anchoredPosition = new Vector2(-txtRect.sizeDelta.x / 2 + 28, aniRect.anchoredPosition.y);
        }



        private void OnUpdate(float pnewvalue)
        {
            aniG.alpha = pnewvalue;
            icon.color = new Color(1, 1, 1, pnewvalue);
        }

        private void AniDone()
        {
            txtT.gameObject.SetActive(false);
            iconT.gameObject.SetActive(false);
            // Restores full icon alpha after the fade so the next Show starts visible; the group
            // alpha is reset in Show.
            icon.color = Color.white;
            doneFunc();
        }

    }
}

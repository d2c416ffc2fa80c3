/*
 * Speed-up button with a countdown. While fast mode runs, the button is disabled, its animation is
 * paused and the text shows the remaining fast time, updated by a timer on a MonoFrameObject added
 * to the button. SpeedNormal restores the clickable state and stops the timer.
 */
using System;
using DG.Tweening;
using framework.gui;
using framework.utils;
using managers;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui
{

public class SpdBtnUI
{
    private Action clickAct;
    private Transform transform;
    private Text txt;
    private Transform cdBg;
    private XTimer timer;
    private Button btn;
    private Transform videoBar;
    private DOTweenAnimation btnAni;

    public SpdBtnUI(Transform btnT, Text text, Action act)
    {
        clickAct = act;
        transform = btnT;
        btn = transform.GetChild<Button>("btn");
        this.btn.onClick.AddListener(Clickbtn);
        btnAni = this.btn.GetComponent<DOTweenAnimation>();
        videoBar = this.btn.transform.Find("video");
        cdBg = transform.Find("cdBg");
        txt = text;

        MonoFrameObject monoFrameObject = transform.gameObject.AddComponent<MonoFrameObject>();

        timer = new XTimer(monoFrameObject, 1000, OnTimer);
    }

    private void Clickbtn()
    {
        clickAct.Invoke();
    }

    public void SpeedFast()
    {
        cdBg.gameObject.SetActive(true);
        txt.gameObject.SetActive(true);
        videoBar.gameObject.SetActive(false);
        btn.interactable = false;

        // Restarting and then pausing leaves the animation at its start while the button is
        // disabled.
        btnAni.DORestart();
        btnAni.DOPause();

        // Fills the text at once instead of waiting for the first tick.
        OnTimer();
        timer.Start();
    }

    public void SpeedNormal()
    {
        cdBg.gameObject.SetActive(false);
        txt.gameObject.SetActive(false);
        videoBar.gameObject.SetActive(true);
        btn.interactable = true;

        btnAni.DORestart();
        btnAni.DOPlay();
        timer.Stop();
    }

    private void OnTimer()
    {
        int num = Proxies.player.GetFastLeftSeconds();

        // Negative remaining time shows as 0:00.
        if (num <= 0)
        {
            num = 0;
        }

        txt.text = mmss(num);
    }

    public static string mmss(int second)
    {
        // Minutes are not padded, seconds are: 125 gives 2:05 and 3600 gives 60:00.
        string str1 = string.Format("{0:0}", Mathf.FloorToInt((float) second/60));
        string str2 = string.Format("{0:00}", second%60);
        return str1 + ":" + str2;
    }

    public void SetActive(bool bl)
    {
        transform.gameObject.SetActive(bl);
        // The text is a separate object, so it is toggled along with the button.
        txt.gameObject.SetActive(bl);
    }
}
}

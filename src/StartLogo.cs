/*
 * After the Delay time-out of 2, fades the logo's CanvasGroup from 1 to 0 over one second with
 * DOTween and then destroys it.
 */
using UnityEngine;
using framework.gui;
using UnityEngine.UI;
using framework.utils;
using DG.Tweening;

public class StartLogo : MonoFrameObject
{
    CanvasGroup cg;

    void Start()
    {
        Delay d = new Delay(this);
        d.SetTimeOut(Done, 2f);
    }
        
    void Done()
    {
        cg = gameObject.GetComponent<CanvasGroup>();

        float v = 1;
        // The tween drives the local v, and onUpdate copies it into cg.alpha on every step.
        var tween = DOTween.To((()=> v), x => v=x, 0, 1);
        tween.onUpdate = () => cg.alpha = v;
        tween.onComplete = () => Destroy(gameObject);
    }
}

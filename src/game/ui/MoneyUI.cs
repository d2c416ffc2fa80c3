/*
 * Animates a money label from its shown amount to a new one and pulses its scale. One reusable
 * tweener counts 0 to 60 over a second. OnUpdate shows the interpolated amount, and UpdateDone
 * commits the target and resets aniM.
 */
using UnityEngine;
using UnityEngine.UI;
using utils;
using DG.Tweening;
using DG.Tweening.Core;

namespace game.ui
{
    public class MoneyUI
    {
        private Value money = 0;
        private Value goMoney = 0;
        private Value aniM = 0;
        private DOTweenAnimation scaleAni;
        private Text txt;
        public MoneyUI(Transform transform)
        {
            scaleAni = transform.gameObject.GetComponent<DOTweenAnimation>();
            txt = transform.GetChild<Text>("txt");
        }
        public void Init(Value v)
        {
            money = v;
            txt.text = money.ValueString;
        }
        private Tweener numAni = null;
        public void Update(Value updateV)
        {
            scaleAni.DORestart();
            goMoney.SetValue(updateV);
            // A nonzero aniM means an earlier run is still going, so the new run starts from the
            // amount on screen rather than jumping back.
            if(aniM!=0) money.SetValue(aniM);
            if (numAni == null)
            {
                //播放数字改变动画
                numAni = DOTween.To(OnUpdate, 0, 60, 1f);
                numAni.OnComplete(UpdateDone);
                numAni.SetEase(Ease.OutExpo);
                // Auto-kill is off so the same tweener can be restarted on every update.
                numAni.SetAutoKill(false);
            }
            numAni.Restart(true);
        }

        private void UpdateDone()
        {
            money.SetValue(goMoney);
            txt.text = money.ValueString;
            aniM = 0;
        }

        private void OnUpdate(float v)
        {
            // With money 100, goMoney 400 and v = 30, this shows 100 + 300 * 0.5 = 250.
            aniM = money + (goMoney - money) * (v / 60);
            txt.text = aniM.ValueString;
        }
    }
}

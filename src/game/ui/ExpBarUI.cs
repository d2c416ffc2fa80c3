/*
 * Keeps the level label, experience bar and running-ship indicator in step with player data. The
 * constructor records the bar's full width. Init and UpdateExp size the bar as exp divided by the
 * level's required exp, and Init and UpdateLv also refresh the seat text.
 */
using game.model;
using UnityEngine;
using UnityEngine.UI;
using managers;
using DG.Tweening;

namespace game.ui
{
    public class ExpBarUI
    {
        private Text lvTxt; 
        private Text addTxt;
        public ExpBarUI(Text lvTxt, RectTransform expT,Text addTxt,ParticleSystem eft)
        {
            this.addTxt = addTxt;
            this.lvTxt = lvTxt;
            exp = expT;
            fullEft = eft;
            // Read once here, so the bar must be at full width when this object is built.
            totalW = exp.sizeDelta.x;
        }

        private RectTransform exp;
        private float totalW;
        private ParticleSystem fullEft;

        public void Init()
        {
            lvTxt.text = Proxies.player.vo.lv.ToString();
            int upExp=Proxies.data.lv.GetUpExp(Proxies.player.vo.lv);
            exp.sizeDelta= new Vector2(
                totalW * Proxies.player.vo.exp / upExp
                , exp.sizeDelta.y);
            UpdateRunning();
        }
        public void UpdateLv()
        {
            lvTxt.text = Proxies.player.vo.lv.ToString();
            UpdateRunning();
        }
        public void UpdateExp()
        {
            int upExp = Proxies.data.lv.GetUpExp(
                Proxies.player.vo.lv
                );
            float scale = Proxies.player.vo.exp * 1F / upExp;
            // A full or overflowing bar shows empty: exp 120 of upExp 100 gives 1.2, which becomes
            // 0.
            if (scale >= 1) scale = 0;
            Vector2 v = new Vector2(totalW * scale, exp.sizeDelta.y);
            exp.DOSizeDelta(v, 1f).SetEase(Ease.OutExpo);
        }

        public void UpdateRunning()
        {
            int sNum = Proxies.player.GetRunningSeats();
            int rNum = Proxies.player.GetRunningShipNum();
            // All seats busy shows the bonus, e.g. fullPlus 0.25 gives "+25%" and plays the
            // effect; otherwise 3 ships in 5 seats reads "3/5".
            if (sNum <= rNum)
            {
                addTxt.text = "+" + Mathf.RoundToInt(Proxies.data.varData.fullPlus * 100) + "%";
                fullEft.Play(true);
            }
            else
            {
                addTxt.text = rNum + "/" + sNum;
                fullEft.Stop(true);
            }
        }
    }
}

/*
 * Level-up panel that shows its rewards: a newly opened slot, a free running seat, or, when
 * neither applies, a money award for the current level. The award is paid only when the panel is
 * closed. Closing also starts AddSeatsAni on the opened slot, whose bg stays hidden from Show
 * until that effect ends. The share button appears only for Facebook sign-ins.
 */
using framework;
using framwork.cc;
using game.ani;
using plat;
using UnityEngine;
using UnityEngine.UI;
using managers;
using utils;

namespace game.ui.panels
{
    public class LvUpUI
    {
        private Transform transform;

        private LocalTextFiled nameTxt;

        private Transform seat;

        private Transform ship;
        private Transform money;

        private ShipFactoryBox openBox;
        private Text numTxt;
        private Text moneyTxt;
        private bool useMoney;
        private Text shardTxt;
        private Button shardBtn;


        public LvUpUI(Transform transform)
        {
            this.transform = transform;
            Button btn = transform.GetChild<Button>("btn");
            btn.onClick.AddListener(this.ClickClose);

            nameTxt = transform.Find("nameTxt").gameObject.AddComponent<LocalTextFiled>();
            seat = transform.Find("group/seat");
            ship = transform.Find("group/ship");
            money = transform.Find("money");

            moneyTxt = money.GetChild<Text>("moneyTxt");
            numTxt = ship.GetChild<Text>("numTxt");

            shardTxt = transform.GetChild<Text>("shardTxt");
            shardBtn = transform.GetChild<Button>("shardBtn");
            shardBtn.onClick.AddListener(ClickShare);
            shardTxt.gameObject.AddComponent<LocalTextFiled>().SetText("分享");
        }

        private void ClickShare()
        {   
            Proxies.plat.Share(C.c("成功升级解锁船位，赚钱更快了！"));
        }

        public void Show(ShipFactoryBox openBox)
        {
            bool isFace = Proxies.player.vo.signPlat ==PlatPlugins.signFacebook;
            this.shardBtn.gameObject.SetActive(isFace);
            this.shardTxt.gameObject.SetActive(isFace);
            

            this.openBox = openBox;
            if (openBox != null)
            {
                openBox.img.gameObject.SetActive(false);
            }

            bool showUnLockSeat = false;
            bool showUnLockShip = false;

            if (openBox != null)
            {
                showUnLockSeat = true;
            }


            // The ship part shows while running seats are below the level's runShipMax, for
            // example 3 seats against a max of 5.
            if (Proxies.player.GetRunningSeats() < Proxies.data.lv.runShipMax)
            {
                showUnLockShip = true;
            }

            // Money is only the fallback: with a slot or a seat to show, no award is paid. For
            // example, openBox null and seats at the max gives useMoney true.
            useMoney = !showUnLockSeat && !showUnLockShip;

            if (useMoney)
            {
                Value add = Proxies.player.GetUpAward(Proxies.player.vo.lv);
                this.moneyTxt.text = add.ToString();
            }

            money.gameObject.SetActive(useMoney);
            seat.gameObject.SetActive(showUnLockSeat);
            ship.gameObject.SetActive(showUnLockShip);

            nameTxt.SetText(C.c("等级提升"));
            this.transform.gameObject.SetActive(true);

            if (showUnLockShip)
            {
                // Shown as running ships over running seats, for example 2/3.
                this.numTxt.text = Proxies.player.GetRunningShipNum() + "/" + Proxies.player.GetRunningSeats();
            }
        }

        void ClickClose()
        {
            if (useMoney)
            {
                // The award is computed again on close from the current level, not taken from the
                // displayed text.
                Value add = Proxies.player.GetUpAward(Proxies.player.vo.lv);
                Proxies.player.AddMoney(add);
            }

            this.transform.gameObject.SetActive(false);
            if (openBox != null)
            {
                new AddSeatsAni(openBox);
                // Cleared so a second close cannot start the effect twice.
                openBox = null;
            }
        }
    }
}

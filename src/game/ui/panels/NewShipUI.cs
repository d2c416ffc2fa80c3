/*
 * Panel with two modes. ShowUnlock displays the ship named by maxComboShipId with a single button
 * that closes. ShowAdUp offers a free upgrade from ship shipsn-1 to shipsn, paid for by a rewarded
 * ad. The constructor subscribes Rewarded to the ads proxy, so each UPSHIP reward calls AdUp with
 * the last offered ship and closes the panel.
 */
using framework;
using framwork.cc;
using game.ani;
using managers;
using managers.events;
using param;
using plat;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui.panels
{
    public class NewShipUI
    {
        private Image shipImg;
        private Image ship2Img;


        private LocalTextFiled nameTxt;
        private Button closeBtn;
        private Transform transform;
        private Button btn1;
        private Button btn2;
        /// <summary>
        /// Ship number from the last ShowAdUp; Rewarded uses it when the ad reward arrives, after
        /// the click.
        /// </summary>
        private int adUpShip;
        private Text shardTxt;
        private Button shardBtn;

        public NewShipUI(Transform transform)
        {
            this.transform = transform;
            this.shipImg = transform.GetChild<Image>("ship");
            this.ship2Img = transform.GetChild<Image>("ship2");

            nameTxt = transform.Find("nameTxt").gameObject.AddComponent<LocalTextFiled>();

            this.closeBtn = transform.GetChild<Button>("closeBtn");
            this.closeBtn.onClick.AddListener(ClickClose);

            btn1 = transform.GetChild<Button>("btn1");
            btn2 = transform.GetChild<Button>("btn2");

            btn2.transform.Find("txt").gameObject.AddComponent<LocalTextFiled>().SetText(C.c("免费升级"));

            btn1.onClick.AddListener(ClickBtn1);
            btn2.onClick.AddListener(ClickBtn2);

            // Subscribed once for the panel's lifetime; the handler filters by award type because
            // OfflineProfitUI listens to the same event name.
            Proxies.ads.AddEventListener("得到奖励", this.Rewarded);

            shardTxt = transform.GetChild<Text>("shardTxt");
            shardBtn = transform.GetChild<Button>("shardBtn");
            shardBtn.onClick.AddListener(ClickShare);
            shardTxt.gameObject.AddComponent<LocalTextFiled>().SetText("分享");
        }

        private void ClickShare()
        {   
            Proxies.plat.Share(C.c("我又成功解锁一只新船！"));
        }

        public void ShowUnlock()
        {
            bool isFace = Proxies.player.vo.signPlat ==PlatPlugins.signFacebook;
            this.shardBtn.gameObject.SetActive(isFace);
            this.shardTxt.gameObject.SetActive(isFace);

            Ship ship = Proxies.data.ship.GetShip(Proxies.player.vo.maxComboShipId);
            shipImg.sprite = ship.res;
            this.transform.gameObject.SetActive(true);
            this.ship2Img.gameObject.SetActive(false);
            this.btn1.gameObject.SetActive(true);
            this.btn2.gameObject.SetActive(false);

            // No close button in this mode; btn1 is the only way out.
            this.closeBtn.gameObject.SetActive(false);
            nameTxt.SetText(C.c("解锁新船"));
        }

        public void ShowAdUp(int shipsn)
        {
            // Sharing is hidden in this mode whatever the platform.
            this.shardBtn.gameObject.SetActive(false);
            this.shardTxt.gameObject.SetActive(false);
            adUpShip = shipsn;

            Ship ship = Proxies.data.ship.GetShip(shipsn);
            shipImg.sprite = ship.res;

            // The previous ship is shown beside the offered one, so shipsn needs a predecessor:
            // offering 5 shows 4 next to 5.
            Ship ship2 = Proxies.data.ship.GetShip(shipsn-1);
            ship2Img.sprite = ship2.res;

            this.ship2Img.gameObject.SetActive(true);

            this.transform.gameObject.SetActive(true);
            this.btn1.gameObject.SetActive(false);
            this.btn2.gameObject.SetActive(true);

            this.closeBtn.gameObject.SetActive(true);
            nameTxt.SetText(C.c("免费升级"));
        }

        void ClickBtn1()
        {
            ClickClose();
        }

        void ClickBtn2()
        {
            // Only asks for the ad; the upgrade itself happens in Rewarded.
            Proxies.ads.ShowRewardAd(AwardType.UPSHIP);
        }

        private void Rewarded(com.jallevia.events.Event e)
        {
            AdsEvent ev = e as AdsEvent;
            // Rewards of other types, such as OFFLINE, are ignored here.
            if (ev.awardType == AwardType.UPSHIP)
            {
                Proxies.player.AdUp(this.adUpShip);
                this.ClickClose();
            }
        }

        void ClickClose()
        {
            this.transform.gameObject.SetActive(false);
        }
    }
}

/*
 * Controls one row of the ship shop: the ship image, a second ship image found through
 * GetShipByBuyId, level text, price, and buy and ad buttons. MallUI builds the rows and calls
 * ShowLock on each with the highest unlocked ship id. ShowLock chooses between the locked and the
 * buyable layout, and for the on-sale ship ShowAd works out a discounted price. After the reward
 * ad, MallUI calls ShowAdPrice, which shows the price stored by ShowAd, so ShowAd has to run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using framework.gui;
using utils;
using param;
using framework.utils;
using com.jallevia.events;
using System.Linq;
using UnityEngine.EventSystems;


namespace game.ui.mall
{
    public class MallItem
    {
        UnityEngine.UI.Image shipFace;
        UnityEngine.UI.Image lockFace;
        public Ship ship;
        Transform lockBtn;
        Button buyBtn;
        Text lvTxt;
        Text moneyTxt;
        Text adTxt;
        Button adBtn;
        Image lv;
        /// <summary>
        /// Discounted price set by ShowAd and read by ShowAdPrice.
        /// </summary>
        Value price;

        public MallItem(Transform group, Transform txtT, Transform shipT, Ship ship)
        {
            shipFace = UnityUtils.GetChild<Image>(shipT, "ship");
            lockFace = UnityUtils.GetChild<Image>(shipT, "shipLock");
            lv = UnityUtils.GetChild<Image>(shipT, "lv");

            lvTxt = UnityUtils.GetChild<Text>(txtT, "lvTxt");
            moneyTxt = UnityUtils.GetChild<Text>(txtT, "moneyTxt");
            adTxt = UnityUtils.GetChild<Text>(txtT, "adTxt");

            shipFace.sprite = UnityEngine.Object.Instantiate(ship.res);
            // When GetShipByBuyId finds nothing, the lock image falls back to the last ship in
            // shipList and the level text to "?".
            Ship shipBuy = managers.Proxies.data.ship.GetShipByBuyId(ship.id);
            if (shipBuy != null)
            {
                lockFace.sprite = UnityEngine.Object.Instantiate(shipBuy.res);
                lvTxt.text = shipBuy.id.ToString();
            }
            else
            {
                lockFace.sprite = UnityEngine.Object.Instantiate(managers.Proxies.data.ship.shipList[managers.Proxies.data.ship.shipList.Count - 1].res);
                lvTxt.text = "?";
            }
            // Looks up the level badge by name with a two-digit id, so id 7 gives shipNO_07;
            // FirstOrDefault leaves the sprite null if no name matches.
            lv.sprite = Resources.LoadAll<Sprite>("ship").FirstOrDefault(sprite => sprite.name == "shipNO_" + ship.id.ToString("00"));
            lockBtn = group.Find("lockBtn");
            buyBtn = UnityUtils.GetChild<Button>(group, "buyBtn");
            adBtn = UnityUtils.GetChild<Button>(group, "adBtn");
            buyBtn.onClick.AddListener(ClickBuy);
            adBtn.onClick.AddListener(ClickAd);
            adTxt.gameObject.SetActive(false);
            adBtn.gameObject.SetActive(false);
            this.ship = ship;

        }

        /// <summary>
        /// 设置解锁状态
        /// </summary>
        /// <param name="unLockId"></param>
        public void ShowLock(int unLockId)
        {
            // Ships with an id above maxComboShipId are tinted black, whatever their lock state.
            shipFace.color = ship.id <= managers.Proxies.player.vo.maxComboShipId? Color.white : Color.black;
            // Rows with an id up to unLockId get the buy layout and the others the lock layout;
            // with unLockId 3, ids 3 and below are buyable.
            if (ship.id <= unLockId)
            {
                buyBtn.gameObject.SetActive(true);
                moneyTxt.gameObject.SetActive(true);

                lockFace.gameObject.SetActive(false);
                lockBtn.gameObject.SetActive(false);
                lvTxt.gameObject.SetActive(false);
                // Only the one ship on sale shows the ad offer; every other unlocked row hides it and
                // shows its normal price.
                if(ship.id == managers.Proxies.player.vo.onSaleShip)
                   ShowAd();
                else
                {
                   adBtn.gameObject.SetActive(false);
                   adTxt.gameObject.SetActive(false);
                   RefreshMoney();
                }
            }
            else
            {
                buyBtn.gameObject.SetActive(false);
                moneyTxt.gameObject.SetActive(false);
                lockFace.gameObject.SetActive(true);
                lockBtn.gameObject.SetActive(true);
                lvTxt.gameObject.SetActive(true);
            }
        }

        

        public void ShowAd()
        {
            int num = managers.Proxies.player.vo.onSaleRandomNum;
            float discount;
            // onSaleRandomNum picks the tier: below 20 halves the price, 20 to 49 keeps 0.2 of it,
            // and 50 or more makes it zero. For num 30 and a price of 1000, the stored price is
            // 1000 * (1 - 0.8) = 200.
            if (num < 20)
            {
                discount = 0.5f;
                adTxt.text = "-50%";
            }
            else if (num < 50)
            {
                discount = 0.8f;
                adTxt.text = "-80%";
            }
            else
            {
                discount = 1;
                adTxt.text = "FREE!";
            }

            price = managers.Proxies.player.GetShipPrice(ship.id);

            price = price * (1 - discount);

            // Once the ad has been watched, the discount shows at once; otherwise the ad button
            // and label stay visible until a reward arrives.
            if (managers.Proxies.player.vo.onSaleAdWatched == true)
            {
                ShowAdPrice();
            }
            else
            {
                adBtn.gameObject.SetActive(true);
                adTxt.gameObject.SetActive(true);

            }
        }

        
        void ClickAd()
        {
            managers.Proxies.ads.ShowRewardAd(managers.AwardType.ONSALE);
        }

        public void ShowAdPrice()
        {
            moneyTxt.text = price.ToString().SetColor("#EC0000");
            adBtn.gameObject.SetActive(false);
            adTxt.gameObject.SetActive(false);
        }

        void ClickBuy()
        {
            // The price text is refreshed only when BuyShip reports success.
            if (managers.Proxies.player.BuyShip(ship.id))
                RefreshMoney();
        }

        public void RefreshMoney()
        {
            moneyTxt.text = managers.Proxies.player.GetShipPrice(ship.id).ToString();
        }
    }
}

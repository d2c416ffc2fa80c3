/*
 * Builds and runs the ship shop window. The constructor clones the first template row into one row
 * per entry in shipList, stacked 237 units apart, and grows the scroll content to fit; each row is
 * a MallItem. Show refreshes the on-sale data, redraws every row and subscribes to the ads reward
 * and money events. Close removes both listeners and hides the window, so each Show needs a
 * matching Close.
 */
using UnityEngine;
using UnityEngine.UI;
using framework.gui;
using utils;
using param;
using framework.utils;
using com.jallevia.events;
using System.Collections.Generic;
using managers.events;

namespace game.ui.mall
{
    /// <summary>
    /// 船的样式
    /// </summary>

    public class MallUI
    {
        /// <summary>
        /// Vertical distance between rows in the scroll content.
        /// </summary>
        private const int spY = 237;
        private Transform transform;
        RectTransform contentRect;
        List<MallItem> itemList;
        Text moneyTxt;
        public MallUI(Transform transform)
        {
            this.transform = transform;
            UnityUtils.GetChild<Button>(transform, "closeBtn").onClick.AddListener(Close);
            moneyTxt = UnityUtils.GetChild<Text>(transform, "moneyTxt");
            contentRect = UnityUtils.GetChild<RectTransform>(transform, "shipGroup/view/content");

            // A row is split over three parallel groups (buttons, texts, ship images). Each group
            // has its template as first child, and every clone stays in its group.
            RectTransform grouprf = contentRect.Find("group").GetChild(0).GetComponent<RectTransform>();
            RectTransform txtGroupRf = contentRect.Find("txtGroup").GetChild(0).GetComponent<RectTransform>();
            RectTransform shipGroupRf = contentRect.Find("shipGroup").GetChild(0).GetComponent<RectTransform>();

            int unLockId = managers.Proxies.player.GetUnLockShipId();
            int num = managers.Proxies.data.ship.shipList.Count;
            itemList = new List<MallItem>(num);
            MallItem item = new MallItem(grouprf, txtGroupRf, shipGroupRf, managers.Proxies.data.ship.shipList[0]);
            item.ShowLock(unLockId);
            itemList.Add(item);
            // Row 0 reuses the templates, so cloning starts at index 1; row i is offset by -237 *
            // i, so row 3 sits 711 units below the template.
            for (int i = itemList.Count; i < num; i++)
            {
                RectTransform groupObj = UnityEngine.Object.Instantiate(grouprf, grouprf.parent);
                RectTransform txtObj = UnityEngine.Object.Instantiate(txtGroupRf, txtGroupRf.parent);
                RectTransform shipObj = UnityEngine.Object.Instantiate(shipGroupRf, shipGroupRf.parent);
                groupObj.anchoredPosition = groupObj.anchoredPosition.Offset(0, -spY * i);
                txtObj.anchoredPosition = txtObj.anchoredPosition.Offset(0, -spY * i);
                shipObj.anchoredPosition = shipObj.anchoredPosition.Offset(0, -spY * i);
                item = new MallItem(groupObj, txtObj, shipObj, managers.Proxies.data.ship.shipList[i]);
                item.ShowLock(unLockId);
                itemList.Add(item);
            }

            // Offsets the content height by num * 237; with 10 ships that is 2370.
            contentRect.sizeDelta = contentRect.sizeDelta.Offset(0, num * spY);

        }




        public void Show()
        {
            managers.Proxies.ads.AddEventListener("得到奖励", Rewarded);
            // UpdateOnSale runs before RefreshItems so ShowLock reads the current on-sale ship and
            // random number.
            managers.Proxies.player.UpdateOnSale();
            managers.Proxies.sound.ShowSound(managers.SoundType.window);      
            transform.gameObject.SetActive(true);
            RefreshItems();
            managers.Proxies.player.AddEventListener("更新票子", UpdateMoney);
            moneyTxt.text = managers.Proxies.player.money.ToString();
        }

        void UpdateMoney(com.jallevia.events.Event obj)
        {
            moneyTxt.text = managers.Proxies.player.money.ToString();
        }

        void RefreshItems()
        {
            int unLockId = managers.Proxies.player.GetUnLockShipId();
            foreach (MallItem item in itemList)
            {
                item.ShowLock(unLockId);
            }
        }

        private void Rewarded(com.jallevia.events.Event e)
        {
            // Only ONSALE rewards matter here; the row whose id equals onSaleShip switches to its
            // discounted price, and the search stops.
            if ((e as AdsEvent).awardType == managers.AwardType.ONSALE)
                foreach (MallItem item in itemList)
                {
                    if (item.ship.id == managers.Proxies.player.vo.onSaleShip)
                    {
                        item.ShowAdPrice();

                        break;
                    }
                }
                  
        }

        public void Close()
        {
            managers.Proxies.ads.RemoveEventListener("得到奖励", Rewarded);
            managers.Proxies.player.RemoveEventListener("更新票子", UpdateMoney);
            transform.gameObject.SetActive(false);

        }
    }
}

/*
 * Offline-earnings panel. Show stores the amount, and closing pays it once. The double button asks
 * for a rewarded ad, whose OFFLINE reward pays twice the amount and then closes. Close resets the
 * stored amount to 0, which keeps a later close from paying again.
 */
using framework;
using framwork.cc;
using game.ani;
using game.model;
using managers;
using managers.events;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui.panels
{
public class OfflineProfitUI
{

    private Transform transform;

    private Text moneyTxt;
    private Text nameTxt;
    private Value addV;

    public OfflineProfitUI(Transform transform)
    {
        this.transform = transform;
        moneyTxt = transform.GetChild<Text>("moneyTxt");
        nameTxt = transform.GetChild<Text>("nameTxt");
        Button btn = transform.GetChild<Button>("closeBtn");
        btn.onClick.AddListener(this.ClickClose);

        nameTxt.gameObject.AddComponent<LocalTextFiled>().SetText(C.c("离线收益"));


        Button btn2 = transform.GetChild<Button>("btn2");

        btn2.onClick.AddListener(this.ClickDouble);
        Proxies.ads.AddEventListener("得到奖励", Rewarded);

    }

    public void Show(Value v)
    {
        this.addV = v;
        this.moneyTxt.text = v.ToString();
        this.transform.gameObject.SetActive(true);
    }

    void Close()
    {
        this.addV = 0;
        this.transform.gameObject.SetActive(false);
    }

    void ClickClose()
    {
        if (addV > 0)
        {
            Proxies.player.AddMoney(addV);
        }

        Close();
    }

    private void Rewarded(com.jallevia.events.Event e)
    {
        AdsEvent ev = e as AdsEvent;
        if (ev.awardType == AwardType.OFFLINE)
        {
            if (addV > 0)
            {
                // For example, 500 stored pays 1000 here, instead of the 500 the close button
                // would pay.
                Proxies.player.AddMoney(addV*2);
            }

            // Close, and with it the reset of addV, runs later through Core.CallLater rather than
            // inside this handler.
            Core.CallLater(this.Close);
        }
    }

    void ClickDouble()
    {
        Proxies.ads.ShowRewardAd(AwardType.OFFLINE);

    }
}
}

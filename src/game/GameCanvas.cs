/*
 * Builds the main screen from the canvas's children and wires it up. The constructor first makes
 * one view object per panel and hides the popups. It then subscribes handlers to the player, the
 * drag dispatcher, the platform and the ads. Last, it brings every view up to the loaded state.
 * Most player events are PlayerEvents whose boxid, box, ship and money fields name what changed,
 * and the handlers forward these to the docks, the sea route, the flying ship faces or the money
 * pop-ups. Saving runs on both the quit and the ON_DEAD events of the added MonoEventObject.
 */
using framework;
using framework.gui;
using framework.gui.canvas;
using framework.gui.events;
using framework.utils;
using game.events;
using game.model;
using game.ui;
using game.ui.mall;
using game.ui.panels;
using managers;
using managers.events;
using UnityEngine;
using UnityEngine.UI;
using utils;
using Event = com.jallevia.events.Event;

namespace game
{
    /// <summary>
    /// 主界面: builds every panel from the children of the canvas and joins them to the player,
    /// the ads and the drag dispatcher.
    /// </summary>
    public class GameCanvas : MyCanvas
    {
        MoneyUI moneyUI;
        ExpBarUI expBar;
        SpdBtnUI spdBtn;
        SetupUI setup;
        MallUI mall;
        LvUpUI lvUp;
        NewShipUI newShip;
        OfflineProfitUI offline;
        SigninUI signin;
        Fcm fcm;
        RecycleBtn recycle;
        ShipRoadPanel roadPanel;
        ShipFactoryPanel factory;
        FlyFaceManager flyFace;
        TimesMoneyAniPool timesMoney;
        NewbieCanvas newbie;
        GameEventDispather dispatcher;
        Transform buyBtn;
        Text priceTxt;
        Text alertTxt;
        int alertNum;
        GameObject blocker;

        public GameCanvas(GameObject canvas) : base(canvas)
        {
            mono = gameObject.AddComponent<MonoEventObject>();
            // Both events save, so progress is written whichever of the two arrives.
            mono.AddEventListener(MonoEvent.APPLICATION_QUIT, Save);
            mono.AddEventListener(MonoEvent.ON_DEAD, Save);
            // The dispatcher's root is this canvas rect; the factory later converts drop points
            // into its local space.
            dispatcher = new GameEventDispather(transform as RectTransform);

            moneyUI = new MoneyUI(transform.Find("money"));
            expBar = new ExpBarUI(transform.GetChild<Text>("exp/lvTxt"), transform.GetChild<RectTransform>("exp/bar"),
                transform.GetChild<Text>("exp/addTxt"), transform.GetChild<ParticleSystem>("exp/eft"));
            spdBtn = new SpdBtnUI(transform.Find("spdBtn"), transform.GetChild<Text>("spdBtn/cdTxt"), ClickSpd);
            setup = new SetupUI(transform.Find("setup"));
            mall = new MallUI(transform.Find("mall"));
            lvUp = new LvUpUI(transform.Find("lvUp"));
            newShip = new NewShipUI(transform.Find("newShip"));
            offline = new OfflineProfitUI(transform.Find("offline"));
            signin = new SigninUI(transform.Find("signin"));
            fcm = new Fcm(transform.Find("fcm"));
            // These start hidden whatever the scene holds; each is shown later by its own trigger:
            // the mall button, a level up, a merge or unlock, an offline profit, the sign-in
            // request, an alert or a speed-up ad.
            foreach (var name in new[] { "mall", "lvUp", "newShip", "offline", "signin", "alert", "blocker" })
                transform.Find(name).gameObject.SetActive(false);
            // The factory compares a drop's hit object with this button's object to decide on
            // recycling.
            recycle = transform.Find("recycleBtn").gameObject.AddComponent<RecycleBtn>();
            // The route and the fly-face manager are built before the factory, because its
            // constructor takes both and already places the saved ships in their docks.
            roadPanel = new ShipRoadPanel(transform.Find("sea/city"), transform.Find("sea/road"),
                transform.Find("sea/ships"), transform.Find("sea/unload"), dispatcher);
            flyFace = new FlyFaceManager(dispatcher.root, dispatcher, transform.Find("fly"));
            factory = new ShipFactoryPanel(transform.Find("factory"), dispatcher, flyFace, roadPanel, recycle);
            timesMoney = new TimesMoneyAniPool(transform.Find("moneyAni"), transform.Find("timesAni"));
            newbie = gameObject.AddComponent<NewbieCanvas>();
            // Its position is where a bought ship's face starts flying from in BuyShip.
            buyBtn = transform.Find("buyG/buy1Btn");
            buyBtn.GetComponent<Button>().onClick.AddListener(ClickBuy);
            priceTxt = buyBtn.GetChild<Text>("priceTxt");
            transform.GetChild<Button>("buyG/mallBtn").onClick.AddListener(mall.Show);
            alertTxt = transform.GetChild<Text>("alert");
            blocker = transform.Find("blocker").gameObject;

            var player = Proxies.player;
            player.AddEventListener("更新票子", e => moneyUI.Update(player.money));
            player.AddEventListener("更新初始船价格", UpdatePrice);
            player.AddEventListener("买了一个船只", BuyShip);
            // Gift, removal and add events carry a dock id or a dock object, so some look the dock
            // up in the factory and others use it directly.
            player.AddEventListener("赠送船只", e => factory.GetBox((e as PlayerEvent).boxid).ShowGift((e as PlayerEvent).ship));
            player.AddEventListener("移除从box", e => factory.GetBox((e as PlayerEvent).boxid).Clear());
            player.AddEventListener("增加到box", e => (e as PlayerEvent).box.ShowShip((e as PlayerEvent).ship));
            player.AddEventListener("交换位置", ChangeSeat);
            player.AddEventListener("合并船只", MergeShip);
            player.AddEventListener("合出来新船只了", e => newShip.ShowUnlock());
            player.AddEventListener("经验变化", e => expBar.UpdateExp());
            player.AddEventListener("等级变化", UpdateLv);
            player.AddEventListener("BeginRun", BeginRun);
            player.AddEventListener("ReturnRun", ReturnRun);
            player.AddEventListener("跑商的船只变化了", e => expBar.UpdateRunning());
            player.AddEventListener("回收船只", e => timesMoney.Pop((e as PlayerEvent).money, recycle.transform.position));
            // The chest is placed under the route's parent, and a click on it pays through
            // ClickChest.
            player.AddEventListener("赠送宝箱", e => Chest.Show(roadPanel.parent, ClickChest));
            player.AddEventListener("速度变快", SpdChange);
            player.AddEventListener("速度恢复", SpdChange);
            player.AddEventListener(AlertEvent.SHOW_ALERT, ShowAlert);
            // A CLICK_RETURN drag event asks the player to bring its ship back.
            dispatcher.AddEventListener(DragEvent.CLICK_RETURN, e => player.ReturnShip((e as DragEvent).dragShip));
            dispatcher.AddEventListener(RunEvent.BUSINESS, Business);
            Proxies.plat.AddEventListener("显示登录", e => signin.Show());
            Proxies.ads.AddEventListener("得到奖励", Rewarded);
            // The blocker shown by ClickSpd stays up until the ads raise this event.
            Proxies.ads.AddEventListener("CLOSE_BLOCKER", e => blocker.SetActive(false));

            // 开始
            UpdatePrice(null);
            expBar.Init();
            moneyUI.Init(player.money);
            setup.Init();
            foreach (var ship in player.vo.shipList)
            {
                // Ships saved while trading go straight back onto their road, fast if speed-up
                // time is left.
                if (ship.isRun) roadPanel.Run(ship, ship.roadid, player.GetFastLeftSeconds() > 0);
            }
            Value profit = player.GetOfflineProfit();
            // The popup opens only for a positive offline profit.
            if (profit > 0) offline.Show(profit);
            signin.Init();
            fcm.Init();
            // The newbie guide is started only for new players, with the docks and the route it
            // works on.
            if (player.IsNewbie()) newbie.Init(factory, roadPanel);
            // Runs after every listener above is attached.
            player.CheckTime();
        }

        void Save(Event e)
        {
            Proxies.player.SaveData();
        }

        void ClickBuy()
        {
            Proxies.player.BuyShip(1);
        }

        /// <summary>
        /// The ad only shows the blocker; the speed-up itself comes through Rewarded when a SPEED
        /// award arrives.
        /// </summary>
        void ClickSpd()
        {
            blocker.SetActive(true);
            Proxies.ads.ShowRewardAd(AwardType.SPEED);
        }

        /// <summary>
        /// The event is not read, which lets the constructor call it with null.
        /// </summary>
        void UpdatePrice(Event e)
        {
            priceTxt.text = Proxies.player.GetFirstShipPrice().ToString();
        }

        /// <summary>
        /// The dock shows the ship at once, while a face flies from the buy button into that dock.
        /// </summary>
        void BuyShip(Event e)
        {
            var evt = e as PlayerEvent;
            var box = factory.GetBox(evt.boxid);
            box.ShowShip(evt.ship);
            flyFace.FeiToBox(evt.ship, buyBtn.position, box);
        }

        /// <summary>
        /// A swap redraws both docks, each with the ship it now holds.
        /// </summary>
        void ChangeSeat(Event e)
        {
            var evt = e as PlayerEvent;
            evt.box.ShowShip(evt.ship);
            evt.box1.ShowShip(evt.ship1);
        }

        void MergeShip(Event e)
        {
            var evt = e as PlayerEvent;
            evt.box.ShowShip(evt.ship, false);
            Proxies.ani.ShowMergeAni(evt.box);
            // 免费升级: offered for a tier already reached, so it never meets the unlock popup.
            int next = Proxies.data.ship.NextShip(evt.ship.shipsn);
            // Never offered to a newbie either, and only when a random draw between 0 and 1 falls
            // below shipUpgradeOdds; with odds of 0.25, about one qualifying merge in four offers
            // it.
            if (!Proxies.player.IsNewbie() && next <= Proxies.player.vo.maxComboShipId
                && XMath.GetRandom(0f, 1f) < Proxies.data.varData.shipUpgradeOdds)
            {
                newShip.ShowAdUp(next);
            }
        }

        /// <summary>
        /// OpenSeats opens the docks the new level allows, and the popup gets the last newly opened
        /// one, or null when the level opens none.
        /// </summary>
        void UpdateLv(Event e)
        {
            expBar.UpdateLv();
            lvUp.Show(factory.OpenSeats());
        }

        /// <summary>
        /// The dock is refreshed after the ship leaves, so that it shows the ship as running.
        /// </summary>
        void BeginRun(Event e)
        {
            var evt = e as PlayerEvent;
            roadPanel.Run(evt.ship, evt.roadid, Proxies.player.GetFastLeftSeconds() > 0);
            factory.GetBox(evt.ship.boxid).RefreshRunning();
        }

        /// <summary>
        /// ClearShip takes the ship off the route and returns where it was, and the face flies from
        /// there back to its dock.
        /// </summary>
        void ReturnRun(Event e)
        {
            var ship = (e as PlayerEvent).ship;
            var pos = roadPanel.ClearShip(ship);
            var box = factory.GetBox(ship.boxid);
            box.RefreshRunning();
            flyFace.FeiToBox(ship, pos, box);
        }

        void Business(Event e)
        {
            var evt = e as RunEvent;
            // Business credits the trade and returns the amount, which pops at the ship item's
            // fill position.
            timesMoney.Pop(Proxies.player.Business(evt.ship), evt.shipItem.GetFillPos());
        }

        void ClickChest(Chest chest)
        {
            // One click pays the per-profit times chestClickMultiply; for example, 100 with a
            // multiplier of 5 pays 500.
            Value money = Proxies.player.GetPerProfit() * Proxies.data.varData.chestClickMultiply;
            Proxies.player.AddMoney(money);
            timesMoney.Pop(money, chest.transform.position);
        }

        /// <summary>
        /// Both speed events share this handler and are told apart by type; either way the route
        /// recomputes its ships' speed.
        /// </summary>
        void SpdChange(Event e)
        {
            if (e.type == "速度变快") spdBtn.SpeedFast();
            else spdBtn.SpeedNormal();
            roadPanel.RefreshSpd();
        }

        /// <summary>
        /// alertNum counts alerts still waiting to hide, and each alert schedules one HideAlert.
        /// </summary>
        void ShowAlert(Event e)
        {
            alertTxt.text = (e as AlertEvent).notice;
            alertTxt.gameObject.SetActive(true);
            alertNum++;
            Core.delay.SetTimeOut(HideAlert, 2);
        }

        void HideAlert()
        {
            // With two quick alerts the counter goes 1, 2; the first HideAlert leaves 1, so the
            // text stays on the second message, and only the second hides it.
            if (--alertNum == 0) alertTxt.gameObject.SetActive(false);
        }

        void Rewarded(Event e)
        {
            // Only SPEED awards are handled here.
            if ((e as AdsEvent).awardType == AwardType.SPEED) Proxies.player.FastSpd();
        }
    }
}

/*
 * Runs the player's game state, held in the loaded PlayGame record: money, ships in harbour slots
 * and on trade routes, purchase counts, experience and level, sale offers and a speed boost. Init
 * must run first. It loads the record through the service proxy and copies its stored value and
 * exponent into the money Value. It also starts a recurring timer that writes the record back
 * through SaveData and, once the newbie steps are over, schedules recurring ship and chest gifts.
 * State changes dispatch PlayerEvents or string events from this dispatcher so views can update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.xun.events;
using managers.protobufvo;
using framework.utils;
using managers.events;
using utils;

namespace managers
{
    public class PlayerProxy : EventDispatcher
    {
        /// <summary>
        /// The loaded save record. During play the money amount lives in money, not here, and
        /// SaveData copies it back before writing.
        /// </summary>
        public PlayGame vo;
        public Value money;
        private XTimer spdTimer;
        private framework.gui.MonoFrameObject frame;
        /// <summary>
        /// Alternates between merge1 and merge2 on each merge. It starts null, so the first merge
        /// plays merge1.
        /// </summary>
        private string megerSound;
        public void Init()
        {
            vo = Proxies.service.Load();
            money = new Value();
            money.value = vo.value;
            money.coreExponent = vo.exponent;
            var temp = new GameObject("playerProxy");
            GameObject.DontDestroyOnLoad(temp);
            // The frame sits on a GameObject kept across scene loads, so the timers driven by it
            // keep running after a scene change.
            frame = temp.AddComponent<framework.gui.MonoFrameObject>();
            // The delay is 60 * 1000, on the same scale as fastTime * 1000 below, so the record is
            // saved every minute.
            XTimer timer = new XTimer(frame, 1000 * 60, OnSaveTimer);
            timer.Start();
            spdTimer = new XTimer(frame, Proxies.data.varData.fastTime * 1000, OnSpdEnd);
            // A player still in the newbie steps gets gift timers and ads only later, from
            // NewbieEnd.
            if (!IsNewbie() )
            {
                BeginGive();
                BeginAds();
            }
            Proxies.ads.AddEventListener("得到奖励", Rewarded);
        }

        private void Rewarded(com.xun.events.Event e)
        {
            // Marks the sale-offer ad as watched, which is what lets BuyShip apply the discount.
            if ((e as AdsEvent).awardType == AwardType.ONSALE) vo.onSaleAdWatched = true;
        }

        private void BeginAds()
        {
            Proxies.ads.BeginAds();
        }

        /// <summary>
        /// IsNewbie stays true while newbieStep is at most this value, so steps 0 through 5 count
        /// as newbie.
        /// </summary>
        private int maxNewbieStep = 5;

        /// <summary>
        /// Starts two independent chains. Each timeout callback schedules its own next run with a
        /// freshly drawn delay, so every call to this method adds another pair of chains.
        /// </summary>
        private void BeginGive()
        {
            var cd = Proxies.data.varData.GetShipAppearTime();
            Debug.Log(cd + "秒后赠送船");
            framework.Core.delay.SetTimeOut(TimeToGiveShip, cd);
            cd = Proxies.data.varData.GetChestAppearTime();
            Debug.Log(cd + "秒后赠送宝箱");
            framework.Core.delay.SetTimeOut(TimeToGiveChest, cd);
        }
        /// <summary>
        /// Restores the boost state, for example after loading. With 30 seconds left it dispatches
        /// the speed-up event, sets the timer delay to 30000 and restarts it. With 0 or fewer
        /// seconds left it dispatches the restore event.
        /// </summary>
        public void CheckTime()
        {
            var spdTime = Proxies.player.GetFastLeftSeconds();
            if (spdTime > 0)
            {
                var evt = new PlayerEvent("速度变快");
                DispatchEvent(evt);
                spdTimer.delay = spdTime * 1000;
                spdTimer.Restart();
            }
            else
            {
                var evt = new PlayerEvent("速度恢复");
                DispatchEvent(evt);
            }
        }
        private void TimeToGiveShip()
        {
            GiveGift();
            var cd = Proxies.data.varData.GetShipAppearTime();
            Debug.Log(cd + "秒后赠送船");
            framework.Core.delay.SetTimeOut(TimeToGiveShip, cd);
        }
        private void TimeToGiveChest()
        {
            GiveChest();
            var cd = Proxies.data.varData.GetChestAppearTime();
            Debug.Log(cd + "秒后赠送宝箱");
            framework.Core.delay.SetTimeOut(TimeToGiveChest, cd);
        }
        /// <summary>
        /// Uses the seconds between the saved time and now. Anything up to 60 seconds gives 0.
        /// Longer gaps go to varData together with the current per-time profit rate from
        /// GetPerProfit.
        /// </summary>
        public Value GetOfflineProfit()
        {
            Value value = 0;
            var startTime = DateTime.FromFileTime(vo.time);
            var endTime = framework.Core.timer.Now();
            Debug.Log(startTime.ToString("T") + "  " + endTime.ToString("T"));
            TimeSpan ts2 = endTime.Subtract(startTime);
            double sec = ts2.TotalSeconds;
            if (sec > 60)
            {
                value = Proxies.data.varData.GetOfflineProfit(GetPerProfit(), sec);
            }
            return value;
        }
        /// <summary>
        /// Harbour slots equal the level plus seatsAddNum, capped at seatsMax. For example, level
        /// 3, add 4 and max 12 give 7 slots.
        /// </summary>
        public int GetSeats()
        {
            var seats = vo.lv + Proxies.data.lv.seatsAddNum;
            if (seats > Proxies.data.lv.seatsMax) seats = Proxies.data.lv.seatsMax;
            return seats;
        }
        /// <summary>
        /// Trade-route capacity is computed the same way: level plus runShipAddNum, capped at
        /// runShipMax.
        /// </summary>
        public int GetRunningSeats()
        {
            var seats = vo.lv + Proxies.data.lv.runShipAddNum;
            if (seats > Proxies.data.lv.runShipMax) seats = Proxies.data.lv.runShipMax;
            return seats;
        }
        public int GetRunningShipNum()
        {//运输船只的数量
            var num = 0;
            foreach (var item in vo.shipList)
            {
                if (item.isRun) num++;
            }
            return num;
        }
        /// <summary>
        /// The price grows geometrically with the number already bought. For example, a buyPrice of
        /// 100, a multiplier of 1.07 and 3 bought give 100 * 1.07^3, about 122.5.
        /// </summary>
        public Value GetFirstShipPrice()
        {
            return Proxies.data.ship.GetShip(1).buyPrice * Pow(Proxies.data.varData.firstShipMultiply, GetBuyNum(1));
        }
        private Value Pow(float multiply, int num)
        {
            return Math.Pow(multiply, num);
        }
        public Value GetShipPrice(int shipsn)
        {
            if (shipsn == 1)
            {
                return GetFirstShipPrice();
            }
            else
            {
                return Proxies.data.ship.GetShip(shipsn).buyPrice * Pow(Proxies.data.varData.bigShipMultiply, GetBuyNum(shipsn));
            }
        }
        /// <summary>
        /// Returns 0 for a ship that was never bought.
        /// </summary>
        public int GetBuyNum(int shipsn)
        {
            if (vo.buyDict.ContainsKey(shipsn))
            {
                return vo.buyDict[shipsn];
            }
            return 0;
        }
        /// <summary>
        /// The caller must pass a box that is free, for example from GetFreeBox, because nothing
        /// here checks the slot.
        /// </summary>
        public ShipDetail AddShip(int shipsn, int boxId)
        {
            var ship = new ShipDetail();
            ship.boxid = boxId;
            ship.shipsn = shipsn;
            vo.shipList.Add(ship);
            Save();
            return ship;
        }

        public void RemoveShip(ShipDetail ship)
        {
            vo.shipList.Remove(ship);
            Save();
        }
        public void AddMoney(Value cost)
        {
            money += cost;
            DispatchEvent("更新票子");
            Save();
        }
        public void RemoveMoney(Value cost)
        {
            money -= cost;
            DispatchEvent("更新票子");
            Save();
        }

        /// <summary>
        /// Checks run in order: discounted price, money, then a free slot. A failed check shows an
        /// alert and returns false with nothing changed. With a price of 200 and percentOff 0.8 the
        /// player pays 40; with percentOff 1 the ship is free.
        /// </summary>
        public bool BuyShip(int shipsn)
        {
            var price = GetShipPrice(shipsn);
            // The ad discount applies only to the ship picked as on sale, and only after the ad
            // was watched. percentOff is the fraction taken off the price.
            if (shipsn == vo.onSaleShip && vo.onSaleAdWatched) {  ////打折看视频之后的卡折扣
                price = price * (1 - vo.percentOff);
            }
            if (Proxies.player.money < price)
            {
                Alert(framwork.cc.C.c("钞票不足"));
                return false;
            }
            var box = GetFreeBox();
            if (box < 0)
            {
                Alert(framwork.cc.C.c("已无空闲港口"));
                return false;
            }
            Proxies.player.RemoveMoney(price);
            int num = 0;
            if (vo.buyDict.ContainsKey(shipsn))
            {
                num += vo.buyDict[shipsn];
            }
            // Raising the count also raises the next price returned by GetShipPrice for this ship.
            vo.buyDict[shipsn] = num + 1;
            var ship =  Proxies.player.AddShip(shipsn, box);
            var evt = new PlayerEvent("买了一个船只");
            evt.ship = ship;
            evt.boxid = box;
            DispatchEvent(evt);
            // The first ship's price depends on its buy count, so the price shown for it needs
            // refreshing.
            if (shipsn == 1)
            {
                DispatchEvent("更新初始船价格");
            }
            Proxies.sound.ShowSound(SoundType.buy);
            // Closes the used offer and stamps the cooldown start, so UpdateOnSale waits
            // percentOffCd before drawing a new one.
            if (shipsn == vo.onSaleShip && vo.onSaleAdWatched) {  ////打折看视频之后的卡折扣
                vo.onSaleShip = 0;
                vo.onSaleBeginTime = framework.Core.timer.Now().ToFileTimeUtc();
                vo.onSaleAdWatched = false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the first idle ship one id below shipsn with a gift of shipsn. The return right
        /// after RemoveShip is required, because continuing a foreach over a list that was just
        /// changed would throw. GiveGift takes the lowest free slot, so with slot 0 empty and the
        /// removed ship in slot 3, the new ship lands in slot 0.
        /// </summary>
        public void AdUp(int shipsn)
        {
            foreach (var item in vo.shipList)
            {
                if ((!item.isRun ) && item.shipsn == shipsn - 1 )
                {
                    RemoveShip(item);
                    var temp = new PlayerEvent("移除从box");
                    temp.boxid = item.boxid;
                    temp.ship = item;
                    DispatchEvent(temp);
                    GiveGift(shipsn);
                    return;
                }
            }
        }

        public void Alert(string str)
        {
            var evt = new game.events.AlertEvent(game.events.AlertEvent.SHOW_ALERT);
            evt.notice = str;
            DispatchEvent(evt);
        }

        /// <summary>
        /// Returns the lowest slot index below GetSeats with no ship, or -1 when all are taken.
        /// Ships on a route keep their boxid, so they still hold their slot.
        /// </summary>
        private int GetFreeBox()
        {
            var seats = GetSeats();
            for (int i = 0; i < seats; i++)
            {
                if (GetShipByBoxId(i) == null)
                {
                    return i;
                }
            }
            return -1;
        }

        private ShipDetail GetShipByBoxId(int boxid)
        {
            foreach (var item in vo.shipList)
            {
                if (item.boxid == boxid)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The removal event is sent before boxid changes so that it carries the old slot. The add
        /// event then carries the new one.
        /// </summary>
        public void ToBox(ShipDetail ship, game.ui.ShipFactoryBox box)
        {
            var evt = new PlayerEvent("移除从box");
            evt.boxid = ship.boxid;
            evt.ship = ship;
            DispatchEvent(evt);

            ship.boxid = box.boxId;
            ship.isRun = false;

            evt = new PlayerEvent("增加到box");
            evt.box = box;
            evt.ship = ship;
            DispatchEvent(evt);
            Save();
        }
        /// <summary>
        /// The merged ship gets the id that follows ship0's, taken from the ship data, and goes
        /// into the target box's slot. Experience, and the unlock handling when a new highest id is
        /// reached, run after a 0.6 delay.
        /// </summary>
        public void Merge(ShipDetail ship0, ShipDetail ship1, game.ui.ShipFactoryBox box)
        {//把两个船放里面,生成一个新的
            RemoveShip(ship0);
            RemoveShip(ship1);
            var next = Proxies.data.ship.NextShip(ship0.shipsn);
            var shipa = AddShip(next, box.boxId);
            if (Proxies.player.vo.maxComboShipId < shipa.shipsn)
            {
                Proxies.player.vo.maxComboShipId = shipa.shipsn;
                framework.Core.delay.SetTimeOut(UpLockShip, 0.6f);
            }
            var evt = new PlayerEvent("合并船只");
            evt.box = box;
            evt.ship = shipa;
            evt.ship1 = ship1;
            DispatchEvent(evt);
            framework.Core.delay.SetTimeOut(AddExp, 0.6f);
            if (megerSound == SoundType.merge1)
            {
                megerSound = SoundType.merge2;
            }
            else
            {
                megerSound = SoundType.merge1;
            }
            Proxies.sound.ShowSound(megerSound);
            Save();
        }
        private void UpLockShip()
        {
            Proxies.sound.ShowSound(SoundType.upgrade);
            var evt = new PlayerEvent("合出来新船只了");
            DispatchEvent(evt);
            Proxies.point.Record(false, 0, 0, Proxies.player.vo.maxComboShipId);
        }
        /// <summary>
        /// The loop handles several level-ups at once. For example, with exp 90, mergeExp 30, 100
        /// needed at level 2 and 110 at level 3, exp becomes 120, then 20, and the level becomes 3.
        /// The same event object is sent again with its type changed for each level gained.
        /// </summary>
        public void AddExp()
        {//碰撞完之后加经验
            vo.exp += Proxies.data.lv.mergeExp;
            var maxExp = Proxies.data.lv.GetUpExp(vo.lv);
            var evt = new PlayerEvent("经验变化");
            DispatchEvent(evt);
            while (vo.exp >= maxExp)
            {
                vo.exp -= maxExp;
                vo.lv += 1;
                maxExp = Proxies.data.lv.GetUpExp(vo.lv);
                evt.type = "等级变化";
                DispatchEvent(evt);
                Proxies.sound.ShowSound(SoundType.upgrade);
            }
        }

        /// <summary>
        /// Levels up to extraLv give 0. Higher levels give the current profit rate times
        /// extraLvProfit.
        /// </summary>
        public Value GetUpAward(int lv)
        {
            Value value = 0;
            if (lv > Proxies.data.lv.extraLv)
            {
                value = GetPerProfit() * Proxies.data.lv.extraLvProfit;
            }
            return value;
        }

        /// <summary>
        /// Both boxes must hold a ship. After the swap, evt.ship is the ship that moved into box0
        /// and evt.ship1 is the one that moved into box1.
        /// </summary>
        public void ChangeSeat(game.ui.ShipFactoryBox box0, game.ui.ShipFactoryBox box1)
        {
            box0.ship.boxid = box1.boxId;
            box1.ship.boxid = box0.boxId;
            var evt = new PlayerEvent("交换位置");
            evt.box = box0;
            evt.box1 = box1;
            evt.ship = box1.ship;
            evt.ship1 = box0.ship;
            DispatchEvent(evt);
            Save();
        }

        /// <summary>
        /// Refused once the running count reaches GetRunningSeats. The same event object is
        /// dispatched twice, the second time under a changed type.
        /// </summary>
        public void RunShip(ShipDetail ship, int roadid)
        {
            if (GetRunningShipNum() >= GetRunningSeats())
            {
                Alert(framwork.cc.C.c("贸易数量最大"));
                return;
            }
            ship.isRun = true;
            ship.roadid = roadid;
            var evt = new PlayerEvent("BeginRun");
            evt.ship = ship;
            evt.roadid = roadid;
            DispatchEvent(evt);
            evt.type = "跑商的船只变化了";
            DispatchEvent(evt);
            Save();
        }

        public void ReturnShip(ShipDetail ship)
        {
            ship.isRun = false;
            var evt = new PlayerEvent("ReturnRun");
            evt.ship = ship;
            DispatchEvent(evt);
            evt.type = "跑商的船只变化了";
            DispatchEvent(evt);
            Save();
        }
        /// <summary>
        /// For example, a profit of 50 with fullPlus 0.2 and every route slot filled pays 60.
        /// </summary>
        public Value Business(ShipDetail ship)
        {//船只一次贸易获得的钞票
            var cost = Proxies.data.varData.GetProfit(ship.shipsn);
            var maxSeat = Proxies.player.GetRunningSeats();
            var runNum = Proxies.player.GetRunningShipNum();
            if (maxSeat <= runNum)
            {//资源船满的时候,资源船获得的钞票会增加
                cost += cost * Proxies.data.varData.fullPlus;
            }
            AddMoney(cost);
            Proxies.sound.ShowSound(SoundType.earn);
            var evt = new PlayerEvent("贸易完成");
            DispatchEvent(evt);
            return cost;
        }

        /// <summary>
        /// Sums each running ship's trip profit divided by its trip time, then adds the same
        /// full-route bonus as Business. Returns 0 when no ship is running.
        /// </summary>
        public Value GetPerProfit()
        {
            var runNum = 0;
            Value value = 0;
            foreach (var item in vo.shipList)
            {
                if (item.isRun)
                {
                    var value0 = Proxies.data.varData.GetProfit(item.shipsn);
                    float shipRunTime = Proxies.data.varData.GetAllTime(item.shipsn);
                    value += value0 / shipRunTime;
                    runNum++;
                }
            }
            if (runNum == 0) return 0;
            var maxSeat = Proxies.player.GetRunningSeats();
            if (maxSeat <= runNum)
            {//资源船满的时候,资源船获得的钞票会增加
                value += value * Proxies.data.varData.fullPlus;
            }
            return value;
        }

        private void Save()
        {
        }

        private void OnSaveTimer()
        {
            SaveData();
        }
        /// <summary>
        /// Copies money into the record and stamps the current time, which GetOfflineProfit later
        /// measures from. It then writes the record and submits the money as a long score.
        /// </summary>
        public void SaveData()
        {
            vo.value = money.value;
            vo.exponent = money.coreExponent;
            vo.time = framework.Core.timer.Now().ToFileTimeUtc();
            Proxies.service.Save(vo);
            Proxies.plat.SubmitScore(money.ToLong());
        }

        /// <summary>
        /// Among ships whose id is at most the unlock id, picks the one with the highest current
        /// price. Because the comparison is strict, the earlier ship in the list wins a tie.
        /// </summary>
        public int GetHighPriceShip()
        {
            Value value = 0;
            param.Ship ship = null;
            int unlock = GetUnLockShipId();
            foreach (param.Ship item in Proxies.data.ship.shipList)
            {
                if (item.id <= unlock)
                {
                    var price = GetShipPrice(item.id);
                    if (price > value)
                    {
                        value = price;
                        ship = item;
                    }
                }

            }
            return ship.id;
        }

        /// <summary>
        /// The buy id tied to the highest ship reached by merging.
        /// </summary>
        public int GetUnLockShipId()
        {
            return Proxies.data.ship.GetShip(vo.maxComboShipId).buyId;
        }

        /// <summary>
        /// A giftship of -1 means the ship is chosen from the data for the highest merged ship.
        /// With no free slot nothing is given, but the gift timer chain keeps rescheduling.
        /// </summary>
        public void GiveGift(int giftship = -1)
        {
            int box = GetFreeBox();
            if (box >= 0)
            {
                int shipsn;
                if (giftship == -1)
                {
                    shipsn = Proxies.data.varData.GetShipAppearId(vo.maxComboShipId);
                } else
                {
                    shipsn = giftship;
                }
                Debug.Log("赠送船id:" + shipsn);
                var ship = AddShip(shipsn, box);
                var evt = new PlayerEvent("赠送船只");
                evt.boxid = box;
                evt.ship = ship;
                DispatchEvent(evt);
            }
        }
        public void GiveChest()
        {
            var evt = new PlayerEvent("赠送宝箱");
            DispatchEvent(evt);
        }

        /// <summary>
        /// The refund is the current buy price times sellPrice, so 200 with a sellPrice of 0.5
        /// returns 100. The buy count is not lowered.
        /// </summary>
        public void Recycle(ShipDetail ship)
        {
            Debug.Log(GetShipPrice(ship.shipsn));
            var price = GetShipPrice(ship.shipsn) * Proxies.data.varData.sellPrice;
            AddMoney(price);
            RemoveShip(ship);
            var evt = new PlayerEvent("回收船只");
            evt.ship = ship;
            evt.money = price;
            DispatchEvent(evt);
        }

        public void ChangeLanguage(string lang)
        {
            framwork.cc.C.ChangeLanguage(lang);
            // The language is stored in the record and written on the next SaveData.
            vo.language = lang;
        }

        /// <summary>
        /// Each call restarts the boost at its full length rather than adding to the time left.
        /// </summary>
        public void FastSpd()
        {
            vo.fastBeginTime = framework.Core.timer.Now().ToFileTimeUtc();
            var temp = new PlayerEvent("速度变快");
            DispatchEvent(temp);
            spdTimer.delay = Proxies.data.varData.fastTime * 1000;
            spdTimer.Restart();
        }
        public void OnSpdEnd()
        {
            var temp = new PlayerEvent("速度恢复");
            DispatchEvent(temp);
            spdTimer.Stop();
        }

        /// <summary>
        /// Truncates toward zero, and turns negative once the boost has ended.
        /// </summary>
        public int GetFastLeftSeconds()
        {
            return (int)GetFastLeftTime().TotalSeconds;
        }
        /// <summary>
        /// For example, a boost that began 10 seconds ago with a fastTime of 60 has 50 seconds
        /// left.
        /// </summary>
        public TimeSpan GetFastLeftTime()
        {
            var beginTime = DateTime.FromFileTime(vo.fastBeginTime);
            var endTime = beginTime.AddSeconds(Proxies.data.varData.fastTime);
            var now = framework.Core.timer.Now();
            return endTime.Subtract(now);
        }

        /// <summary>
        /// Returns true while the begin time plus cd seconds is still ahead of now, including when
        /// exactly 0 seconds remain.
        /// </summary>
        public bool IsInCd(long beginTime, int cd)
        {
            var time = DateTime.FromFileTime(beginTime);
            time = time.AddSeconds(cd);
            var now = framework.Core.timer.Now();
            var ts = time.Subtract(now);
            Debug.Log("打折cd:" + ts.TotalSeconds);
            if (ts.TotalSeconds < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing while an offer is open. A new offer, for the highest-priced unlocked ship,
        /// is drawn only above percentOffLevel and after the cooldown. Otherwise no ship is on
        /// sale.
        /// </summary>
        public void UpdateOnSale()
        {
            Debug.Log("vo.onSaleShip:" + vo.onSaleShip);
            if (vo.onSaleShip != 0)   //在折扣之中,跳出不执行
            {
                return;
            }
            if (vo.lv > Proxies.data.varData.percentOffLevel && !IsInCd(vo.onSaleBeginTime, Proxies.data.varData.percentOffCd))//冷却时间结束了才随机
            {
                // 0 to 19 gives 0.5, 20 to 49 gives 0.8, and the rest give 1, which makes it free.
                int random = XMath.GetRandom(0, 100);
                vo.onSaleShip = GetHighPriceShip();
                vo.onSaleRandomNum = random;
                if (random < 20)
                {//部分车半价
                    vo.percentOff = 0.5f;
                }
                else if (random < 50)
                {
                    vo.percentOff = 0.8f;
                }
                else
                {
                    vo.percentOff = 1;
                }
            }
            else
            {
                vo.onSaleShip = 0;
            }
        }
        public int GetSpd()
        {
            if (GetFastLeftSeconds() <= 0)
            {
                return Proxies.data.varData.speedNormal;
            }
            else
            {
                return Proxies.data.varData.speedFast;
            }

        }

        public bool IsNewbie()
        {
            return vo.newbieStep <= maxNewbieStep;
        }
        /// <summary>
        /// Starts the gifts and ads that Init skipped for a newbie player.
        /// </summary>
        public void NewbieEnd()
        {
            BeginGive();
            BeginAds();
            DispatchEvent("新手结束");
        }
        /// <summary>
        /// Clears the offer. A begin time of 0 lies far in the past, so the next UpdateOnSale can
        /// draw a new offer if the level allows it.
        /// </summary>
        public void F1()
        {
            vo.onSaleShip = 0;
            vo.onSaleAdWatched = false;
            vo.onSaleBeginTime = 0;
            vo.onSaleRandomNum = 0;
        }
        /// <summary>
        /// Gifts the second-to-last ship in the ship list, which needs at least two entries.
        /// Nothing is given when no slot is free.
        /// </summary>
        public void F2()
        {
            GiveGift(Proxies.data.ship.shipList[Proxies.data.ship.shipList.Count - 2].id);
        }
        /// <summary>
        /// Adds ten merges' worth of experience straight away, without the delay Merge uses.
        /// </summary>
        public void F3()
        {
            for (int i = 0; i < 10; i++)
            {
                AddExp();
            }
        }
        public void F4()
        {
            Proxies.player.GiveChest();
        }
    }
}

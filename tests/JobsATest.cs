/*
 * Drives the game end to end through Harness and checks docks, money, level and panels after taps,
 * drags, waits and restarts. Each test starts a game, either fresh or with Played for a player
 * past the tutorial, whose gifts, chests and ads run. It then issues the example's commands
 * through Run and reads the results from the UI (Text, On, Dock, Active) or from Proxies.player.
 * Money values follow from the buy prices the asserts show: the first ship costs 100 and each
 * later one 1.07 times the last, so a played start with one ship holds 900.
 */
using System;
using System.IO;
using System.Linq;
using framework.utils;
using framwork.cc;
using game.ani;
using game.ui;
using managers;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class JobsATest
    {
        static string Start(string data = null) => Harness.Start(data);
        static string Restart(string data) => Harness.Restart(data);
        static string Played() => Harness.StartPlayed();

        static string Run(params string[] lines) => Harness.Run(lines);
        static string Text(string path) => Harness.Find<Text>(path).text;
        static bool On(string path) => Harness.Find(path).gameObject.activeInHierarchy;
        /// <summary>
        /// Money as a double, so the asserts can compare it to a set number of decimals.
        /// </summary>
        static double Money => Proxies.player.money.ToFloat();

        // What a dock shows: its ship's sprite or -, with * while the ship trades.
        static string Dock(int i)
        {
            // face holds the ship's sprite and icon shows only while that dock's ship trades; a
            // trailing (Clone) is removed so copies read as the plain ship name.
            var box = Harness.Find("factory/box" + i);
            var face = box.Find("face").gameObject;
            return (face.activeSelf ? face.GetComponent<Image>().sprite.name.Replace("(Clone)", "") : "-") + (box.Find("icon").gameObject.activeSelf ? "*" : "");
        }

        /// <summary>
        /// Counts only active direct children, since enumerating a Transform yields its children
        /// and not deeper objects.
        /// </summary>
        static int Active(string path) => Harness.Find(path).Cast<Transform>().Count(t => t.gameObject.activeSelf);
        static int Sailing() => Active("sea/ships");

        /// <summary>
        /// Each click is one purchase attempt, and refused attempts still run, so the alert and
        /// price can be checked afterwards.
        /// </summary>
        static void Buy(int n) { for (int i = 0; i < n; i++) Run("click buyG/buy1Btn"); }

        [Fact]
        public void StartCreatesSaveAndRestoresDocksAndSailingShips()
        {
            var data = Start();
            Assert.True(File.Exists(Path.Combine(data, "data")));
            Assert.Equal("1,000", Text("money/txt"));
            Assert.Equal("1", Text("exp/lvTxt"));
            Assert.False(On("spdBtn")); // the tutorial hides the boost
            Buy(2);
            // Merging the two ship1 docks makes a ship2 in box1; the wait lets the merge finish
            // before that ship is dragged onto the route.
            Run("drag factory/box0/face factory/box1/hit", "wait 1", "drag factory/box1/face sea/road");
            Restart(data);
            var before = XFile.GetData<PlayGame>(Path.Combine(data, "data1"), Example.Scene.Password, Example.Scene.Salt);
            Assert.Equal(1000, before.value); // the backup holds the save before the last
            // 793 is 1000 less the two purchases of 100 and 107, and the merge's 10 exp and the
            // sailing ship come back from the save.
            Assert.Equal("793", Text("money/txt"));
            Assert.Equal(10, Proxies.player.vo.exp);
            Assert.Equal("- ship2*", Dock(0) + " " + Dock(1));
            Assert.Equal(1, Sailing());
            // In 15 seconds the restored ship2 completes a trade worth 40, taking 793 to 833.
            Run("wait 15");
            Assert.Equal("833", Text("money/txt"));
        }

        [Fact]
        public void BuyRaisesPriceAndIsRefusedWithoutDockOrMoney()
        {
            Played();
            Assert.Equal("100", Text("buyG/buy1Btn/priceTxt"));
            Buy(1);
            Assert.Equal("107", Text("buyG/buy1Btn/priceTxt"));
            Assert.Equal("ship1", Dock(0));
            Buy(5);
            // Six ships cost 100, 107, 114.49, 122.50, 131.08 and 140.26, each 1.07 times the
            // last, 715.33 in all, which leaves 284.67.
            Assert.Equal(284.67, Money, 2);
            Buy(1);
            // With the six open docks full, a seventh buy is refused with an alert and charges
            // nothing, yet the button already shows the next price, 100 × 1.07^6 ≈ 150.
            Assert.Equal(C.c("已无空闲港口"), Text("alert"));
            Assert.Equal(284.67, Money, 2);
            Assert.Equal("150", Text("buyG/buy1Btn/priceTxt"));
            // Money of 100 against a price of 150 fails on money, and GetBuyNum still counts six
            // tier-1 purchases.
            Proxies.player.money = 100;
            Buy(1);
            Assert.Equal(C.c("钞票不足"), Text("alert"));
            Assert.Equal(100, Money);
            Assert.Equal(6, Proxies.player.GetBuyNum(1));
        }

        [Fact]
        public void DragMovesSwapsAndMerges()
        {
            Played();
            Buy(3);
            // Dropping on an empty dock moves the ship, so box0 empties into box3.
            Run("drag factory/box0/face factory/box3/hit");
            Assert.Equal("- ship1 ship1 ship1", string.Join(" ", Enumerable.Range(0, 4).Select(Dock)));
            // Two ship1 merge into a ship2 on the target dock, which gives 10 exp and opens the
            // newShip panel; the wait lets the merge finish.
            Run("drag factory/box1/face factory/box2/hit", "wait 1");
            Assert.Equal("- - ship2 ship1", string.Join(" ", Enumerable.Range(0, 4).Select(Dock)));
            Assert.Equal(10, Proxies.player.vo.exp);
            Assert.True(On("newShip"));
            // After the panel closes, dropping a ship1 on a ship2 swaps the two instead of merging
            // them.
            Run("click newShip/btn1", "drag factory/box3/face factory/box2/hit");
            Assert.Equal("ship1 ship2", Dock(2) + " " + Dock(3));
            Assert.False(On("newShip"));
        }

        [Fact]
        public void ShipsOnTheRouteUnloadAndEarnMoreWhenSeatsAreFull()
        {
            Played();
            Buy(2);
            // After 11 seconds no trade has paid, and tapping the single unload bar pays 20.
            Run("drag factory/box0/face sea/road", "wait 11");
            Assert.Equal("ship1*", Dock(0));
            Assert.Equal(1, Sailing());
            Assert.Equal(793, Money, 2);
            Assert.Equal(1, Active("sea/unload")); // the unload bar
            Run("click sea/unload/0");
            Assert.Equal(813, Money, 2);
            Run("drag factory/box1/face sea/road");
            // With a second ship trading, the exp bar shows +20%, and in the next 14.5 seconds
            // each ship pays 20 × 1.2 = 24.
            Assert.Equal("+20%", Text("exp/addTxt"));
            Run("wait 14.5");
            Assert.Equal(813 + 2 * 24, Money, 2);
            Buy(1);
            var money = Money;
            Run("drag factory/box2/face sea/road");
            // A third ship is refused because both trade seats are taken; it stays in its dock
            // while the two trading ships keep earning 24 each.
            Assert.Equal(C.c("贸易数量最大"), Text("alert"));
            Assert.Equal("ship1", Dock(2));
            Assert.Equal(2, Proxies.player.GetRunningShipNum());
            Run("wait 14.5");
            Assert.Equal(money + 2 * 24, Money, 2);
        }

        [Fact]
        public void TappingATradingDockCallsItBackExceptInTutorialStep4()
        {
            Start();
            Buy(2);
            // In tutorial step 4, tapping the trading ship's dock only alerts. After the trip
            // completes, the same tap calls the ship back, and the last wait lets it return.
            Run("drag factory/box0/face factory/box1/hit", "wait 1", "drag factory/box1/face sea/road", "click factory/box1/face");
            Assert.Equal(C.c("等待船只完成一次贸易"), Text("alert"));
            Assert.Equal("ship2*", Dock(1));
            Run("wait 14", "click factory/box1/face", "wait 1");
            Assert.Equal("ship2", Dock(1));
            Assert.Equal(0, Sailing());
            Assert.Equal(0, Proxies.player.GetRunningShipNum());
            Assert.True(On("spdBtn") && On("buyG/buy1Btn")); // the tutorial has ended
        }

        [Fact]
        public void DropOnRecycleSellsTheShip()
        {
            Played();
            Buy(1);
            Run("drag factory/box0/face recycleBtn");
            // Recycling pays half of 107, the price the buy button shows after one purchase, and
            // removes the ship from the save.
            Assert.Equal(900 + 107 * 0.5, Money, 2);
            Assert.Equal("-", Dock(0));
            Assert.Empty(Proxies.player.vo.shipList);
        }

        [Fact]
        public void MergesLevelUpWithANewDockAndMoreTradeSeats()
        {
            Played();
            Buy(6);
            // box6 stays hidden at level 1. Three merges give 30 exp, which reaches level 2 with 5
            // left over.
            Assert.False(On("factory/box6"));
            Run("drag factory/box0/face factory/box1/hit", "drag factory/box2/face factory/box3/hit", "drag factory/box4/face factory/box5/hit", "wait 1");
            Assert.Equal("2", Text("exp/lvTxt"));
            Assert.Equal(5, Proxies.player.vo.exp);
            // This level-up lists seat and ship rows and no money reward, and it opens box6.
            Assert.True(On("lvUp") && On("lvUp/group/seat") && On("lvUp/group/ship"));
            Assert.False(On("lvUp/money"));
            Assert.Equal("0/3", Text("lvUp/group/ship/numTxt"));
            Assert.True(On("factory/box6"));
            Run("click lvUp/btn");
            Assert.False(On("lvUp"));
        }

        [Fact]
        public void SpeedBoostAdMakesTradingFasterWithCountdownThatSurvivesRestart()
        {
            var data = Played();
            Buy(1);
            Run("drag factory/box0/face sea/road");
            Assert.False(On("spdBtn/cdTxt"));
            // The boost ad starts a two-minute countdown, read as 2:00 or 1:59 depending on frame
            // timing, and leaves no blocker over the screen.
            Run("click spdBtn/btn");
            Assert.Matches("^(2:00|1:5[89])$", Text("spdBtn/cdTxt"));
            Assert.False(On("blocker"));
            Run("wait 7.5");
            // The first trade, worth 20, pays within 7.5 seconds under the boost, taking 900 to
            // 920.
            Assert.Equal(920, Money, 2);
            Restart(data);
            // The countdown is kept in the save, so after a restart it resumes a few seconds lower
            // and the boosted ship pays another 20 within 7.5 seconds.
            Assert.True(On("spdBtn/cdTxt"));
            Assert.Matches("^1:5[5-9]$", Text("spdBtn/cdTxt"));
            Run("wait 7.5");
            Assert.Equal(940, Money, 2);
        }

        static Transform WaitFor<T>(string path, float seconds) where T : Component
        {
            // Polls in 0.1-second game steps for the first T under path and returns its transform,
            // or null once the given seconds have passed.
            for (float t = 0; t < seconds; t += 0.1f)
            {
                var found = Harness.Find(path).GetComponentsInChildren<T>().FirstOrDefault();
                if (found != null) return found.transform;
                Harness.Wait(0.1f);
            }
            return null;
        }

        [Fact]
        public void GiftShipsArriveAndTheBoxOpensOnATapOrByItself()
        {
            Played();
            float start = Time.time;
            // A gift appears as a GiftAni child of the first free dock, and tapping it opens the
            // box into a ship1.
            var gift = WaitFor<GiftAni>("factory", 61);
            Assert.Equal("box0", gift.parent.name);
            Assert.Equal("-", Dock(0));
            Run("click factory/box0/" + gift.name);
            Assert.Equal("ship1", Dock(0));
            // One chain: the first gift comes within 60 seconds, the next 30 to 60 seconds after it.
            Harness.Wait(start + 60.05f - Time.time);
            // At 60.05 seconds only the tapped ship exists, so the next gift has not opened early.
            Assert.Single(Proxies.player.vo.shipList);
            gift = WaitFor<GiftAni>("factory/box1", 61);
            Assert.Equal("-", Dock(1));
            // Left alone, the box opens by itself within 5.1 seconds.
            Run("wait 5.1");
            Assert.Equal("ship1", Dock(1));
        }

        [Fact]
        public void ChestPaysEachTapUntilItsTapLimitOrLifetime()
        {
            Played();
            Buy(1);
            // F4 spawns a chest on the sea. Of ten taps, the first nine pay 10 × 20/14 each, and
            // the chest is gone afterwards.
            Run("drag factory/box0/face sea/road", "key F4");
            var chest = Harness.Find("sea/ships").GetComponentsInChildren<Chest>().Single();
            for (int i = 0; i < 10; i++) Run("click sea/ships/" + chest.name);
            Assert.Equal(900 + 9 * 10 * 20 / 14.0, Money, 1);
            Assert.Null(Harness.Find("sea/ships").GetComponentsInChildren<Chest>().FirstOrDefault());
            Run("key F4");
            chest = Harness.Find("sea/ships").GetComponentsInChildren<Chest>().Single();
            var at = chest.transform.localPosition;
            // A second chest sails on, is still there at 29 seconds and is gone by 30.1.
            Run("wait 29");
            Assert.NotEqual(at, chest.transform.localPosition); // it sails
            Assert.NotNull(Harness.Find("sea/ships").GetComponentsInChildren<Chest>().FirstOrDefault());
            Run("wait 1.1");
            Assert.Null(Harness.Find("sea/ships").GetComponentsInChildren<Chest>().FirstOrDefault());
        }

        [Fact]
        public void BuyPricesGrowPerTierAndTheWatchedSaleIsUsedOnce()
        {
            Played();
            var p = Proxies.player;
            p.vo.onSaleShip = 1; p.vo.percentOff = 0.8f;
            Buy(1);
            // A tier-1 sale with percentOff 0.8 charges full price until the ad is watched. After
            // that, one buy pays 107 × 0.2 = 21.4 and clears both the sale and the watched flag.
            Assert.Equal(900, Money, 2); // no discount before the ad
            Assert.Equal(1, p.vo.onSaleShip);
            p.vo.onSaleAdWatched = true;
            Buy(1);
            Assert.Equal(900 - 107 * 0.2, Money, 2);
            Assert.Equal(0, p.vo.onSaleShip);
            Assert.False(p.vo.onSaleAdWatched);
            Assert.Equal("114", Text("buyG/buy1Btn/priceTxt"));
            // Tier 2 starts at 250 and its next price is 250 × 1.15 = 287.5, while tier 1 has
            // moved to 114.49 after two buys and shows as 114.
            Assert.True(p.BuyShip(2));
            Assert.Equal(900 - 21.4 - 250, Money, 2);
            Assert.Equal(287.5, p.GetShipPrice(2).ToFloat(), 2);
            Assert.Equal(114.49, p.GetShipPrice(1).ToFloat(), 2);
            // Money exactly equal to the price is enough, and the new ship takes the first free
            // dock, box3.
            p.money = p.GetFirstShipPrice();
            Buy(1);
            Assert.Equal(0, Money, 2);
            Assert.Equal("ship1", Dock(3));
        }

        [Fact]
        public void OneMergeCanRaiseSeveralLevelsAndTopLevelsAwardMoney()
        {
            var data = Start();
            Proxies.player.vo.newbieStep = 6;
            Proxies.player.vo.lv = 6;
            Restart(data);
            Assert.True(On("factory/box9"));
            Buy(3);
            Run("drag factory/box0/face sea/road");
            Proxies.player.vo.exp = 95; // lv6 needs 50, lv7 55, lv8 60
            // The merge's 10 exp makes 105: 50 raises lv6 and 55 raises lv7, leaving 0 at lv8.
            Run("drag factory/box1/face factory/box2/hit", "wait 1");
            Assert.Equal(8, Proxies.player.vo.lv);
            Assert.Equal(0, Proxies.player.vo.exp);
            Assert.Equal("8", Text("exp/lvTxt"));
            // This level-up shows a money award instead of seat and ship rows, and claiming it
            // pays 60 × 20/14.
            Assert.True(On("lvUp/money"));
            Assert.False(On("lvUp/group/seat") || On("lvUp/group/ship"));
            var money = Money;
            Run("click lvUp/btn");
            Assert.Equal(money + 20 / 14.0 * 60, Money, 1);
        }

        [Fact]
        public void DropsThatNeitherMoveNorMergeLeaveTheDocks()
        {
            Played();
            Buy(2);
            // The first drop sends box1 onto the route. Dropping box0 on the trading box1, or back
            // on itself, changes nothing.
            Run("drag factory/box1/face sea/road", "drag factory/box0/face factory/box1/hit", "drag factory/box0/face factory/box0/hit");
            Assert.Equal("ship1 ship1*", Dock(0) + " " + Dock(1));
            // Two gift ship12 open into box2 and box3 within 6 seconds, and dropping one on the
            // other neither merges them nor gives exp.
            Proxies.player.GiveGift(12);
            Proxies.player.GiveGift(12);
            Run("wait 6", "drag factory/box2/face factory/box3/hit");
            Assert.Equal("ship12 ship12", Dock(2) + " " + Dock(3));
            Assert.Equal(4, Proxies.player.vo.shipList.Count);
            Assert.Equal(0, Proxies.player.vo.exp);
        }
    }
}

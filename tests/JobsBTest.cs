/*
 * Checks the game's panels and timed rules: the mall and its sales, free upgrades, offline profit,
 * settings and languages, sign-in, the real-name form, the tutorial, the debug keys, autosave and
 * the speed boost. Most tests drive the UI with Click, while others set fields of
 * Proxies.player.vo and call the player's methods directly. Ago turns a number of seconds into a
 * FILETIME that far before Core.timer's clock, so a test can make an event look as if it happened
 * earlier. Away writes such a time into the save and starts again on the same folder. The
 * real-name tests point the game at a local address through GAME_REQUEST_HOST and restore the old
 * value afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.lorronex.tools;
using framework;
using framework.utils;
using framwork.cc;
using managers;
using UnityEngine;
using UnityEngine.UI;
using utils;
using Xunit;

namespace tests
{
    public class JobsBTest
    {
        /// <summary>
        /// Path prefixes for the mall's ship rows and the opened settings menu, plus the alert text
        /// that a rejected real-name form shows.
        /// </summary>
        const string Row = "mall/shipGroup/view/content/", Open = "setup/menu/open/", Bad = "您输入的姓名和身份证号码不匹配";

        // Paths as the example's commands read them (a number is a child index).
        static Transform F(string path) => Harness.Find(path);

        static string T(string path) => F(path).GetComponent<Text>().text;
        static bool On(string path) => F(path).gameObject.activeInHierarchy;
        /// <summary>
        /// Fails unless the command output starts with clicked, so a missing or hidden target stops
        /// the test at this point.
        /// </summary>
        static void Click(string path) => Assert.StartsWith("clicked", Harness.Run("click " + path));
        /// <summary>
        /// A negative count gives a time in the future.
        /// </summary>
        static long Ago(double seconds) => Core.timer.Now().AddSeconds(-seconds).ToFileTimeUtc();
        static int Chests => GameObject.Find("Canvas").GetComponentsInChildren<game.ui.Chest>().Length;

        /// <summary>
        /// Restores the previous Console writer even if act throws.
        /// </summary>
        static string Out(Action act)
        {
            var w = new StringWriter();
            var old = Console.Out;
            Console.SetOut(w);
            try { act(); } finally { Console.SetOut(old); }
            return w.ToString();
        }

        static void Menu()
        {
            Click("setup/menu/menuBtn");
            // The half-second wait lets the menu finish opening before its buttons are clicked.
            Harness.Wait(0.5f);
        }

        static void Away(string data, double seconds)
        {
            // This starts again without Host.Quit, because quitting would save and overwrite the
            // backdated time.
            Proxies.player.vo.time = Ago(seconds);
            Proxies.service.Save(Proxies.player.vo);
            Harness.Start(data);
        }

        static void Submit(string id, string name, int polls = 50)
        {
            F("fcm/renzheng/idTxt").GetComponent<InputField>().text = id;
            F("fcm/renzheng/nameTxt").GetComponent<InputField>().text = name;
            Click("fcm/renzheng/btn");
            // The real sleeps give the service time to answer while game time advances. Polling
            // stops once the form closes, and with polls 0 the result is read straight away.
            for (int i = 0; i < polls && On("fcm/renzheng"); i++) { Thread.Sleep(20); Harness.Wait(0.05f); }
        }

        static string RequestHost(string value)
        {
            // Returns the previous value so the caller can restore it in finally.
            var old = Environment.GetEnvironmentVariable("GAME_REQUEST_HOST");
            Environment.SetEnvironmentVariable("GAME_REQUEST_HOST", value);
            return old;
        }

        [Fact]
        public void MallShowsLocksAndSaleAndBuys()
        {
            Harness.Start();
            var vo = Proxies.player.vo;
            // At level 3, row 1 shows a lock, no buy button and a lvTxt of 3, and the sale sits on
            // ship 1.
            vo.lv = 3;
            Click("buyG/mallBtn");
            Assert.True(On(Row + "group/1/lockBtn"));
            Assert.False(On(Row + "group/1/buyBtn"));
            Assert.Equal("3", T(Row + "txtGroup/1/lvTxt"));
            Assert.Equal(1, vo.onSaleShip);
            // The sale label follows percentOff: 0.5 shows -50%, 0.8 shows -80%, and any other
            // value shows FREE!.
            Assert.Equal(vo.percentOff == 0.5f ? "-50%" : vo.percentOff == 0.8f ? "-80%" : "FREE!", T(Row + "txtGroup/0/adTxt"));
            Click(Row + "group/0/adBtn");
            Assert.False(On(Row + "group/0/adBtn"));
            // The price text is read before buying and must hold the amount actually charged
            // between > and <, as rich text.
            var shown = T(Row + "txtGroup/0/moneyTxt");
            Click(Row + "group/0/buyBtn");
            Assert.Contains(">" + ((Value)1000 - Proxies.player.money) + "<", shown);
            Assert.Equal(Proxies.player.money.ToString(), T("mall/moneyTxt"));
            Assert.Equal("107", T(Row + "txtGroup/0/moneyTxt"));
            Assert.Equal(0, vo.onSaleShip);
            // Buying uses up the sale, the row goes back to the normal price of 107, and a
            // 300-second sale cooldown starts.
            Assert.True(Proxies.player.IsInCd(vo.onSaleBeginTime, 300));
            // The sale moves to another ship: the old row keeps no ad offer.
            Click("mall/closeBtn");
            // F1 clears the sale, so the next mall opening draws a new one on row 0. With
            // maxComboShipId 3, the draw lands on ship 2, one below it.
            Harness.Run("key F1");
            Click("buyG/mallBtn");
            Assert.True(On(Row + "group/0/adBtn"));
            Click("mall/closeBtn");
            vo.maxComboShipId = 3;
            Harness.Run("key F1");
            Click("buyG/mallBtn");
            Assert.Equal(2, vo.onSaleShip);
            Assert.False(On(Row + "group/0/adBtn") || On(Row + "txtGroup/0/adTxt"));
            Assert.True(On(Row + "group/1/adBtn"));
        }

        [Fact]
        public void FreeUpgradeOfferedByOddsAndGivenByAd()
        {
            Harness.StartPlayed();
            Proxies.player.vo.maxComboShipId = 3;
            // Odds of 0 never offer the free upgrade after a merge, and odds of 1 always do.
            Proxies.data.varData.shipUpgradeOdds = 0;
            Harness.Run("click buyG/buy1Btn", "click buyG/buy1Btn", "click buyG/buy1Btn", "click buyG/buy1Btn");
            Harness.Run("drag factory/box0/face factory/box1/hit", "wait 1");
            Assert.False(On("newShip"));
            Proxies.data.varData.shipUpgradeOdds = 1;
            Harness.Run("drag factory/box2/face factory/box3/hit");
            Assert.True(On("newShip/btn2"));
            Click("newShip/btn2");
            Assert.False(On("newShip"));
            // The upgraded ship arrives as a gift that opens within 6 seconds, and show then lists
            // the asserted dock layout.
            Assert.Contains("docks: ship3 - - ship2 - -", Harness.Run("wait 6", "show"));
        }

        [Fact]
        public void OfflineProfitPaidOnCloseAndDoubledByAd()
        {
            var data = Harness.Start();
            // A running ship is needed for any offline profit, and an hour away opens the offline
            // panel.
            Proxies.player.AddShip(1, 0).isRun = true;
            Away(data, 3600);
            Assert.True(On("offline"));
            var shown = T("offline/moneyTxt");
            var before = Proxies.player.money;
            Click("offline/closeBtn");
            Assert.False(On("offline"));
            // Closing the panel pays exactly the amount it showed.
            Assert.Equal(shown, (Proxies.player.money - before).ToString());
            Away(data, 3600);
            before = Proxies.player.money;
            // The profit is read before btn2, which pays twice that amount; the range allows 1
            // either way for rounding.
            var profit = Proxies.player.GetOfflineProfit().value;
            Click("offline/btn2");
            Assert.False(On("offline"));
            Assert.InRange((Proxies.player.money - before).value, 2 * profit - 1, 2 * profit + 1);
        }

        [Fact]
        public void SettingsRelabelSoundAndMoreGames()
        {
            Harness.Start();
            Menu();
            Click(Open + "langBtn");
            Harness.Wait(0.5f);
            string[] games = { "更多游戏", "更多遊戲", "More games" }, signs = { "帐号登录", "帳號登入", "Sign in" };
            // Index 2 comes first and last, so each label is checked both when switching to a
            // language and when switching back.
            foreach (var i in new[] { 2, 0, 1, 2 })
            {
                Click("setup/menu/lang/" + i);
                Assert.Equal(games[i], T(Open + "gameTxt"));
                Assert.Equal(signs[i], T(Open + "exitTxt"));
                Assert.Equal(C.list[i].name, T(Open + "langTxt"));
                Assert.Equal(C.list[i].type, Proxies.player.vo.language);
            }
            // The sound button toggles noVolume and which of its open and close icons is shown.
            Click(Open + "voiceBtn");
            Assert.True(Proxies.player.vo.noVolume);
            Assert.True(On(Open + "voiceBtn/close") && !On(Open + "voiceBtn/open"));
            Click(Open + "voiceBtn");
            Assert.True(On(Open + "voiceBtn/open") && !On(Open + "voiceBtn/close"));
            Click(Open + "gameBtn");
            Harness.Wait(0.5f);
            // The more-games list logs a store link for its first entry.
            Assert.Contains("details?id=com.wifi.oceantradeking", Out(() => Click("setup/menu/ads/ad0")));
        }

        [Fact]
        public void SignInPickerRankSignOutAndShare()
        {
            var data = Harness.Start();
            // Clearing the boards leaves this record's score as the only entry.
            Plat.boards.Clear();
            Assert.False(On("signin")); // a new record plays as "self"
            Menu();
            // With no platform, the exit button reads as sign-in, passed through the language
            // table as the game does.
            Assert.Equal("帐号登录".c(), T(Open + "exitTxt"));
            Click(Open + "exitBtn");
            Assert.True(On("signin"));
            // Signing in closes the picker. After the restart, 1000 plus 234 shows on the board as
            // 1234.
            Click("signin/plats/google");
            Assert.False(On("signin"));
            Proxies.player.AddMoney(234);
            Harness.Restart(data);
            Assert.False(On("signin"));
            Menu();
            Assert.Equal("退出登录".c(), T(Open + "exitTxt"));
            Assert.False(On(Open + "shardBtn"));
            Assert.Contains("board highscores: 1234", Out(() => Click(Open + "rankBtn")));
            // Signing out hides the rank button, and the next start opens the picker, whose close
            // button leaves signPlat null.
            Click(Open + "exitBtn");
            Harness.Wait(0.5f);
            Menu();
            Assert.Equal("帐号登录".c(), T(Open + "exitTxt"));
            Assert.False(On(Open + "rankBtn"));
            Harness.Restart(data);
            Click("signin/closeBtn");
            Assert.False(On("signin"));
            Assert.Null(Proxies.player.vo.signPlat);
            Menu();
            Click(Open + "exitBtn");
            // With the second platform, the rank button stays hidden and share prints to the
            // console.
            Click("signin/plats/fb");
            Harness.Wait(0.5f);
            Menu();
            Assert.False(On(Open + "rankBtn"));
            Assert.Contains("[Plat] share: ", Out(() => Click(Open + "shardBtn")));
        }

        [Fact]
        public void RealNameFormAdultPassesMinorQuits()
        {
            // Binding port 0 gets a free port from the system, which is released for the service
            // to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var service = new realname.RealNameService();
            service.Start(port);
            var old = RequestHost("http://127.0.0.1:" + port);
            try
            {
                var data = Harness.Start();
                // A mismatched name keeps the form open and shows the Bad alert.
                Submit("110101199001011234", "Tom");
                Assert.True(On("fcm/renzheng"));
                Assert.Equal(Bad, T("alert"));
                // This identity leads to the fcm alert, whose button quits the game. Start, not
                // Restart, follows because Host.Quit has already run.
                Submit("110101201501011234", "张小明");
                Assert.True(On("fcm/alert"));
                Click("fcm/alert/btn");
                Assert.True(Host.quit);
                Harness.Start(data);
                // An accepted identity closes the form and writes data2, so later starts skip the
                // form.
                Submit("110101199001011234", "张三");
                Assert.False(On("fcm"));
                Assert.True(File.Exists(Path.Combine(data, "data2")));
                Harness.Restart(data);
                Assert.False(On("fcm"));
            }
            finally { RequestHost(old); service.Stop(); }
        }

        [Fact]
        public void TutorialStepsThenGiftsAndChests()
        {
            Harness.Start();
            var vo = Proxies.player.vo;
            Assert.False(On("spdBtn"));
            // Two buys move the tutorial to step 2 and hide the buy button; the merge and the drag
            // to the route then take it to steps 3 and 4.
            Harness.Run("click buyG/buy1Btn", "click buyG/buy1Btn");
            Assert.Equal(2, vo.newbieStep);
            Assert.False(On("buyG/buy1Btn"));
            Harness.Run("drag factory/box0/face factory/box1/hit");
            Assert.Equal(3, vo.newbieStep);
            Harness.Run("drag factory/box1/face sea/road");
            Assert.Equal(4, vo.newbieStep);
            // Twenty seconds complete the first trip (step 5). Tapping the dock then ends the
            // tutorial and shows the buy and boost buttons.
            Harness.Wait(20);
            Assert.Equal(5, vo.newbieStep);
            Click("factory/box1/face");
            Assert.False(Proxies.player.IsNewbie());
            Assert.True(On("buyG/buy1Btn") && On("spdBtn"));
            bool chest = false;
            // Checked once a second for 95 seconds, a chest must appear at least once.
            for (int i = 0; i < 95; i++, Harness.Wait(1)) chest |= Chests > 0;
            Assert.True(chest);
            Assert.Contains("docks: ship1 ship2", Harness.Run("show"));
        }

        [Fact]
        public void KeysResetSaleGiveShipExperienceAndChest()
        {
            Harness.Start();
            var vo = Proxies.player.vo;
            vo.onSaleShip = 1;
            vo.onSaleAdWatched = true;
            vo.onSaleBeginTime = Ago(10);
            // F1 resets the sale ship, the watched flag and the begin time to zero.
            Harness.Run("key F1");
            Assert.True(vo.onSaleShip == 0 && !vo.onSaleAdWatched && vo.onSaleBeginTime == 0);
            // F2 gives a ship11 gift that opens within 6 seconds, F3 sets level 4 with 10 of 40
            // exp, and F4 spawns one chest.
            Assert.Contains("docks: ship11 -", Harness.Run("key F2", "wait 6", "show"));
            Assert.Contains("level 4  exp 10/40", Harness.Run("key F3", "show"));
            Harness.Run("key F4");
            Assert.Equal(1, Chests);
        }

        [Fact]
        public void AutosaveEachMinuteOnPauseAndClockIgnoresDeviceTime()
        {
            var data = Harness.Start();
            var p = Proxies.player;
            p.AddMoney(500);
            // The autosave timer runs on real time, as Unity's Stopwatch does.
            for (var clock = System.Diagnostics.Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 58; Thread.Sleep(500)) Harness.Wait(0.5f);
            // After 58 seconds of real time, the save still holds the old money. Three seconds
            // later the once-a-minute autosave has written it.
            Assert.NotEqual(p.money.value, Proxies.service.Load().value);
            Thread.Sleep(3000);
            Harness.Wait(0.1f);
            Assert.Equal(p.money.value, Proxies.service.Load().value);
            p.AddMoney(500);
            // Pausing saves at once.
            Host.Pause(true);
            Assert.Equal(p.money.value, Proxies.service.Load().value);
            // The device clock jumped an hour ahead while only 10 s of uptime passed: no offline profit.
            p.AddShip(1, 0).isRun = true;
            // The timer record is an hour behind on the device clock but only 10 seconds behind on
            // uptime, so the time away counts as too short for offline profit.
            XFile.SaveProtobufFile(Path.Combine(data, "data10"), new TimerVo { timestamp = TimeUtils.getTimestamp() - 3600, uptime = TimeUtils.getUptime() - 10 });
            Away(data, 3600);
            Assert.False(On("offline"));
        }

        [Fact]
        public void SpeedBoostAndOfflineProfitKeepToTheTimeZone()
        {
            var tz = Environment.GetEnvironmentVariable("TZ");
            try
            {
                foreach (var zone in new[] { "Asia/Shanghai", "America/New_York" })
                {
                    Environment.SetEnvironmentVariable("TZ", zone);
                    // The cache is cleared so that TimeZoneInfo.Local picks up the new TZ. The
                    // zone must have a non-zero offset for the check to test anything.
                    TimeZoneInfo.ClearCachedData();
                    Assert.NotEqual(TimeSpan.Zero, TimeZoneInfo.Local.BaseUtcOffset);
                    var data = Harness.StartPlayed();
                    Click("spdBtn/btn");
                    // In each zone the boost countdown starts at two minutes, and an immediate
                    // restart shows no offline panel, so the local offset does not enter elapsed
                    // times.
                    Assert.Matches("^(2:00|1:59)$", T("spdBtn/cdTxt"));
                    Proxies.player.AddShip(1, 0).isRun = true;
                    Harness.Restart(data);
                    Assert.False(On("offline"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void OfflineProfitOnlyOverSixtySecondsOfTrading()
        {
            Harness.Start();
            var p = Proxies.player;
            p.vo.time = Ago(3600);
            // With no running ship the profit is 0. A running ship away for 55 seconds also earns
            // 0, which is under the 60-second minimum.
            Assert.Equal(0, p.GetOfflineProfit().value);
            p.AddShip(1, 0).isRun = true;
            p.vo.time = Ago(55);
            Assert.Equal(0, p.GetOfflineProfit().value);
            p.vo.time = Ago(3600);
            // An hour away pays half the per-second profit for each second, perProfit × 3600 ×
            // 0.5, within 0.1%.
            double expected = p.GetPerProfit().value * 3600 * 0.5;
            Assert.InRange(p.GetOfflineProfit().value, expected * 0.999, expected * 1.001);
            // A save time an hour in the future pays nothing.
            p.vo.time = Ago(-3600);
            Assert.Equal(0, p.GetOfflineProfit().value);
        }

        [Fact]
        public void SpeedBoostTimeLeftAndCooldown()
        {
            Harness.Start();
            var p = Proxies.player;
            Assert.True(p.GetFastLeftSeconds() <= 0);
            Assert.Equal(1, p.GetSpd());
            p.FastSpd();
            // The boost lasts 120 seconds and doubles GetSpd. Begun 121 seconds ago, it has run
            // out: negative time left and speed 1.
            Assert.InRange(p.GetFastLeftSeconds(), 119, 120);
            Assert.Equal(2, p.GetSpd());
            p.vo.fastBeginTime = Ago(121);
            Assert.True(p.GetFastLeftSeconds() < 0);
            Assert.Equal(1, p.GetSpd());
            // IsInCd is true while fewer than the given 300 seconds have passed since the time.
            Assert.True(p.IsInCd(Ago(290), 300));
            Assert.False(p.IsInCd(Ago(310), 300));
        }

        [Fact]
        public void SaleDrawNeedsLevelAndCooldownAndKeepsPendingSale()
        {
            Harness.Start();
            var p = Proxies.player;
            var vo = p.vo;
            vo.lv = 2;
            // Below level 3 no sale is drawn.
            p.UpdateOnSale();
            Assert.Equal(0, vo.onSaleShip);
            vo.lv = 3;
            // At level 3, a sale begun 200 seconds ago is still inside its 300-second cooldown.
            vo.onSaleBeginTime = Ago(200);
            p.UpdateOnSale();
            Assert.Equal(0, vo.onSaleShip);
            vo.onSaleBeginTime = Ago(400);
            vo.maxComboShipId = 5;
            // With maxComboShipId 5, each of 30 draws picks ship 4, one below it. The discount
            // comes from onSaleRandomNum: under 20 gives 0.5, under 50 gives 0.8, and anything
            // else gives 1. onSaleShip is zeroed after each draw.
            for (int i = 0; i < 30; i++, vo.onSaleShip = 0)
            {
                p.UpdateOnSale();
                Assert.Equal(4, vo.onSaleShip);
                int n = vo.onSaleRandomNum;
                Assert.Equal(n < 20 ? 0.5f : n < 50 ? 0.8f : 1f, vo.percentOff);
            }
            // A pending sale is kept rather than redrawn.
            vo.onSaleShip = 2;
            p.UpdateOnSale();
            Assert.Equal(2, vo.onSaleShip);
        }

        [Fact]
        public void RealNameFormLocalChecks()
        {
            // No service is started at this host, and polls 0 reads the alert at once, so only the
            // form's own checks decide each case.
            var old = RequestHost("http://127.0.0.1:9");
            try
            {
                Harness.Start();
                // A 15-digit number and an 18-character one ending in x pass, while 16 digits or
                // 18 ending in A fail. Names of 2 and 10 characters pass, while 1 or 11
                // characters, or a mix with Latin letters, fail.
                var cases = new (string id, string name, bool ok)[]
                {
                    ("110101900101123", "张三", true), ("11010119900101123x", "一二三四五六七八九十", true),
                    ("1101011990010112", "张三", false), ("11010119900101123A", "张三", false),
                    ("110101199001011234", "张", false), ("110101199001011234", "一二三四五六七八九十一", false),
                    ("110101199001011234", "张san", false),
                };
                foreach (var c in cases)
                {
                    // The alert is cleared first so that a pass shows as empty text rather than
                    // the previous case's message.
                    F("alert").GetComponent<Text>().text = "";
                    Submit(c.id, c.name, 0);
                    Assert.Equal(c.ok ? "" : Bad, T("alert"));
                }
            }
            finally { RequestHost(old); }
        }
    }
}

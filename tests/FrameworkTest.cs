/*
 * Unit tests for the framework layer. The main subject is the Value number type, a mantissa
 * coreValue times ten to the power coreExponent. The tests also cover the XFile save formats, the
 * service proxy's fallback to its backup, the clock-offset timer, formatters and style helpers,
 * input blocking, HTTP loaders, canvas fitting, MonoObject event forwarding, logging, delays and
 * localisation. Tests that need game services start them through Harness and advance time with
 * Harness.Wait or Host.Frame. The HTTP tests point GAME_REQUEST_HOST at a local listener and clear
 * it again in finally.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using framework;
using framework.gui;
using framework.gui.canvas;
using framework.gui.events;
using framework.utils;
using framwork.cc;
using managers;
using managers.protobufvo;
using scene.main.loading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using utils;
using utils.loader;
using Xunit;
using Event = com.jallevia.events.Event;

namespace tests
{
    public class FrameworkTest
    {
        /// <summary>
        /// Sets mantissa and exponent directly through the initializer, so a test states exact
        /// inputs without any conversion first.
        /// </summary>
        static Value V(double v, long e) => new Value { coreValue = v, coreExponent = e };

        /// <summary>
        /// The exponent must match exactly and the mantissa to six decimal places.
        /// </summary>
        static void Is(Value v, double m, long e)
        {
            Assert.Equal(e, v.coreExponent);
            Assert.Equal(m, v.coreValue, 6);
        }

        [Fact]
        public void ValueArithmeticAlignsExponentsAndNormalises()
        {
            // The results show the rules. 2,500,000 converts to 2500e3, and a plain operand is
            // rescaled to the Value's exponent (500 becomes 0.5e3). A result whose mantissa would
            // fall below 1000 drops to exponent 0, so 1500e3 - 1000e3 gives 500000e0. Multiplying
            // multiplies mantissas and adds exponents, then normalises: 2000×3000 = 6,000,000e6
            // becomes 6000e9. Division divides and subtracts, and dividing by zero leaves the
            // Value unchanged.
            Is(2500000, 2500, 3);
            Is(V(2500, 3) + 500, 2500.5, 3);
            Is(5 + V(2000, 3), 2000.005, 3);
            Is(V(2500, 3) - 500, 2499.5, 3);
            Is(V(1500, 3) - V(1000, 3), 500000, 0);
            Is(500 - V(2, 3), -1500, 0);
            Is(V(2000, 3) * V(3000, 3), 6000, 9);
            Is(V(6000, 9) / V(3000, 3), 2000, 3);
            Is(5 / V(1000, 3), 0.000005, 0);
            Is(V(6000, 9) / 0, 6000, 9);
            // Setting value treats the number as a mantissa at the existing exponent and then
            // normalises to exponent 0: 5 at exponent 4 reads as 50000e0, and 5 at exponent -2 as
            // 0.05e0.
            var odd = new Value { coreExponent = 4 };
            odd.value = 5;
            Is(odd, 50000, 0);
            var neg = new Value { coreExponent = -2 };
            neg.value = 5;
            Is(neg, 0.05, 0);
            // Both conversions give the full number: 2500.5e3 is 2,500,500.
            Assert.Equal(2500500, V(2500.5, 3).ToLong());
            Assert.Equal(2500500, V(2500.5, 3).ToInt());
        }

        [Fact]
        public void ValueComparisonWorksAcrossExponents()
        {
            // Comparisons use the whole magnitude, not the mantissa. 2500e3 is below 900e6 though
            // 2500 > 900, and 1,000,000 equals 1000e3, so neither < nor > holds.
            Assert.True(V(2500, 3) > 900);
            Assert.True((Value)900 < V(2500, 3));
            Assert.True(V(2500, 3) < V(900, 6));
            Assert.False(V(900, 6) < V(2500, 3));
            Assert.True(V(2000, 3) > V(1999, 3));
            Assert.True(V(2000, 3) >= V(2000, 3));
            Assert.True((Value)1500000 == V(1500, 3));
            Assert.False((Value)1000000 < V(1000, 3));
            Assert.False((Value)1000000 > V(1000, 3));
            Assert.True((Value)(-5) < 3);
        }

        [Fact]
        public void ValueStringUsesSuffixesAndDecimalsOnlyBelowHundred()
        {
            // The invariant culture fixes the thousands separator as a comma. Suffixes step every
            // three exponent digits: K at 3, M at 6, T at 12, then two letters from 15 (aa, ab at
            // 18). The second letter runs through 26 values before the first advances, so ba falls
            // at 15 + 26×3 = 93. Decimals appear only below 100 (12.50, but 150), and a suffixed
            // value drops its fraction (2500.4e3 shows as 2,500K).
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("1,000", ((Value)1000).ValueString);
            Assert.Equal("2,500K", V(2500.4, 3).ValueString);
            Assert.Equal("1,500M", V(1500, 6).ToString());
            Assert.Equal("7T", V(7, 12).ValueString);
            Assert.Equal("7aa", V(7, 15).ValueString);
            Assert.Equal("7ab", V(7, 18).ValueString);
            Assert.Equal("7ba", V(7, 93).ValueString);
            Assert.Equal("12.50", ((Value)12.5).ValueStringDecimal);
            Assert.Equal("150", ((Value)150).ValueStringDecimal);
            Assert.Equal("2,500K", V(2500, 3).ValueStringDecimal);
        }

        /// <summary>
        /// The "en" language string is what the salted-format test later looks for in the raw file
        /// bytes.
        /// </summary>
        static PlayGame Game(int lv) => new PlayGame { lv = lv, value = 12.5, exponent = 6, language = "en" };

        [Fact]
        public void XFileRoundTripsAllThreeFormats()
        {
            var dir = Directory.CreateTempSubdirectory("xfile").FullName;
            string p1 = Path.Combine(dir, "a"), p2 = Path.Combine(dir, "b"), p3 = Path.Combine(dir, "c");
            // Three formats: plain protobuf, SaveData1 with a password, and SaveData with a
            // password and a salt.
            XFile.SaveProtobufFile(p1, new TimerVo { timestamp = 11, uptime = 22, offset = 33 });
            var t = XFile.GetProtobufFile<TimerVo>(p1);
            Assert.Equal((11L, 22L, 33L), (t.timestamp, t.uptime, t.offset));
            XFile.SaveData1(p2, Game(4), "pw");
            var g = XFile.GetData1<PlayGame>(p2, "pw");
            Assert.Equal((4, 12.5, 6L, "en"), (g.lv, g.value, g.exponent, g.language));
            // The salted format must begin with the XFile.verification bytes and must not leave
            // the language string readable in the file.
            XFile.SaveData(p3, Game(5), "pw", "salty-salt");
            var bytes = File.ReadAllBytes(p3);
            Assert.Equal(XFile.verification, bytes[..XFile.verification.Length]);
            Assert.DoesNotContain("en", Encoding.UTF8.GetString(bytes));
            g = XFile.GetData<PlayGame>(p3, "pw", "salty-salt");
            Assert.Equal((5, 12.5, 6L, "en"), (g.lv, g.value, g.exponent, g.language));
            // Saving over an existing salted file replaces the record.
            XFile.SaveData(p3, Game(6), "pw", "salty-salt");
            Assert.Equal(6, XFile.GetData<PlayGame>(p3, "pw", "salty-salt").lv);
            // A missing file reads back as null in both the protobuf and the salted formats.
            Assert.Null(XFile.GetProtobufFile<TimerVo>(Path.Combine(dir, "none")));
            Assert.Null(XFile.GetData<PlayGame>(Path.Combine(dir, "none"), "pw", "salty-salt"));
        }

        [Fact]
        public void XFileRefusesWrongPasswordAndCorruptFile()
        {
            var dir = Directory.CreateTempSubdirectory("xfile").FullName;
            string p2 = Path.Combine(dir, "b"), p3 = Path.Combine(dir, "c");
            XFile.SaveData1(p2, Game(4), "pw");
            XFile.SaveData(p3, Game(5), "pw", "salty-salt");
            // For SaveData1, a wrong password only has to fail to give back lv 4; null, a throw or
            // a different record all pass. The salted format must return null both for a wrong
            // password and for a file that is not a save.
            Assert.NotEqual(4, Read(() => XFile.GetData1<PlayGame>(p2, "other"))?.lv);
            Assert.Null(XFile.GetData<PlayGame>(p3, "other", "salty-salt"));
            File.WriteAllText(p3, "not a save at all");
            Assert.Null(XFile.GetData<PlayGame>(p3, "pw", "salty-salt"));
        }

        // A damaged file may also be refused by throwing; either way it must not read as the saved record.
        static PlayGame Read(Func<PlayGame> f)
        {
            try { return f(); } catch (Exception) { return null; }
        }

        [Fact]
        public void ServiceProxyFallsBackToBackupThenToNewRecord()
        {
            // Harness.Start returns the folder that holds the proxy's files data and data1.
            var dir = Harness.Start();
            string data = Path.Combine(dir, "data"), data1 = Path.Combine(dir, "data1");
            var vo = Proxies.service.Load();
            vo.lv = 7;
            Proxies.service.Save(vo);
            vo.lv = 9;
            // After saving lv 7 and then lv 9, the fallback below shows data1 holding the record
            // from the save before last.
            Proxies.service.Save(vo);
            Assert.Equal(9, Proxies.service.Load().lv);
            // Cutting data down to its first 20 bytes damages it. Load then returns the backup's
            // lv 7 and writes the backup over data, so the two files match byte for byte.
            File.WriteAllBytes(data, File.ReadAllBytes(data)[..20]);
            Assert.Equal(7, Proxies.service.Load().lv);
            Assert.Equal(File.ReadAllBytes(data1), File.ReadAllBytes(data));
            File.Delete(data);
            File.Delete(data1);
            // With both files gone, Load builds a record from the initial level and money in
            // Proxies.data. It also saves that record at once under the scene's password and salt.
            var fresh = Proxies.service.Load();
            Assert.Equal(Proxies.data.lv.initLv, fresh.lv);
            Assert.Equal(Proxies.data.varData.initMoney.coreValue, fresh.value);
            Assert.Equal(fresh.lv, XFile.GetData<PlayGame>(data, Example.Scene.Password, Example.Scene.Salt).lv);
        }

        [Fact]
        public void TimerKeepsOffsetAgainstDeviceClockChanges()
        {
            var dir = Directory.CreateTempSubdirectory("game").FullName;
            // Uptime is TickCount64 milliseconds since start-up, in whole seconds, paired with the
            // current Unix time in seconds.
            long up = Environment.TickCount64 / 1000, ts = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Uptime went back (a reboot): the saved offset is kept.
            XFile.SaveProtobufFile(Path.Combine(dir, "data10"), new TimerVo { timestamp = ts, uptime = up + 1000, offset = 1800 });
            // The saved uptime being 1000 s ahead of the real one reads as a reboot, so the saved
            // 1800 s offset is kept. Core.timer.Now must then run about 1800 s behind
            // DateTime.Now.
            Harness.Start(dir);
            Assert.InRange((DateTime.Now - Core.timer.Now()).TotalSeconds, 1795, 1805);
            // CalculateOffset is private and reached by reflection. Its arguments are old and new
            // timestamp, old and new uptime, and the old offset.
            var calc = typeof(Timer).GetMethod("CalculateOffset", BindingFlags.NonPublic | BindingFlags.Instance);
            long Offset(long ts1, long ts2, long up1, long up2, long off1) => (long)calc.Invoke(Core.timer, new object[] { ts1, ts2, up1, up2, off1 });
            // While uptime moves forward, the cases fit: offset = old offset + timestamp change -
            // uptime change. Both advancing 60 s gives 0, and a 3660 s clock jump over 60 s of
            // uptime gives 3600, which a later consistent step keeps. The clock going from 4660 to
            // 1120 over 60 s cancels that back to 0, and the clock moving back 540 gives -600.
            // Uptime falling from 500 to 20 keeps the old 1800.
            Assert.Equal(0, Offset(1000, 1060, 100, 160, 0));
            Assert.Equal(3600, Offset(1000, 4660, 100, 160, 0));
            Assert.Equal(3600, Offset(4660, 4720, 160, 220, 3600));
            Assert.Equal(0, Offset(4660, 1120, 160, 220, 3600));
            Assert.Equal(-600, Offset(1000, 460, 100, 160, 0));
            Assert.Equal(1800, Offset(1000, 9000, 500, 20, 1800));
            // After a restart, the offset saved to data10 must still be about 1800 s.
            Harness.Restart(dir);
            var saved = XFile.GetProtobufFile<TimerVo>(Path.Combine(dir, "data10"));
            Assert.InRange(saved.offset, 1795, 1805);
        }

        [Fact]
        public void TimeFormatterFormats()
        {
            // 3725 s is 1 h 2 min 5 s. Neither field wraps: mmss lets minutes pass 59 (62:05), and
            // hhmm lets hours pass 23 (90000 s is 25:00). DayOrHM gives whole days for 172800 s
            // (48 h) but hours and minutes for 97200 s (27 h).
            Assert.Equal("01:02", TimeFormatter.hhmm(3725));
            Assert.Equal("25:00", TimeFormatter.hhmm(90000));
            Assert.Equal("62:05", TimeFormatter.mmss(3725));
            Assert.Equal("00:09", TimeFormatter.mmss(9));
            Assert.Equal("01:02:05", TimeFormatter.hhmmss(3725));
            Assert.Equal("2", TimeFormatter.DayOrHM(172800));
            Assert.Equal("27:00", TimeFormatter.DayOrHM(97200));
            var t = new DateTime(2024, 5, 6, 7, 8, 9, 250);
            // Converting to the integer form and back must keep the time exactly, milliseconds
            // included.
            Assert.Equal(t, TimeFormatter.ConvertIntDateTime(TimeFormatter.ConvertDateTimeInt(t)));
        }

        [Fact]
        public void StyleWrapsRichTextAndSetsShaderValues()
        {
            Assert.Equal("<color=#00FF00>a</color>", Style.SetColor("a", Style.extra));
            // SetBord wraps in <b> and SetSize wraps its input in <size>, so the tags nest in the
            // order the calls are made.
            Assert.Equal("<size=30><b>a</b></size>", Style.SetSize(Style.SetBord("a"), "30"));
            Assert.Equal(Style.strength, Style.GetQualityColor(6));
            Assert.Equal("#D9D9D9", Style.GetQualityColor(9));
            Host.Reset();
            var img = new GameObject("img").AddComponent<Image>();
            Style.SetGray(img, true);
            Assert.Equal(1, img.material.GetInt("_UseGray"));
            Style.SetGray(img, false);
            Assert.Equal(0, img.material.GetInt("_UseGray"));
            // Quality 3 with the flag on turns the gray mode on and sets the three scale values to
            // 0, 0.8 and 1.
            Style.SetQualityBlue(img, 3, true);
            Assert.Equal(1, img.material.GetInt("_UseGray"));
            Assert.Equal(0, img.material.GetFloat("_RScale"), 3);
            Assert.Equal(0.8f, img.material.GetFloat("_GScale"), 3);
            Assert.Equal(1, img.material.GetFloat("_BScale"), 3);
        }

        [Fact]
        public void TouchUtilsDisablesInputForAWhile()
        {
            Harness.Start();
            var es = EventSystem.current.gameObject;
            // Disabling input for 1 s deactivates the EventSystem's GameObject, and meanwhile
            // IsPointerOverUIObject reports true. At 0.9 s input is still off. By 1.1 s it is back
            // on, with the same EventSystem reactivated rather than replaced.
            TouchUtils.DisableInteractiveInTime(1);
            Assert.False(es.activeSelf);
            Assert.True(TouchUtils.IsPointerOverUIObject());
            Harness.Wait(0.9f);
            Assert.False(TouchUtils.isInteractive);
            Harness.Wait(0.2f);
            Assert.True(TouchUtils.isInteractive);
            Assert.True(es.activeSelf);
            Assert.Same(es, EventSystem.current.gameObject);
        }

        // A tiny HTTP server on this machine; GAME_REQUEST_HOST points the requests at it.
        static HttpListener Serve(Func<string, (int, string)> answer)
        {
            // Binding to port 0 lets the system pick a free port, which is then released and
            // handed to the HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            // The background thread answers each request by its path alone and ends when Close
            // makes GetContext throw. Because IsBackground is set, the thread does not keep the
            // test process alive.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = http.GetContext();
                        // Only the path is used, so the host named in a Loader's URL does not
                        // matter once the requests are redirected here.
                        var (code, body) = answer(ctx.Request.Url.AbsolutePath);
                        ctx.Response.StatusCode = code;
                        ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("GAME_REQUEST_HOST", $"http://127.0.0.1:{port}");
            return http;
        }

        /// <summary>
        /// Pumps frames until the loader fires COMPLETE or ERROR, at most 500 frames with a 5 ms
        /// sleep each, so at least 2.5 s of wall time. A null result means neither event arrived.
        /// onComplete runs inside the COMPLETE handler.
        /// </summary>
        static string Await(Loader loader, Action<Loader> onComplete = null)
        {
            string got = null;
            loader.AddEventListener(Event.COMPLETE, e => { got = "COMPLETE"; onComplete?.Invoke(loader); });
            loader.AddEventListener(Event.ERROR, e => got = "ERROR");
            for (int i = 0; i < 500 && got == null; i++) { Host.Frame(1 / 30f); Thread.Sleep(5); }
            return got;
        }

        [Fact]
        public void LoaderGetsOverHttpAndReportsErrors()
        {
            Harness.Start();
            var http = Serve(path => path == "/hello.txt" ? (200, "hello") : (404, ""));
            try
            {
                string text = null;
                Assert.Equal("COMPLETE", Await(new Loader("http://cdn.example/hello.txt"), l => text = l.www.downloadHandler.text));
                Assert.Equal("hello", text);
                var missing = new Loader("http://cdn.example/missing.txt");
                Assert.Equal("ERROR", Await(missing));
                Assert.Contains("404", missing.www.error);
            }
            finally { http.Close(); Environment.SetEnvironmentVariable("GAME_REQUEST_HOST", null); }
        }

        [Fact]
        public void AbItemParsesAndAbLoaderDownloadsItsRes()
        {
            // A resource string reads name_md5-size. The name is before the underscore, the md5
            // sits between underscore and dash, and the size is a long after the dash; res keeps
            // name and md5 without the size. A bare name has a null md5 and size 0, and a
            // non-numeric size throws FormatException. IsSame needs both md5 and size to match.
            var item = new AbItem("ui_abc-5");
            Assert.Equal(("ui_abc", "ui", "abc", 5L), (item.res, item.name, item.md5, item.size));
            var bare = new AbItem("ui");
            Assert.Equal(("ui", "ui", null, 0L), (bare.res, bare.name, bare.md5, bare.size));
            Assert.True(item.IsSame(new AbItem("ui_abc-5")));
            Assert.False(item.IsSame(new AbItem("ui_abd-5")));
            Assert.False(item.IsSame(new AbItem("ui_abc-6")));
            Assert.Throws<FormatException>(() => new AbItem("ui_abc-x"));
            Harness.Start();
            var http = Serve(path => path == "/ab/ui_abc" ? (200, "12345") : (404, ""));
            try
            {
                float got = -1;
                // The request path is the base path plus res (/ab/ui_abc). After the 5-byte body,
                // bytesDownloaded is 5 and progress 1, while a Loader that never ran reports
                // progress 0.
                var loader = new AbLoader("http://cdn.example/ab/", item);
                Assert.Equal("COMPLETE", Await(loader, l => got = ((AbLoader)l).bytesDownloaded));
                Assert.Equal(5f, got);
                Assert.Equal((5f, 1f), (loader.bytesDownloaded, loader.progress));
                Assert.Equal(0f, new Loader().progress);
                Assert.Equal("ui_abc", loader.res);
            }
            finally { http.Close(); Environment.SetEnvironmentVariable("GAME_REQUEST_HOST", null); }
        }

        [Fact]
        public void MyCanvasFitsDesignSizeAndMapsWorldToCanvasPoints()
        {
            Harness.Start();
            var go = GameObject.Find("Canvas");
            var mc = new MyCanvas(go);
            var px = mc.canvas.pixelRect.size;
            // size1080P must keep the design aspect ratio, fit inside the canvas pixel rect, and
            // be centred so both margins are equal (x*2 + width equals the pixel width).
            var fit = mc.size1080P;
            Assert.Equal(ScreenSize.Resolution.x / ScreenSize.Resolution.y, fit.width / fit.height, 3);
            Assert.True(fit.width <= px.x + 0.01f && fit.height <= px.y + 0.01f);
            Assert.Equal(px.x, fit.x * 2 + fit.width, 2);
            Assert.Equal(px.y, fit.y * 2 + fit.height, 2);
            var child = new GameObject("probe").AddComponent<RectTransform>();
            child.SetParent(go.transform, false);
            child.anchoredPosition = new Vector2(100, -200);
            // A child at anchored (100,-200) maps back to (100,-200), so WorldToUIPoint gives
            // coordinates in the canvas's own units. ScreenSize.WorldToUIPoint2 must give the same
            // point.
            var p = mc.WorldToUIPoint(child.position);
            Assert.Equal(100, p.x, 2);
            Assert.Equal(-200, p.y, 2);
            Assert.Equal(p, ScreenSize.WorldToUIPoint2(mc.canvas, child.position));
        }

        [Fact]
        public void MonoObjectReceivesItsGameObjectsFramesAndCoroutines()
        {
            Host.Reset();
            var go = new GameObject("m");
            var mo = new MonoObject();
            // Hands the GameObject to the MonoObject; its UPDATE, APPLICATION_QUIT and DESTROY
            // events and the coroutine below then follow that object.
            mo.UpdateGameObject(go);
            int updates = 0, steps = 0, quits = 0, destroys = 0;
            mo.AddEventListener(MonoEvent.UPDATE, e => updates++);
            mo.AddEventListener(MonoEvent.APPLICATION_QUIT, e => quits++);
            mo.AddEventListener(MonoEvent.DESTROY, e => destroys++);
            System.Collections.IEnumerator Count() { while (true) { steps++; yield return null; } }
            mo.StartCoroutine(Count());
            for (int i = 0; i < 3; i++) Host.Frame(1 / 30f);
            Assert.Equal(3, updates);
            // Three frames give three updates, while the coroutine is allowed either 3 or 4 steps.
            Assert.InRange(steps, 3, 4);
            Host.Quit();
            Assert.Equal(1, quits);
            // The destroy takes effect on the next frame, which must raise DESTROY once and no
            // further UPDATE.
            UnityEngine.Object.Destroy(go);
            Host.Frame(1 / 30f);
            Assert.Equal(1, destroys);
            Assert.Equal(3, updates);
        }

        [Fact]
        public void LogAddsTheTimeOfDay()
        {
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { framework.log.Log.C("loaded"); }
            finally { Console.SetOut(old); }
            // The message is followed by the time of day in parentheses: hours, minutes, seconds
            // and three-digit milliseconds.
            Assert.Matches(@"^loaded \(\d\d:\d\d:\d\d \d{3}\)\r?\n$", sw.ToString());
        }

        [Fact]
        public void DelayLaterAndTimerRunOnFrames()
        {
            Harness.Start();
            int timed = 0, framed = 0, later = 0, ticks = 0;
            // The delay counts seconds by default and frames when the third argument is true. A
            // zero delay runs inside the call itself.
            Core.delay.SetTimeOut(() => timed++, 1);
            Core.delay.SetTimeOut(() => framed++, 2, true);
            bool now = false;
            Core.delay.SetTimeOut(() => now = true, 0);
            Assert.True(now);
            Action f = () => later++;
            // Queuing the same action twice with CallLater runs it once, on the next frame.
            Core.CallLater(f);
            Core.CallLater(f);
            Assert.Equal(0, later);
            Harness.Wait(1 / 30f);
            Assert.Equal((1, 0), (later, framed));
            Harness.Wait(1 / 30f);
            Assert.Equal(1, framed);
            // The total waited is about 0.87 s here, too early for the 1 s timeout, and about 1.07
            // s after the next wait, when it must have fired.
            Harness.Wait(0.8f);
            Assert.Equal(0, timed);
            Harness.Wait(0.2f);
            Assert.Equal((1, 1, 1), (timed, framed, later));
            // The 200 is in milliseconds, as the 250 ms sleeps show. Ticks come only on a frame:
            // none after one frame, one after a 250 ms sleep plus a frame, and none after Stop.
            var timer = new XTimer(Core.mono, 200, () => ticks++);
            timer.Start();
            Harness.Wait(1 / 30f);
            Assert.Equal(0, ticks);
            Thread.Sleep(250);
            Harness.Wait(1 / 30f);
            Assert.Equal(1, ticks);
            timer.Stop();
            Thread.Sleep(250);
            Harness.Wait(1 / 30f);
            Assert.Equal(1, ticks);
        }

        [Fact]
        public void LanguageTablesTranslateAndRelabelBoundTexts()
        {
            Host.Reset();
            // Lookups use the simplified-Chinese phrase as the key, and a phrase missing from the
            // tables comes back unchanged.
            C.ChangeLanguage("cht");
            Assert.Equal("更多遊戲", "更多游戏".c());
            C.ChangeLanguage("en");
            Assert.Equal("More games", "更多游戏".c());
            Assert.Equal("没有这个词", "没有这个词".c());
            var go = new GameObject("label");
            var txt = go.AddComponent<Text>();
            var label = go.AddComponent<LocalTextFiled>();
            // The label keeps its key and relabels its Text on each language change, but only
            // while active. A change made while it is inactive is applied when it is enabled
            // again.
            label.SetText("更多游戏");
            Assert.Equal("More games", txt.text);
            C.ChangeLanguage("cht");
            Assert.Equal("更多遊戲", txt.text);
            C.ChangeLanguage("chs");
            Assert.Equal("更多游戏", txt.text);
            go.SetActive(false);
            C.ChangeLanguage("en");
            Assert.Equal("更多游戏", txt.text);
            go.SetActive(true);
            Assert.Equal("More games", txt.text);
            // With arguments, the pattern is filled in the way string.Format does it.
            label.SetText("{0} x{1}", "a", 2);
            Assert.Equal("a x2", txt.text);
            // A baseKey set while the object is inactive is applied when the object is activated.
            var keyed = new GameObject("keyed");
            keyed.SetActive(false);
            keyed.AddComponent<Text>();
            keyed.AddComponent<LocalTextFiled>().baseKey = "更多游戏";
            keyed.SetActive(true);
            Assert.Equal("More games", keyed.GetComponent<Text>().text);
            var ui = CultureInfo.CurrentUICulture;
            try
            {
                // The device UI culture decides the default language. The original culture is put
                // back in finally so later tests are unaffected.
                CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
                Assert.Equal(C.CHT, C.GetNormalLang());
                CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
                Assert.Equal(C.EN, C.GetNormalLang());
            }
            finally { CultureInfo.CurrentUICulture = ui; }
        }
    }
}

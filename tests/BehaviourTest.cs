/*
 * Behaviour tests for the game's UI and scene components. Each test builds the GameObjects a
 * component needs and drives it with simulated frames, pointer events or SendMessage calls. It
 * then asserts on positions, alpha, callbacks or whether the object was destroyed. Every test but
 * the digit-validator one calls Reset first, because the host, tweens and the static interactivity
 * flag outlive a test. Run advances time in whole 1/30 s frames, so asserted timings hold only to
 * about a frame. Destruction is checked with == null, relying on Unity's rule that a destroyed
 * object compares equal to null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using component;
using DG.Tweening;
using managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class BehaviourTest
    {
        /// <summary>
        /// Clears state that survives between tests: the host, every running tween, and the static
        /// interactivity flag. Without the flag reset, a test that disabled input would leave it
        /// off for the next test.
        /// </summary>
        static void Reset()
        {
            Host.Reset();
            DOTween.KillAll();
            framework.utils.TouchUtils.isInteractive = true;
        }

        /// <summary>
        /// Steps whole 1/30 s frames until Time.time reaches the target, so it depends on
        /// Host.Frame advancing Time.time; otherwise it never returns. The 0.001 s margin absorbs
        /// float drift. Run(0.1f) gives three frames rather than four even when three steps of 1/30
        /// sum to just under 0.1.
        /// </summary>
        static void Run(float seconds)
        {
            for (float end = Time.time + seconds - 0.001f; Time.time < end;) Host.Frame(1 / 30f);
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the new object's local position at zero,
        /// so UI children start at the parent's origin.
        /// </summary>
        static T Add<T>(string name = "go", Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        static PointerEventData Pointer(Vector2 pos) => new PointerEventData(EventSystem.current) { position = pos };

        /// <summary>
        /// Delivers one pointer event straight to the component's GameObject through ExecuteEvents.
        /// It bypasses raycasting, so the target receives the event whatever lies above it. The
        /// position defaults to the origin.
        /// </summary>
        static void Send<T>(Component c, ExecuteEvents.EventFunction<T> f, Vector2 pos = default) where T : IEventSystemHandler
            => ExecuteEvents.Execute(c.gameObject, Pointer(pos), f);

        /// <summary>
        /// Compares by the length of the difference with a 0.01 tolerance, since the expected
        /// positions come from float trigonometry and per-frame movement.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");

        // A canvas with a raycaster and a 100x100 image at its centre, as the scene would have.
        static T UiImage<T>() where T : Image
        {
            Add<EventSystem>("EventSystem");
            var canvas = Add<GraphicRaycaster>("Canvas");
            var img = Add<T>("img", canvas.transform);
            img.rectTransform.sizeDelta = new Vector2(100, 100);
            return img;
        }

        /// <summary>
        /// True when any raycaster reports a result at this screen point, which shows whether the
        /// UI would catch a click there.
        /// </summary>
        static bool Hit(Vector2 pos)
        {
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(Pointer(pos), hits);
            return hits.Count > 0;
        }

        [Fact]
        public void StartLogoStaysTwoSecondsThenFadesAndIsRemoved()
        {
            Reset();
            var cg = Add<CanvasGroup>("logo");
            cg.gameObject.AddComponent<StartLogo>();
            // At 1.9 s the logo is still fully opaque. At 2.5 s it must be partway through its
            // fade, and by 3.1 s the object must be destroyed.
            Run(1.9f);
            Assert.Equal(1f, cg.alpha);
            Run(0.6f);
            Assert.InRange(cg.alpha, 0.01f, 0.99f);
            Run(0.6f);
            Assert.True(cg.gameObject == null);
        }

        [Fact]
        public void AdCameraOrbitsTargetOnceForEachTouchDirectionChange()
        {
            Reset();
            var pad = Add<SimpleTouchPad>("pad");
            var target = new GameObject("target");
            target.transform.position = new Vector3(0, 0, 5);
            var cam = new GameObject("cam");
            cam.transform.position = new Vector3(0, 0, -5);
            var ad = cam.AddComponent<AdCamera>();
            ad.touchPad = pad;
            ad.target = target;
            // With no touch input, a tenth of a second must leave the camera exactly where it
            // started.
            Run(0.1f);
            Near(new Vector3(0, 0, -5), cam.transform.position);
            // A drag from (100,100) to (100,300) is straight up, which the pad reports as the unit
            // direction (0,1).
            Send(pad, ExecuteEvents.pointerDownHandler, new Vector2(100, 100));
            Send(pad, ExecuteEvents.dragHandler, new Vector2(100, 300));
            Assert.Equal(new Vector2(0, 1), pad.GetDirection());
            Run(0.5f);
            // After 0.5 s of holding up, the camera is expected to have orbited 5 degrees about
            // the target at their distance of 10. Starting from (0,0,-5) around (0,0,5), that
            // gives x = -10 sin 5° ≈ -0.87 and z = 5 - 10 cos 5° ≈ -4.96, a single 5 degree step.
            float rad = 5 * Mathf.Deg2Rad;
            Near(new Vector3(-10 * MathF.Sin(rad), 0, 5 - 10 * MathF.Cos(rad)), cam.transform.position);
            Send(pad, ExecuteEvents.pointerUpHandler);
            Assert.Equal(Vector2.zero, pad.GetDirection());
        }

        [Fact]
        public void MainCameraZoomIsClampedAndSendsChangedOnlyOnChange()
        {
            Reset();
            var main = Add<MainCamera>("cam");
            var cam = main.GetComponent<Camera>();
            // The camera is expected to start at size 5.4, with each ChangeOrthographicSize(n)
            // subtracting n inside [3.4, 5.4]. So 5.4-1 = 4.4, then 4.4-5 clamps to 3.4, and a
            // further 1 leaves 3.4 and sends no CHANGED. Finally -9 clamps up to 5.4. That is
            // three changes, and GetSacle gives size over 5.4.
            Assert.Equal(5.4f, cam.orthographicSize);
            int changed = 0;
            main.AddEventListener(component.events.ComponentEvent.CHANGED, e => changed++);
            main.ChangeOrthographicSize(1);
            Assert.Equal(4.4f, cam.orthographicSize, 4);
            main.ChangeOrthographicSize(5);
            Assert.Equal(3.4f, cam.orthographicSize);
            Assert.Equal(3.4f / 5.4f, main.GetSacle(), 4);
            main.ChangeOrthographicSize(1);
            Assert.Equal(2, changed);
            main.ChangeOrthographicSize(-9);
            Assert.Equal(5.4f, cam.orthographicSize);
            Assert.Equal(3, changed);
        }

        [Fact]
        public void TargetCameraFollowsTargetSmoothly()
        {
            Reset();
            var follow = Add<TargetCamera>("cam");
            follow.target = new GameObject("ship").transform;
            follow.target.position = new Vector3(10, -4, 0);
            // The camera starts at the origin. After three frames its x must lie strictly between
            // start and target (0.5 to 9.5), which rules out both no movement and an instant jump.
            // After 1.6 s it must be within 0.05 of the target.
            Run(0.1f);
            var mid = follow.transform.position;
            Assert.InRange(mid.x, 0.5f, 9.5f);
            Run(1.5f);
            Assert.True((follow.transform.position - new Vector3(10, -4, 0)).magnitude < 0.05f);
        }

        [Fact]
        public void LayoutFactoryPlacesChildrenInStaggeredGridWithThirdColumn()
        {
            Reset();
            var grid = Add<LayoutFactory>("grid");
            var items = new List<RectTransform>();
            for (int i = 0; i < 4; i++) items.Add((RectTransform)new GameObject("i" + i).transform);
            foreach (var t in items) t.SetParent(grid.transform, false);
            // With four children, the expected rows sit at y 80 and -80. The second row is
            // staggered: child 3 is at x 390, 130 past child 1 at 260.
            Assert.Equal(new Vector2(0, 80), items[0].anchoredPosition);
            Assert.Equal(new Vector2(260, 80), items[1].anchoredPosition);
            Assert.Equal(new Vector2(390, -80), items[3].anchoredPosition);
            // Adding eight more children must move the first four too (items[3] goes from
            // (390,-80) to (270,160)). So the whole grid is laid out again whenever a child joins,
            // not only the new child.
            for (int i = 4; i < 12; i++) new GameObject("i" + i).transform.SetParent(grid.transform, false);
            // 12 items: rows capped at 5 for centring; rows 0 and 1 also hold a third column, spaced 90.
            Assert.Equal(new Vector2(0, 320), items[0].anchoredPosition);
            Assert.Equal(new Vector2(270, 160), items[3].anchoredPosition);
            Assert.Equal(new Vector2(360, 320), ((RectTransform)grid.transform.GetChild(10)).anchoredPosition);
            Assert.Equal(new Vector2(260, -320), ((RectTransform)grid.transform.GetChild(9)).anchoredPosition);
        }

        [Fact]
        public void AutoScrollMovesContentUpByItsOverflow()
        {
            Reset();
            var view = new GameObject("view");
            ((RectTransform)view.transform).sizeDelta = new Vector2(200, 300);
            var mask = new GameObject("mask");
            mask.transform.SetParent(view.transform, false);
            var scroll = Add<AutoScroll>("content", mask.transform);
            var rect = (RectTransform)scroll.transform;
            rect.sizeDelta = new Vector2(200, 500);
            // While useAuto is off, resizing the content leaves its position alone.
            Assert.Equal(0f, rect.anchoredPosition.y);
            scroll.useAuto = true;
            // Once useAuto is on, content 600 high in a 300-high view is moved up by the 300 it
            // overflows.
            rect.sizeDelta = new Vector2(200, 600);
            Assert.Equal(300f, rect.anchoredPosition.y);
            // Shrinking the content below the view height keeps the last scroll position instead
            // of resetting it to 0.
            rect.sizeDelta = new Vector2(200, 250);
            Assert.Equal(300f, rect.anchoredPosition.y);
        }

        [Fact]
        public void ToggleXCallsBackOnClickButNotOnProgramSelect()
        {
            Reset();
            var toggle = Add<ToggleX>("toggle");
            var calls = new List<(ToggleX, bool)>();
            toggle.SetAction((t, on) => calls.Add((t, on)));
            // A click turns the toggle on and calls back with the toggle and its new state.
            // Select(false) changes the state without a callback, and a later click calls back
            // again.
            Send(toggle, ExecuteEvents.pointerClickHandler);
            Assert.True(toggle.isOn);
            Assert.Equal((toggle, true), calls[0]);
            toggle.Select(false);
            Assert.False(toggle.isOn);
            Assert.Single(calls);
            Send(toggle, ExecuteEvents.pointerClickHandler);
            Assert.Equal(2, calls.Count);
        }

        [Fact]
        public void StateButtonReportsEachStateChangeOnce()
        {
            Reset();
            var btn = Add<StateButton>("btn");
            var log = new List<string>();
            btn.onPress = () => log.Add("press");
            btn.onNotPress = () => log.Add("not");
            btn.onHighlighted = () => log.Add("hi");
            // A Run follows each event so that a change reported on a later frame is counted. On
            // entering while not pressed, the test expects a highlight followed by a return to the
            // not-pressed state.
            Run(0.1f);
            Send(btn, ExecuteEvents.pointerDownHandler);
            Run(0.1f);
            Assert.Equal(new[] { "press" }, log);
            Send(btn, ExecuteEvents.pointerUpHandler);
            Run(0.1f);
            Assert.Equal(new[] { "press", "not" }, log);
            Send(btn, ExecuteEvents.pointerEnterHandler);
            Run(0.1f);
            Assert.Equal(new[] { "press", "not", "hi", "not" }, log);
        }

        [Fact]
        public void LinkTextUnderlinesTextAndCallsBackOnClick()
        {
            Reset();
            var txt = Add<Text>("link");
            txt.text = "hello world";
            int clicks = 0;
            // The LinkText is kept only for its effect on the Text. The test expects an Underline
            // child with one underscore per character (11 for "hello world") and clicks on the
            // text routed to the callback.
            new LinkText(txt.transform, () => clicks++);
            var line = txt.transform.Find("Underline").GetComponent<Text>();
            Assert.Equal(new string('_', 11), line.text);
            Send(txt, ExecuteEvents.pointerClickHandler);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void Btn2DPassesMouseUnlessUiIsOnTop()
        {
            Reset();
            // A 100x100 image sits at the canvas centre. The mouse at (500,500) is off it, so down
            // and up pass through to the 2D button. At (10,10) the image is on top and the press
            // must be swallowed.
            UiImage<Image>();
            var btn = Add<Btn2D>("ship");
            int down = 0, up = 0;
            btn.mouseDown = () => down++;
            btn.mouseUp = () => up++;
            Input.mousePosition = new Vector3(500, 500);
            btn.gameObject.SendMessage("OnMouseDown");
            btn.gameObject.SendMessage("OnMouseUp");
            Assert.Equal((1, 1), (down, up));
            Input.mousePosition = new Vector3(10, 10);
            btn.gameObject.SendMessage("OnMouseDown");
            Assert.Equal(1, down);
        }

        [Fact]
        public void TipsUsedBox2dShowsTipsWhilePressedAndClosesOnRelease()
        {
            Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory("behav").FullName);
            new GameObject("Main Camera").AddComponent<Camera>();
            Add<EventSystem>("EventSystem");
            // Core.Init runs after the temporary data folder, main camera and EventSystem are in
            // place; the tips box is added only after that.
            framework.Core.Init();
            var tips = Add<TipsUsedBox2d>("box");
            int shown = 0, closed = 0, down = 0;
            tips.ShowTips = () => shown++;
            tips.CloseTips = () => closed++;
            tips.PointerDown = () => down++;
            // With the button held, OnMouseDown calls PointerDown at once and the tips show on the
            // next frame. On the frame after, with the press no longer reported, they close.
            // Entering without a press shows nothing, while entering with the button held shows
            // them again.
            Input.Press(KeyCode.Mouse0);
            tips.gameObject.SendMessage("OnMouseDown");
            Assert.Equal(1, down);
            Host.Frame(1 / 30f);
            Assert.Equal((1, 0), (shown, closed));
            Host.Frame(1 / 30f);
            Assert.Equal(1, closed);
            tips.gameObject.SendMessage("OnMouseEnter");
            Host.Frame(1 / 30f);
            Assert.Equal(1, shown);
            Input.Press(KeyCode.Mouse0);
            tips.gameObject.SendMessage("OnMouseEnter");
            Host.Frame(1 / 30f);
            Assert.Equal(2, shown);
        }

        [Fact]
        public void ImageColliderCatchesRaycastsOnlyWhileMouseIsOverItsCollider()
        {
            Reset();
            var img = UiImage<ImageCollider>();
            // Before any OnMouseOver the image catches no raycast. While the mouse is over it, the
            // image catches points inside its rect but not (300,0), which lies outside the 100x100
            // image. OnMouseExit turns it off again.
            Assert.False(Hit(Vector2.zero));
            img.gameObject.SendMessage("OnMouseOver");
            Assert.True(Hit(Vector2.zero));
            Assert.False(Hit(new Vector2(300, 0)));
            img.gameObject.SendMessage("OnMouseExit");
            Assert.False(Hit(Vector2.zero));
        }

        [Fact]
        public void ImageColliderOutCatchesRaycastsExceptWhileMouseIsOverItsCollider()
        {
            Reset();
            var img = UiImage<ImageColliderOut>();
            // The reverse of ImageCollider: the image catches raycasts by default and stops only
            // while the mouse is over its collider.
            Assert.True(Hit(Vector2.zero));
            img.gameObject.SendMessage("OnMouseOver");
            Assert.False(Hit(Vector2.zero));
            img.gameObject.SendMessage("OnMouseExit");
            Assert.True(Hit(Vector2.zero));
        }

        [Fact]
        public void DelayClickSuicideIgnoresClicksUntilDelayThenRemovesOnClick()
        {
            Reset();
            var d = Add<DelayClickSuicide>("tip");
            d.delay = 1;
            // A click at 0.5 s, before the 1 s delay, is ignored. At 1.1 s the object is still
            // alive until a click arrives, so the delay only arms the click rather than removing
            // the object.
            Run(0.5f);
            Send(d, ExecuteEvents.pointerClickHandler);
            Assert.False(d.gameObject == null);
            Run(0.6f);
            Assert.False(d.gameObject == null);
            Send(d, ExecuteEvents.pointerClickHandler);
            Assert.True(d.gameObject == null);
        }

        [Fact]
        public void DelaySuicideRemovesObjectAfterDelayAndCallsBack()
        {
            Reset();
            var d = Add<DelaySuicide>("fx");
            d.delay = 1;
            bool called = false;
            d.sucideCall = () => called = true;
            // At 0.9 s neither the callback nor the destruction may have happened; by 1.1 s both
            // must have.
            Run(0.9f);
            Assert.False(called || d.gameObject == null);
            Run(0.2f);
            Assert.True(called);
            Assert.True(d.gameObject == null);
        }

        [Fact]
        public void ParticleOnceBehaviourRemovesObjectWhenItsParticlesStop()
        {
            Reset();
            var fx = new GameObject("fx");
            Add<ParticleSystem>("p", fx.transform);
            fx.AddComponent<ParticleOnceBehaviour>();
            // The parent that holds ParticleOnceBehaviour must survive 0.5 s and be destroyed by
            // 1.1 s, once the particles on its child have stopped.
            Run(0.5f);
            Assert.False(fx == null);
            Run(0.6f);
            Assert.True(fx == null);
        }

        [Fact]
        public void AniAutoDisposeRemovesObjectWhenItsAnimationEnds()
        {
            Reset();
            var ani = Add<AniAutoDispose>("ani");
            ani.autoDispose = true;
            // With autoDispose on, the "boom" clip is expected to end between 0.9 and 1.2 s and
            // take its object with it.
            ani.Play("boom");
            Run(0.9f);
            Assert.False(ani.gameObject == null);
            Run(0.3f);
            Assert.True(ani.gameObject == null);
        }

        [Fact]
        public void AniEventAutoDisposeRemovesObjectOnAnimationEndEvent()
        {
            Reset();
            var go = new GameObject("ani");
            // The instance is used only for its effect on go. The object must survive ordinary
            // frames and be destroyed at once when End is sent, with no extra frame.
            new AniEventAutoDispose(go);
            Run(0.1f);
            Assert.False(go == null);
            go.SendMessage("End");
            Assert.True(go == null);
        }

        [Fact]
        public void AlphaChildFollowMeCopiesColourToChildren()
        {
            Reset();
            var parent = new GameObject("p");
            var img = parent.AddComponent<Image>();
            img.color = new Color(1, 1, 1, 0.5f);
            var child = Add<Image>("c", parent.transform);
            // Adding the component copies the parent's colour to the child straight away (alpha
            // 0.5 before any frame). Later colour changes reach the child within a frame, RGB
            // included, so green 0 comes from the new red colour.
            parent.AddComponent<AlphaChildFollowMe>();
            Assert.Equal(0.5f, child.color.a);
            img.color = new Color(1, 0, 0, 0.2f);
            Run(0.1f);
            Assert.Equal((0f, 0.2f), (child.color.g, child.color.a));
        }

        [Fact]
        public void DigitValidatorPassesDigitsOnly()
        {
            var v = new TMPro.TMP_DigitValidator();
            string text = "12";
            int pos = 2;
            // An accepted character is returned and the caret moves one place. A rejected
            // character returns 0 and leaves the caret where it was.
            Assert.Equal('7', v.Validate(ref text, ref pos, '7'));
            Assert.Equal(3, pos);
            Assert.Equal((char)0, v.Validate(ref text, ref pos, '-'));
            Assert.Equal((char)0, v.Validate(ref text, ref pos, 'a'));
            Assert.Equal(3, pos);
        }

        [Fact]
        public void ShipPathWritesRoutesThatRoadProxyReads()
        {
            Reset();
            // The test makes ShipPath overwrite Resources/tweenPath.bytes, so the original bytes
            // are read first and restored in finally, even when an assertion fails.
            var file = Path.Combine(Application.dataPath, "Resources", "tweenPath.bytes");
            var saved = File.ReadAllBytes(file);
            try
            {
                var camera = new GameObject("Main Camera").AddComponent<Camera>();
                var canvas = Add<Canvas>("Canvas");
                canvas.worldCamera = camera;
                // Scales the canvas so one canvas unit is 2 × orthographicSize / Screen.height
                // world units, making the canvas height match the camera's view.
                canvas.transform.localScale = Vector3.one * (2 * camera.orthographicSize / Screen.height);
                var wps = Resources.Load<GameObject>("Prefab/shipPath").GetComponent<DOTweenPath>().wps;
                wps.Clear();
                // Twenty waypoints, each a step of (0.1, -0.05), replace the shipPath prefab's
                // waypoints before ShipPath is added.
                for (int i = 0; i < 20; i++) wps.Add(new Vector3(i * 0.1f, -i * 0.05f, 0));
                Add<ShipPath>("path");
                // One frame lets ShipPath write the file. Host.Reset then clears the scene, so the
                // RoadProxy below has to get its routes from what was saved.
                Host.Frame(1 / 30f);
                Host.Reset();
                var road = new RoadProxy();
                road.Init();
                // One world unit is 1920 / 10 canvas units.
                Near(new Vector3(0.5f * 192, -0.25f * 192, 0), road.startPointDict[1]);
                // Route 1 is expected to start at waypoint 5, (0.5, -0.25), with waypoint 6 as its
                // first stored point, and wpsDict to hold six entries.
                Near(new Vector3(0.6f * 192, -0.3f * 192, 0), road.wpsDict[1][0]);
                Assert.Equal(6, road.wpsDict.Length);
            }
            finally
            {
                File.WriteAllBytes(file, saved);
            }
        }

        [Fact]
        public void D1LogsTheSamePathPointBothWays()
        {
            Reset();
            var output = new StringWriter();
            var old = Console.Out;
            Console.SetOut(output);
            // Console output is redirected only around AddComponent, so the asserted lines must be
            // written during that call. The old writer is restored even if the call throws.
            try { new GameObject("d1").AddComponent<Assets.Script.D1>(); }
            finally { Console.SetOut(old); }
            var log = output.ToString();
            Assert.Contains("p0(464.31, 16.12, 0.00)", log);
            Assert.Contains("p1(464.31, 16.12, 0.00)", log);
        }
    }
}

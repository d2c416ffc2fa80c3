// Stand-in for DOTween (DG.Tweening): tweens run on the engine stand-in's frames (UnityEngine.Host.onFrame).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, InOutCubic, OutExpo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }

    public abstract class Tween
    {
        public float timeScale = 1;
        public TweenCallback onUpdate, onComplete;
        internal object target;
        internal float duration, position;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, completedLoops;
        internal bool autoKill = true, playing = true, started, complete, killed;
        internal abstract void Startup();
        internal abstract void Apply(float t);
        internal bool Gone => target is UnityEngine.Object o && o == null;

        internal void Begin()
        {
            if (!started) { started = true; Startup(); }
        }

        internal void Step(float dt)
        {
            Begin();
            position += dt;
            while (!complete && position >= duration)
            {
                if (duration > 0 && (loops < 0 || completedLoops + 1 < loops)) { completedLoops++; position -= duration; }
                else { position = duration; complete = true; }
            }
            Apply(DOTween.Evaluate(ease, duration > 0 ? position / duration : 1));
            onUpdate?.Invoke();
            if (!complete) return;
            playing = false;
            onComplete?.Invoke();
            if (complete && autoKill) this.Kill();
        }
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked) { hooked = true; Host.onFrame += Update; }
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || !t.playing) continue;
                if (t.Gone) t.Kill();
                else t.Step(Time.deltaTime * t.timeScale);
            }
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            foreach (var t in all) t.Kill(complete);
            tweens.Clear();
            return all.Length;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Add(new TweenerCore<float, float, FloatOptions>(null, getter, setter, endValue, duration, (c, e) => c, Lerp));

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
            => To(() => startValue, setter, endValue, duration);

        internal static float Lerp(float s, float e, float t) => s + (e - s) * t;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                default: return t * (2 - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        static bool Alive(Tween t) => t != null && !t.killed;
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (Alive(t)) t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (Alive(t)) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (Alive(t)) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Alive(t)) t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { if (t != null && !t.killed) t.playing = false; return t; }

        public static T Restart<T>(this T t, bool includeDelay = true) where T : Tween
        {
            if (t == null || t.killed) return t;
            if (t.Gone) return t.Kill();
            t.Begin();
            t.position = 0; t.completedLoops = 0; t.complete = false; t.playing = true;
            t.Apply(DOTween.Evaluate(t.ease, 0));
            return t;
        }

        public static T Kill<T>(this T t, bool complete = false) where T : Tween
        {
            if (t == null || t.killed) return t;
            if (complete && !t.complete && !t.Gone)
            {
                t.Begin();
                t.complete = true;
                t.Apply(1);
                t.onComplete?.Invoke();
            }
            t.killed = true; t.playing = false;
            DOTween.Remove(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snapping) => snapping ? MathF.Round(v) : v;
        static Vector3 L3(Vector3 s, Vector3 e, float t) => new Vector3(DOTween.Lerp(s.x, e.x, t), DOTween.Lerp(s.y, e.y, t), DOTween.Lerp(s.z, e.z, t));

        static TweenerCore<Vector3, Vector3, VectorOptions> V3(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, Func<Vector3, Vector3, float, Vector3> at = null)
            => DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, setter, endValue, duration, (c, e) => c, at ?? L3));

        /// <summary>
        /// snapping is ignored here, while DOTween rounds the tweened position to whole numbers
        /// when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, x => target.position = x, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localScale, x => target.localScale = x, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0, 0), duration,
                (s, e, t) => { var p = target.localPosition; p.x = Snap(DOTween.Lerp(s.x, e.x, t), snapping); return p; });

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0, endValue, 0), duration,
                (s, e, t) => { var p = target.localPosition; p.y = Snap(DOTween.Lerp(s.y, e.y, t), snapping); return p; });

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => DOTween.Add(new TweenerCore<Vector3, Path, PathOptions>(target, () => target.localPosition, x => target.localPosition = x,
                new Path(pathType, path, resolution, gizmoColor), duration, (c, p) => p.From(c), (s, p, t) => p.Point(t)));

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration, (c, e) => c,
                (s, e, t) => new Vector2(Snap(DOTween.Lerp(s.x, e.x, t), snapping), Snap(DOTween.Lerp(s.y, e.y, t), snapping))));

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
            => DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, x => target.color = x, endValue, duration, (c, e) => c,
                (s, e, t) => new Color(DOTween.Lerp(s.r, e.r, t), DOTween.Lerp(s.g, e.g, t), DOTween.Lerp(s.b, e.b, t), DOTween.Lerp(s.a, e.a, t))));
    }

    // The animation that a scene sets up in the inspector; no scene content is shipped, so none is set.
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// All four do nothing here; in DOTween the component restarts, pauses or plays its own
        /// tweens.
        /// </summary>
        public void DORestart() { }
        public void DORestart(bool fromHere) { }
        public void DOPause() { }
        public void DOPlay() { }
    }

    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        readonly Func<T1, T2, T2> begin;
        readonly Func<T2, T2, float, T1> at;

        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, T2> begin, Func<T2, T2, float, T1> at)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.endValue = endValue;
            this.duration = duration; this.begin = begin; this.at = at;
        }

        internal override void Startup() => startValue = begin(getter(), endValue);
        internal override void Apply(float t) => setter(at(startValue, endValue, t));
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct PathOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public struct ControlPoint
    {
        public Vector3 a;
        /// <summary>
        /// b is dropped here, while DOTween's ControlPoint keeps both points.
        /// </summary>
        public ControlPoint(Vector3 a, Vector3 b) { this.a = a; }
    }

    // The path from the tween's start through each waypoint, walked in straight segments by length.
    public class Path
    {
        public Vector3[] wps;
        public float length;
        readonly Vector3[] points;
        float[] lengths;

        /// <summary>
        /// Only the waypoints are kept here; type, resolution and gizmo color are ignored, so a
        /// CatmullRom path moves in straight segments where DOTween would curve it.
        /// </summary>
        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment, Color? gizmoColor = null)
        {
            points = waypoints;
        }

        internal Path From(Vector3 start)
        {
            wps = new Vector3[points.Length + 1];
            wps[0] = start;
            points.CopyTo(wps, 1);
            lengths = new float[wps.Length];
            for (int i = 1; i < wps.Length; i++)
            {
                float dx = wps[i].x - wps[i - 1].x, dy = wps[i].y - wps[i - 1].y, dz = wps[i].z - wps[i - 1].z;
                lengths[i] = lengths[i - 1] + MathF.Sqrt(dx * dx + dy * dy + dz * dz);
            }
            length = lengths[^1];
            return this;
        }

        internal Vector3 Point(float perc)
        {
            float d = perc * length;
            for (int i = 1; i < wps.Length; i++)
            {
                if (d > lengths[i] && i < wps.Length - 1) continue;
                float seg = lengths[i] - lengths[i - 1], t = seg > 0 ? (d - lengths[i - 1]) / seg : 1;
                Vector3 a = wps[i - 1], b = wps[i];
                return new Vector3(DOTween.Lerp(a.x, b.x, t), DOTween.Lerp(a.y, b.y, t), DOTween.Lerp(a.z, b.z, t));
            }
            return wps[0];
        }
    }
}

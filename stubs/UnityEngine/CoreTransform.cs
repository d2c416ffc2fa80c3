// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (a simple tree: world = parent world + parent rotation * (parent scale * local)), cameras, canvases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 lp, ls = Vector3.one;
        [NonSerialized] Quaternion lr = Quaternion.identity;

        internal virtual void CopyFrom(Transform t) { lp = t.lp; ls = t.ls; lr = t.lr; }

        public Transform parent { get => parentT; }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            var old = parentT;
            old?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            old?.ChildrenChanged();
            p?.ChildrenChanged();
            if (wasActive != go.activeInHierarchy) Host.Refresh(go);
        }

        internal void ChildrenChanged()
        {
            if (go.destroyed) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) if (mb.on) mb.Call("OnTransformChildrenChanged");
        }

        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            while (children.Count <= index) Blank("New Game Object");
            return children[index];
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
                t = t.children.FirstOrDefault(c => c.go.name == part) ?? t.Blank(part);
            return t;
        }
        Transform Blank(string n)
        {
            var g = new GameObject(n);
            if (!go.scene) { g.scene = false; Host.objects.Remove(g); }
            g.transform.SetParent(this, false);
            return g.transform;
        }

        public void SetAsFirstSibling()
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(0, this);
            parentT.ChildrenChanged();
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, new Vector3(0, 1, 0));
    }

    public sealed class RectTransform : Transform
    {
        [NonSerialized] Vector2 size;

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            size = ((RectTransform)t).size;
        }

        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Vector2 sizeDelta
        {
            get => size;
            set
            {
                if (size == value) return;
                size = value;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) if (mb.on) mb.Call("OnRectTransformDimensionsChange");
            }
        }
        /// <summary>
        /// The rect is centred as if the pivot were (0.5, 0.5), unlike Unity, where it follows the
        /// real pivot.
        /// </summary>
        public Rect rect => new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
    }

    public static class RectTransformUtility
    {
        static Vector3 World(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 w = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            w.z = rect.position.z;
            return w;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Always true here; Unity returns false when the camera ray misses the rectangle's
            // plane.
            localPoint = rect.InverseTransformPoint(World(rect, screenPoint, cam));
            return true;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = World(rect, screenPoint, cam);
            return true;
        }
    }

    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5;
        internal override void Added() { if (go.scene) all.Add(this); }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                var live = all.Where(c => c.enabled && c.go.activeInHierarchy).ToList();
                // Unity picks the camera tagged MainCamera, else null; this stub matches the name
                // "Main Camera" and else takes any live camera.
                return live.FirstOrDefault(c => c.go.name == "Main Camera") ?? live.FirstOrDefault();
            }
        }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Every camera is treated as orthographic and unrotated here; Unity also handles
        /// perspective and rotation.
        /// </summary>
        float Unit => 2 * orthographicSize / pixelHeight;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / Unit + pixelWidth / 2f, (p.y - c.y) / Unit + pixelHeight / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position;
            return new Vector3(c.x + (s.x - pixelWidth / 2f) * Unit, c.y + (s.y - pixelHeight / 2f) * Unit, c.z + s.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

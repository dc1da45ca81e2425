// Stand-in for Unity's Transform and RectTransform: parent/children hierarchy, Find, local and
// world position/rotation/scale (Unity's ZXY Euler angles), and a plain RectTransform size.
using System;
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        N.Vector3 lp, ls = N.Vector3.One;
        N.Quaternion lr = N.Quaternion.Identity;

        internal Transform() { }

        // ---- hierarchy ----
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
        /// <summary>
        /// A root Transform always reports 0 here, whereas Unity gives a root its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentT?.children.IndexOf(this) ?? 0;
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetSiblingIndex(int index)
        {
            // Reordering a root does nothing in this stub; Unity moves it among the scene's root
            // objects.
            if (parentT == null) return;
            var l = parentT.children;
            l.Remove(this);
            l.Insert(Math.Clamp(index, 0, l.Count), this);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p != null && p.IsChildOf(this)) { Console.Error.WriteLine("SetParent: cannot parent " + name + " under its own child"); return; }
            bool wasActive = go.activeInHierarchy;
            N.Vector3 wp = WorldPos(), wsc = Lossy();
            N.Quaternion wr = WorldRot();
            parentT?.children.Remove(this);
            parentT = null;
            if (p != null) Attach(p);
            if (worldPositionStays)
            {
                position = V(wp); rotation = Q(wr);
                var ps = p == null ? N.Vector3.One : p.Lossy();
                ls = new N.Vector3(Div(wsc.X, ps.X), Div(wsc.Y, ps.Y), Div(wsc.Z, ps.Z));
            }
            if (wasActive != go.activeInHierarchy) Engine.RefreshTree(go);
        }
        internal void Attach(Transform p) { parentT = p; p.children.Add(this); }
        internal void Detach() { parentT?.children.Remove(this); parentT = null; }
        internal void CopyLocal(Transform src) { lp = src.lp; lr = src.lr; ls = src.ls; if (this is RectTransform r && src is RectTransform s) r.size = s.size; }

        // Direct child by name, or a "a/b/c" path; inactive children are found too.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // ---- local / world values ----
        public Vector3 localPosition { get => V(lp); set => lp = N3(value); }
        public Quaternion localRotation { get => Q(lr); set => lr = NQ(value); }
        public Vector3 localScale { get => V(ls); set => ls = N3(value); }
        public Vector3 localEulerAngles { get => V(ToEuler(lr)); set => lr = FromEuler(N3(value)); }
        public Vector3 position
        {
            get => V(WorldPos());
            set
            {
                var w = N3(value);
                if (parentT == null) { lp = w; return; }
                var s = parentT.Lossy();
                var l = N.Vector3.Transform(w - parentT.WorldPos(), N.Quaternion.Inverse(parentT.WorldRot()));
                lp = new N.Vector3(Div(l.X, s.X), Div(l.Y, s.Y), Div(l.Z, s.Z));
            }
        }
        public Quaternion rotation
        {
            get => Q(WorldRot());
            set => lr = parentT == null ? NQ(value) : N.Quaternion.Inverse(parentT.WorldRot()) * NQ(value);
        }
        public Vector3 eulerAngles { get => V(ToEuler(WorldRot())); set => rotation = Q(FromEuler(N3(value))); }
        public Vector3 lossyScale => V(Lossy());

        public void Rotate(Vector3 eulers) => lr = lr * FromEuler(N3(eulers));
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void Rotate(Vector3 axis, float angle) => lr = lr * AxisAngle(N3(axis), angle);

        N.Vector3 WorldPos() => parentT == null ? lp : parentT.WorldPos() + N.Vector3.Transform(lp * parentT.Lossy(), parentT.WorldRot());
        N.Quaternion WorldRot() => parentT == null ? lr : parentT.WorldRot() * lr;
        N.Vector3 Lossy() => parentT == null ? ls : parentT.Lossy() * ls;

        // ---- math helpers (System.Numerics inside, Unity types at the surface) ----
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static N.Vector3 N3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        static Vector3 V(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        static N.Quaternion NQ(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        static Quaternion Q(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
        const float Deg = MathF.PI / 180f;
        static N.Quaternion AxisAngle(N.Vector3 axis, float deg) =>
            axis == N.Vector3.Zero ? N.Quaternion.Identity : N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), deg * Deg);
        // Unity applies Z, then X, then Y.
        static N.Quaternion FromEuler(N.Vector3 e) => AxisAngle(N.Vector3.UnitY, e.Y) * AxisAngle(N.Vector3.UnitX, e.X) * AxisAngle(N.Vector3.UnitZ, e.Z);
        static N.Vector3 ToEuler(N.Quaternion q)
        {
            q = N.Quaternion.Normalize(q);
            float x = q.X, y = q.Y, z = q.Z, w = q.W;
            float m12 = 2 * (y * z - x * w);
            float ex, ey, ez;
            if (MathF.Abs(m12) < 0.99999f)
            {
                ex = MathF.Asin(-m12);
                ey = MathF.Atan2(2 * (x * z + y * w), 1 - 2 * (x * x + y * y));
                ez = MathF.Atan2(2 * (x * y + z * w), 1 - 2 * (x * x + z * z));
            }
            else
            {
                ex = MathF.PI / 2 * -MathF.Sign(m12);
                ey = MathF.Atan2(-2 * (x * z - y * w), 1 - 2 * (y * y + z * z));
                ez = 0;
            }
            static float N360(float r) { float d = r / Deg % 360f; if (d < 0) d += 360f; return MathF.Abs(d - 360f) < 1e-4f ? 0 : d; }
            return new N.Vector3(N360(ex), N360(ey), N360(ez));
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100, 100);
        /// <summary>
        /// In Unity sizeDelta equals the rect size only when the anchors coincide, and otherwise is
        /// what gets added to the anchor span; here it is always the full size.
        /// </summary>
        public Vector2 sizeDelta { get => size; set => size = value; }
        /// <summary>
        /// Unity measures anchoredPosition from the anchor reference point to the pivot; this stub
        /// just exposes the local x and y.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { var p = localPosition; return new Vector2(p.x, p.y); }
            set { var p = localPosition; localPosition = new Vector3(value.x, value.y, p.z); }
        }
        /// <summary>
        /// The rect is always centered, as if the pivot were (0.5, 0.5); Unity offsets it by minus
        /// pivot times size.
        /// </summary>
        public Rect rect => new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
    }
}

// Stand-in for the Unity engine's API (UnityEngine.Transform): hierarchy and plain position/rotation/scale values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lpos = Vector3.zero, lscale = Vector3.one;
        internal Quaternion lrot = Quaternion.identity;

        public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
        public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
        public Vector3 localScale { get { return lscale; } set { lscale = value; } }
        public Vector3 localEulerAngles { get { return lrot.eulerAngles; } set { lrot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentTr == null ? lpos : parentTr.TransformPoint(lpos); }
            set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTr == null ? lrot : parentTr.rotation * lrot; }
            set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Multiplies the scales up the parent chain component by component and ignores rotation,
        /// whereas Unity derives lossyScale from the world matrix, so under rotated, non-uniformly
        /// scaled parents the two give different values.
        /// </summary>
        public Vector3 lossyScale { get { return parentTr == null ? lscale : Vector3.Scale(parentTr.lossyScale, lscale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lrot * Vector3.Scale(lscale, p) + lpos;
            return parentTr == null ? q : parentTr.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentTr == null ? p : parentTr.InverseTransformPoint(p);
            q = Quaternion.Inverse(lrot) * (q - lpos);
            return new Vector3(Div(q.x, lscale.x), Div(q.y, lscale.y), Div(q.z, lscale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Rotate(Vector3 eulerAngles) { lrot = lrot * Quaternion.Euler(eulerAngles); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void Rotate(Vector3 axis, float angle) { lrot = lrot * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        // Hierarchy
        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTr) if (t == parent) return true;
            return false;
        }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTr) return;
            if (newParent != null && newParent.IsChildOf(this)) { Debug.LogError("SetParent: would create a cycle"); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool wasAsset = root.go.asset;
            Engine.ChangeHierarchy(go, () =>
            {
                go.asset = newParent == null && wasAsset;
                if (parentTr != null) parentTr.children.Remove(this);
                parentTr = newParent;
                if (newParent != null) newParent.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = parentTr == null ? Vector3.one : parentTr.lossyScale;
                lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
        }
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // this transform and all below it, depth first
        internal List<Transform> Subtree()
        {
            List<Transform> l = new List<Transform>();
            AddSubtree(l);
            return l;
        }
        void AddSubtree(List<Transform> l)
        {
            l.Add(this);
            foreach (Transform c in children) c.AddSubtree(l);
        }
    }
}

// Stand-in for Transform and RectTransform (UnityEngine): parent/children hierarchy with local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        protected internal Transform() { }

        // ---- hierarchy --------------------------------------------------------------------------

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_parent)) return;
            if ((object)parent != null && (parent == this || parent.IsChildOf(this)))
            {
                Debug.LogError("Cannot make a Transform a child of itself or of one of its children.");
                return;
            }
            Vector3 wp = Vector3.zero, ws = Vector3.one;
            Quaternion wr = Quaternion.identity;
            if (worldPositionStays) { wp = position; wr = rotation; ws = lossyScale; }

            int sceneId = m_gameObject.SceneId;
            if ((object)m_parent != null) m_parent.m_children.Remove(this);
            m_parent = parent;
            if ((object)parent != null) parent.m_children.Add(this);
            else m_gameObject.m_sceneId = sceneId;

            if (worldPositionStays)
            {
                rotation = wr;
                Vector3 ps = (object)m_parent != null ? m_parent.lossyScale : Vector3.one;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            m_gameObject.RefreshLive();
        }

        static float Div(float a, float b) => b == 0f ? a : a / b;

        public int childCount => m_children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }

        internal bool IsChildOf(Transform parent)
        {
            for (Transform t = this; (object)t != null; t = t.m_parent)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        /// <summary>Finds a child by name or by a relative path "a/b/c" (inactive children included).</summary>
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { cur = cur.m_parent; if ((object)cur == null) return null; continue; }
                Transform next = null;
                foreach (Transform c in cur.m_children)
                    if (c.m_gameObject.m_name == part) { next = c; break; }
                if ((object)next == null) return null;
                cur = next;
            }
            return cur;
        }

        /// <summary>
        /// This is private here, while Unity's SetSiblingIndex is public.
        /// </summary>
        void SetSiblingIndex(int index)
        {
            if ((object)m_parent == null) { StandIn.SetRootSiblingIndex(m_gameObject, index); return; }
            var list = m_parent.m_children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => new ChildEnumerator(this);

        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform m_outer;
            int m_index = -1;
            public ChildEnumerator(Transform outer) { m_outer = outer; }
            public object Current => m_outer.GetChild(m_index);
            public bool MoveNext() => ++m_index < m_outer.childCount;
            public void Reset() { m_index = -1; }
        }

        // ---- placement ----------------------------------------------------------------------------

        public virtual Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 localEulerAngles
        {
            get => m_localRotation.eulerAngles;
            set => m_localRotation = Quaternion.Euler(value);
        }

        public Quaternion rotation
        {
            get => (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        /// <summary>
        /// This is internal here and multiplies the local scales axis by axis, ignoring rotation.
        /// In Unity, lossyScale is public and read from the world matrix, so parents that are both
        /// rotated and unevenly scaled give other values.
        /// </summary>
        internal Vector3 lossyScale => (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 position
        {
            get => (object)m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_anchoredPosition;
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        float m_z;

        public Vector2 anchorMin { get => m_anchorMin; set => m_anchorMin = value; }
        public Vector2 anchorMax { get => m_anchorMax; set => m_anchorMax = value; }
        public Vector2 anchoredPosition { get => m_anchoredPosition; set => m_anchoredPosition = value; }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
        public Vector2 pivot { get => m_pivot; set => m_pivot = value; }

        Rect ParentRect => m_parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 a = new Vector2(m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x,
                                        m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y);
                return new Vector2(pr.xMin + pr.width * a.x, pr.yMin + pr.height * a.y);
            }
        }

        /// <summary>Position relative to the parent's pivot: follows anchors, pivot and the parent's rect, as Unity lays it out.</summary>
        public override Vector3 localPosition
        {
            get { Vector2 r = AnchorReference; return new Vector3(r.x + m_anchoredPosition.x, r.y + m_anchoredPosition.y, m_z); }
            set { Vector2 r = AnchorReference; m_anchoredPosition = new Vector2(value.x - r.x, value.y - r.y); m_z = value.z; }
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = new Vector2(pr.width * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x,
                                           pr.height * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y);
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }
    }
}

// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, local and world position,
// rotation and scale, Find by path.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent link and an ordered child list for each transform, and computes world
    /// position, rotation and scale by walking up the parents. SetParent by default recomputes the
    /// local values so the world pose stays put, then tells the host of the move and of any change
    /// in hierarchy activity. Walk gives a depth-first order, self first, that skips inactive
    /// subtrees unless asked to include them. ChildComponent(s) and ParentComponent build their
    /// lookups on that order and on the parent chain.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        [SerializeField] internal Vector3 m_Position;
        [SerializeField] internal Quaternion m_Rotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_Scale = Vector3.one;
        // The angles last set, returned while the rotation stays as they made it.
        [SerializeField] internal Vector3 m_Euler;
        [SerializeField] internal bool m_EulerValid = true;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return m_Position; } set { m_Position = value; } }

        public Quaternion localRotation
        {
            get { return m_Rotation; }
            set { m_Rotation = value; m_EulerValid = false; }
        }

        public Vector3 localScale { get { return m_Scale; } set { m_Scale = value; } }

        public Vector3 localEulerAngles
        {
            get { return m_EulerValid ? m_Euler : m_Rotation.eulerAngles; }
            set
            {
                m_Rotation = Quaternion.Euler(value);
                m_Euler = value;
                m_EulerValid = true;
            }
        }

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_Scale : Vector3.Scale(m_Parent.lossyScale, m_Scale); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_Position : m_Parent.TransformPoint(m_Position); }
            set { m_Position = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_Rotation : m_Parent.rotation * m_Rotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            Host.Reparented(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                m_Scale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (wasActive != gameObject.activeInHierarchy) Host.Refresh(gameObject);
        }

        // A path of child names, as in "Bg/Name"; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (c.name == part && !c.m_Destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 1e-5f) rotation = Quaternion.LookRotation(dir);
        }

        internal IEnumerable<Transform> Walk(bool includeInactive)
        {
            yield return this;
            foreach (Transform c in m_Children.ToArray())
                if (includeInactive || c.gameObject.m_Active)
                    foreach (Transform d in c.Walk(includeInactive)) yield return d;
        }

        internal T ChildComponent<T>(bool includeInactive)
        {
            foreach (Transform t in Walk(includeInactive))
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        internal T[] ChildComponents<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (Transform t in Walk(includeInactive))
                foreach (Component c in t.gameObject.m_Components)
                    if (c is T tc && !c.m_Destroyed) list.Add(tc);
            return list.ToArray();
        }

        internal T ParentComponent<T>()
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    // A UI transform; the layout is left to the game's own code, so it is a Transform with a size.
    public class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
    }
}

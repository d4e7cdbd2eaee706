// Stand-in for UnityEngine.Transform: a parent/child hierarchy with local position, rotation and
// scale. World values are composed through the parents (rotation about z only matters to the game).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_listChildren = new List<Transform>();
        private Transform m_xParent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return m_xParent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform xParent) { SetParent(xParent, true); }
        public void SetParent(Transform xParent, bool worldPositionStays)
        {
            if (ReferenceEquals(m_xParent, xParent)) return;
            bool bWasActive = gameObject.activeInHierarchy;
            Vector3 vPos = position;
            if (m_xParent != null) m_xParent.m_listChildren.Remove(this);
            m_xParent = xParent;
            if (xParent != null) xParent.m_listChildren.Add(this);
            if (worldPositionStays) position = vPos;
            bool bActive = gameObject.activeInHierarchy;
            if (!bWasActive && bActive) Engine.OnActivated(gameObject);
            else if (bWasActive && !bActive) Engine.OnDeactivated(gameObject);
        }

        public Vector3 position
        {
            // World position is the parent's world position plus localPosition, ignoring the
            // parent's rotation and scale, unlike Unity, which applies both.
            get { return m_xParent == null ? localPosition : m_xParent.position + localPosition; }
            set { localPosition = m_xParent == null ? value : value - m_xParent.position; }
        }
        public Quaternion rotation
        {
            get { return m_xParent == null ? localRotation : m_xParent.rotation * localRotation; }
            // Stored as localRotation unchanged; Unity first removes the parent's rotation.
            set { localRotation = value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public int childCount { get { return m_listChildren.Count; } }
        public Transform GetChild(int index) { return m_listChildren[index]; }
        public Transform Find(string n)
        {
            // Only direct children are matched by whole name; Unity also takes slash-separated
            // paths.
            foreach (Transform t in m_listChildren)
                if (t.name == n) return t;
            return null;
        }
        public Transform FindChild(string n) { return Find(n); }
        public IEnumerator GetEnumerator() { return m_listChildren.ToArray().GetEnumerator(); }

        public void Translate(Vector3 translation) { position = position + translation; }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }
}

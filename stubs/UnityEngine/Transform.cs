// Stand-in for the Unity engine (Transform, RectTransform): parents, children, '/'-paths,
// sibling order and local placement. On a placeholder, Find grows the child it names.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Vector3 localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>
        /// worldPositionStays is ignored here, and local position, rotation and scale are kept
        /// either way, so the world placement follows the new parent. In Unity, passing true
        /// adjusts the local values so the world placement stays where it was.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform)
            {
                return;
            }
            List<MonoBehaviour> before = Owner.LiveBehaviours();
            Reparent(p);
            Owner.ApplyActivation(before);
        }

        internal void Reparent(Transform p)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                GameObject.roots.Remove(Owner);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else if (!Owner.isAsset && !Owner.destroyed)
            {
                GameObject.roots.Add(Owner);
            }
        }

        /// <summary>
        /// Unity's Find returns null as soon as one step of the path is missing. Here only a
        /// non-placeholder does that, while a placeholder creates each missing step under the
        /// current transform.
        /// </summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    if (!current.Owner.isPlaceholder)
                    {
                        return null;
                    }
                    next = GameObject.CreatePlaceholder(part, current).transform;
                }
                current = next;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

        /// <summary>World placement composes parents' offsets and scales; rotation is not applied.</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPos); }
            set { localPos = parentTransform == null ? value : Vector3.Scale(value - parentTransform.position, Inverse(parentTransform.lossyScale)); }
        }

        static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        }

        internal virtual void CopyPlacement(Transform source)
        {
            localPos = source.localPos;
            localScl = source.localScl;
            localRot = source.localRot;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        internal override void CopyPlacement(Transform source)
        {
            base.CopyPlacement(source);
            if (source is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
            }
        }
    }
}

// Stand-in for UnityEngine's Transform and RectTransform (Unity is not on this machine): local
// position/rotation/scale in a parent hierarchy, with Unity's world-space maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => up;
            set => SetParent(value, true);
        }

        public Transform root => up == null ? this : up.root;
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Enumerates the children, as `foreach (Transform child in transform)` does in Unity.
        public IEnumerator GetEnumerator()
        {
            // Enumerates a copy, so every child is visited even if some are reparented during the
            // loop; Unity's enumerator reads the live child list by index, so reparenting mid-loop
            // can skip children there.
            return children.ToArray().GetEnumerator();
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.TransformPoint(localPosition);
            set => localPosition = up == null ? value : up.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation, whereas Unity's lossyScale comes
        /// from the full world matrix and is skewed when a rotated child sits under a non-uniformly
        /// scaled parent.
        /// </summary>
        public Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);

        // Applies this transform, then each parent's, as Unity's local-to-world matrices do.
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return up == null ? q : up.TransformPoint(q);
        }

        internal Vector3 TransformVector(Vector3 v)
        {
            Vector3 q = localRotation * Vector3.Scale(localScale, v);
            return up == null ? q : up.TransformVector(q);
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRotation) * ((up == null ? p : up.InverseTransformPoint(p)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d)
        {
            return rotation * d;
        }

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            bool was = go.activeInHierarchy;
            Link(parent);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                Vector3 ps = up == null ? Vector3.one : up.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
            if (was != go.activeInHierarchy)
            {
                if (was)
                {
                    Engine.Sleep(go);
                }
                else
                {
                    Engine.Wake(go);
                }
            }
        }

        // Moves under `p` (or to the root) with no maths and no messages.
        internal void Link(Transform p)
        {
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
        }

        internal override void OnCloned(Component source)
        {
            Transform s = (Transform)source;
            localPosition = s.localPosition;
            localRotation = s.localRotation;
            localScale = s.localScale;
        }

        // Puts this transform in `old`'s place (a RectTransform added to a GameObject).
        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            up = old.up;
            if (up != null)
            {
                up.children[up.children.IndexOf(old)] = this;
            }
            children.AddRange(old.children);
            foreach (Transform c in children)
            {
                c.up = this;
            }
        }
    }

    // Anchors are fractions of the parent's rect; `rect` is centred on the pivot in local space.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        internal override void OnCloned(Component source)
        {
            base.OnCloned(source);
            RectTransform s = (RectTransform)source;
            anchorMin = s.anchorMin;
            anchorMax = s.anchorMax;
            pivot = s.pivot;
            sizeDelta = s.sizeDelta;
        }

        Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = sizeDelta.x + pr.width * (anchorMax.x - anchorMin.x);
                float h = sizeDelta.y + pr.height * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        Vector2 AnchorPoint
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.x + pr.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                    pr.y + pr.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorPoint;
            set
            {
                Vector2 v = value + AnchorPoint;
                localPosition = new Vector3(v.x, v.y, localPosition.z);
            }
        }
    }
}

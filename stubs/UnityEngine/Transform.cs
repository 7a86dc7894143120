// Stand-in for the Unity engine (headless host): transform hierarchy and world-space math.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal Transform parentLink;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Transform parent { get { return parentLink; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (!(t.parentLink is null)) t = t.parentLink; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentLink)) return;
            for (Transform t = parent; !(t is null); t = t.parentLink)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform cannot be parented to its own child"); return; }
            Vector3 worldPos = position, worldScale = lossyScale;
            Quaternion worldRot = rotation;
            bool was = owner.activeInHierarchy;
            parentLink?.children.Remove(this);
            parentLink = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                localScl = parent is null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            Host.ActiveChanged(owner, was);
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.SetParent(null, true);
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentLink is null ? localPos : parentLink.TransformPoint(localPos); }
            set { localPos = parentLink is null ? value : parentLink.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentLink is null ? localRot : parentLink.rotation * localRot; }
            set { localRot = parentLink is null ? value : Quaternion.Inverse(parentLink.rotation) * value; }
        }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation. Unity derives lossyScale from
        /// the world matrix, so its result can differ from this stub's under a rotated,
        /// non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale { get { return parentLink is null ? localScl : Vector3.Scale(parentLink.lossyScale, localScl); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
        public void LookAt(Transform target) { LookAt(target.position); }

        /// <summary>
        /// Applies the combined scale and then the world rotation. Unity applies each ancestor's
        /// full matrix, so its result can differ from this stub's when a parent is both rotated and
        /// non-uniformly scaled.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}

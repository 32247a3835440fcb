// Stand-in for the Unity engine: position, rotation and scale in a parent-child tree.
// Children follow their parent's position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 localPos;
        [NonSerialized] Quaternion localRot = Quaternion.identity;
        [NonSerialized] Vector3 localScl = Vector3.one;

        internal Transform() { }

        internal void TakeOver(Transform old)
        {
            parentTransform = old.parentTransform;
            children = old.children;
            localPos = old.localPos;
            localRot = old.localRot;
            localScl = old.localScl;
            foreach (Transform c in children) c.parentTransform = this;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPos;
                return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos);
            }
            set
            {
                if (parentTransform == null) { localPos = value; return; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 d = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPos = new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
            }
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            var before = new List<GameObject>();
            Engine.Collect(gameObject, before);
            var wasActive = before.ConvertAll(g => g.activeInHierarchy);
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
            }
            for (int i = 0; i < before.Count; i++)
            {
                bool now = before[i].activeInHierarchy;
                if (now && !wasActive[i]) Engine.Activated(before[i]);
                else if (!now && wasActive[i]) Engine.Deactivated(before[i]);
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// For a root object this stub gives 0, unlike Unity, where a root's sibling index is its
        /// place among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        public void SetAsLastSibling()
        {
            // A root object is left where it is in this stub, unlike Unity, which moves a root to
            // the end of the scene's root objects.
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}

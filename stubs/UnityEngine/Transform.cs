// Stand-in for UnityEngine.Transform (Unity 4): position/rotation/scale, local and world, and the parent/children hierarchy (childCount, GetChild, Find); setting parent keeps the world position, as Unity 4 does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;
        private Vector3 localPositionValue = Vector3.zero;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        internal void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentValue)
            {
                return;
            }
            for (var p = newParent; p != null; p = p.parentValue)
            {
                if (p == this)
                {
                    Debug.LogError("Cannot parent a transform to its own child: " + name);
                    return;
                }
            }
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                var parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
                localScaleValue = new Vector3(
                    parentScale.x != 0f ? worldScale.x / parentScale.x : localScaleValue.x,
                    parentScale.y != 0f ? worldScale.y / parentScale.y : localScaleValue.y,
                    parentScale.z != 0f ? worldScale.z / parentScale.z : localScaleValue.z);
            }
            Engine.Refresh(gameObject);
        }

        internal void DetachForDestroy()
        {
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
                parentValue = null;
            }
        }

        internal Transform root
        {
            get
            {
                var t = this;
                while (t.parentValue != null)
                {
                    t = t.parentValue;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Child by name, or by a path of names separated with '/'.</summary>
        public Transform Find(string name)
        {
            var current = this;
            foreach (var part in name.Split('/'))
            {
                Transform found = null;
                foreach (var child in current.children)
                {
                    if (child.name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                current = found;
            }
            return current;
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        /// <summary>
        /// The Euler angles can only be read in this stub, unlike Unity, where localEulerAngles can
        /// also be set.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
        }

        /// <summary>
        /// World scale here is the plain product of local scales up the parent chain, ignoring
        /// rotation. Unity instead derives lossyScale from the full world matrix, so the two can
        /// differ under rotated, non-uniformly scaled parents.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                if (parentValue == null)
                {
                    return localScaleValue;
                }
                var p = parentValue.lossyScale;
                return new Vector3(p.x * localScaleValue.x, p.y * localScaleValue.y, p.z * localScaleValue.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 position
        {
            get
            {
                if (parentValue == null)
                {
                    return localPositionValue;
                }
                var s = parentValue.lossyScale;
                var scaled = new Vector3(localPositionValue.x * s.x, localPositionValue.y * s.y, localPositionValue.z * s.z);
                return parentValue.position + parentValue.rotation * scaled;
            }
            set
            {
                if (parentValue == null)
                {
                    localPositionValue = value;
                    return;
                }
                var s = parentValue.lossyScale;
                var local = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
                localPositionValue = new Vector3(
                    s.x != 0f ? local.x / s.x : 0f,
                    s.y != 0f ? local.y / s.y : 0f,
                    s.z != 0f ? local.z / s.z : 0f);
            }
        }
    }
}

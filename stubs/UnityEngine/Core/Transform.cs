// Stand-in for UnityEngine.Transform and RectTransform (Unity engine, not rebuilt here): local position/rotation/scale,
// world position/rotation through the parents, the children list (enumeration, Find, SetParent, sibling order).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 position)
        {
            var p = _localPosition + _localRotation * Vector3.Scale(_localScale, position);
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(_localRotation) * ((_parent == null ? position : _parent.InverseTransformPoint(position)) - _localPosition);
            static float Div(float a, float b) => b == 0f ? 0f : a / b;
            return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
        }

        /// <summary>Rotates by Euler angles in local space (Unity's Space.Self).</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Transform parent { get => _parent; set => SetParent(value); }

        public Transform root
        {
            get
            {
                var t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            SetParentQuiet(parent, worldPositionStays);
            Host.Refresh(gameObject);
        }

        internal void SetParentQuiet(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent)) return;
            Vector3 p = position;
            Quaternion r = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            // Only world position and rotation are kept. Unity's SetParent with worldPositionStays
            // also changes localScale so the world scale stays the same.
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
        }

        public void SetAsLastSibling()
        {
            // A root transform is left where it is, while Unity moves a root object to the end of
            // the scene's root order.
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }

        /// <summary>A direct child by name ("a/b" walks down a path); inactive children are found too.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.Find(c => c._go._name == part)) == null) return null;
            return t;
        }

        /// <summary>Enumerates the direct children (a snapshot, so the loop may reparent or destroy them).</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>Puts `n` in this transform's place (a GameObject turning into a UI object with a RectTransform).</summary>
        internal void MoveTo(Transform n)
        {
            n._localPosition = _localPosition;
            n._localRotation = _localRotation;
            n._localScale = _localScale;
            n._parent = _parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = n;
            foreach (var c in children) c._parent = n;
            n.children.AddRange(children);
            n._go = _go;
            _go.components[0] = n;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>Size of the rectangle (anchors together, pivot in the middle); the host sets it.</summary>
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get => new(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }
}

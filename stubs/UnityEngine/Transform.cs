// Stand-in for Unity's Transform and RectTransform: parent/children and positions, plain 2D-ish math (rotation is only stored).
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Vector3 _localScale = Vector3.one;
        internal Vector3 _localEulerAngles;

        public Transform parent => _parent;

        /// <summary>
        /// This is internal in this stub, while Unity makes Transform.root public.
        /// </summary>
        internal Transform root
        {
            get
            {
                var t = this;
                while (t._parent != null)
                {
                    t = t._parent;
                }
                return t;
            }
        }

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Vector3 localEulerAngles
        {
            get => _localEulerAngles;
            set => _localEulerAngles = value;
        }

        public Vector3 eulerAngles
        {
            // Angles add per axis with no wrapping, while Unity composes rotations and reports
            // eulerAngles in the 0 to 360 range.
            get => _parent == null ? _localEulerAngles : _parent.eulerAngles + _localEulerAngles;
            set => _localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }

        public Vector3 TransformPoint(Vector3 position) => this.position + Vector3.Scale(lossyScale, position);

        /// <summary>
        /// This is private here, unlike Unity, where InverseTransformPoint is public.
        /// </summary>
        private Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 s = lossyScale;
            Vector3 d = position - this.position;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays) => Engine.SetParent(this, parent, worldPositionStays);

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 _sizeDelta = new Vector2(100f, 100f);
        internal Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => _sizeDelta = value;
        }

        public Vector2 pivot
        {
            get => _pivot;
            set => _pivot = value;
        }

        public Rect rect => new Rect(-_pivot.x * _sizeDelta.x, -_pivot.y * _sizeDelta.y, _sizeDelta.x, _sizeDelta.y);
    }
}

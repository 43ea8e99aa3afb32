// Stand-in for UnityEngine.Transform and RectTransform (position = parent's position + local, no rotation/scale maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Vector3 position
        {
            get => _parent == null ? m_LocalPosition : _parent.position + m_LocalPosition;
            set => m_LocalPosition = _parent == null ? value : value - _parent.position;
        }

        public Quaternion rotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            SetParentRaw(parent, worldPositionStays);
            Engine.RefreshTree(_go);
        }

        internal void SetParentRaw(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent) return;
            Vector3 world = position;
            _parent?._children.Remove(this);
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
                _go.SetScene(parent._go._scene);
            }
            if (worldPositionStays) position = world;
        }

        /// <summary>Index-based like the engine's: changing the children while iterating skips some.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < _children.Count; i++) yield return _children[i];
        }

        internal RectTransform ToRect()
        {
            var rect = new RectTransform { _go = _go, _parent = _parent, _children = _children, localPosition = localPosition, rotation = rotation, localScale = localScale };
            foreach (Transform child in _children) child._parent = rect;
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = rect;
            _go._components[0] = rect;
            _destroyed = true;
            return rect;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta;
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        public Vector2 anchoredPosition
        {
            // Equals the local position's x and y, unlike Unity, where it is the pivot's offset
            // from the anchor reference point; anchors are not modeled.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Always sized by sizeDelta, which Unity does only when the anchors coincide; stretched
        /// anchors are not modeled.
        /// </summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
    }
}

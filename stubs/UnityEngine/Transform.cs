// Stand-in for UnityEngine.Transform and RectTransform: the object hierarchy and positions
// (world position = parent's position + localPosition; scale is kept but does not compose).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 position
        {
            // Only the parent's position is added here; Unity also applies the parent's rotation
            // and scale.
            get => _parent == null ? _localPosition : _parent.position + _localPosition;
            set => _localPosition = _parent == null ? value : value - _parent.position;
        }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            for (Transform t = p; t != null; t = t._parent)
                if (t == this) throw new InvalidOperationException("Cannot make " + name + " a child of itself");
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) EngineHost.PropagateActive(gameObject, !was);
        }

        internal void DetachFromParent() { _parent?.children.Remove(this); _parent = null; }

        /// <summary>Child by name, or by path "a/b/c" of child names (inactive children included).</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if ((t = next) == null) return null;
            }
            return t;
        }
    }

    /// <summary>Every GameObject's transform. Anchors and pivot are kept; the anchored position is localPosition's x and y.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 offsetMin => (Vector2)localPosition - sizeDelta * pivot;
        public Vector2 offsetMax => (Vector2)localPosition + sizeDelta * (Vector2.one - pivot);

        public Rect rect
        {
            get
            {
                Vector2 parentSize = parent is RectTransform p ? p.rect.size : Vector2.zero;
                Vector2 size = sizeDelta + parentSize * (anchorMax - anchorMin);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }
}

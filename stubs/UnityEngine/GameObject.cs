// Stand-in for UnityEngine.GameObject: components, activation, tags and the scene's object list (EngineHost).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true, isAsset;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            if (!asset) EngineHost.objects.Add(this);
            // Every object's transform is a RectTransform here, at index 0 of its components. In
            // Unity a plain GameObject gets a Transform, and only UI objects get a RectTransform.
            AddComponentRaw(typeof(RectTransform));
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => !isAsset && !destroyed && activeSelfRaw && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            if (was != activeInHierarchy) EngineHost.PropagateActive(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = AddComponentRaw(type);
            if (activeInHierarchy) EngineHost.Activate(c);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            Component.constructingOwner = this;
            try { components.Add((Component)Activator.CreateInstance(type, true)); }
            finally { Component.constructingOwner = null; }
            Component c = components[components.Count - 1];
            c.gameObject = this;
            if (!isAsset) EngineHost.components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
                if ((found = child.gameObject.GetComponentInChildren<T>()) != null) return found;
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found && found != null) return found;
            return default;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Any tag string is accepted here, and a tag that no object carries gives null. Unity
            // throws a UnityException for a tag that is not defined in the project.
            foreach (GameObject go in EngineHost.objects) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}

// Stand-in for UnityEngine.Object: Unity's null rule for destroyed objects, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed, destroyPending;

        public virtual string name { get => _name; set => _name = value ?? ""; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the current frame (EngineHost.Step).</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.destroyPending) return;
            obj.destroyPending = true;
            EngineHost.pendingDestroy.Add(obj);
        }

        /// <summary>Nothing to do: the stand-in runs one scene and loads no other.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only the position carries over here; Unity's Instantiate(original) also keeps the
            // original's rotation.
            Transform t = (original as GameObject)?.transform ?? (original as Component)?.transform;
            return Clone(original, null, false, t != null ? t.position : default);
        }

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, null, false, position);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => Clone(original, parent, true, default);

        // Copies a GameObject, or a component with its GameObject (the callers instantiate nothing else).
        static T Clone<T>(T original, Transform parent, bool keepLocal, Vector3 position) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, c.GetType(), map);
            Transform rt = root.transform;
            if (parent != null) rt.SetParent(parent, false);
            if (keepLocal) rt.localPosition = src.transform.localPosition;
            else rt.position = position;
            root.activeSelfRaw = src.activeSelf;
            if (root.activeInHierarchy) EngineHost.PropagateActive(root, true);
            return (T)map[original];
        }

        // Builds the copy of the tree, inactive and without life cycle calls; the fields are copied once every counterpart exists.
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelfRaw = false };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = go.AddComponentRaw(c.GetType());
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.activeSelfRaw = child.gameObject.activeSelf;
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        // Unity's serialization rule, field by field: values, strings and Object references (remapped into the copy) are copied,
        // arrays and Lists become new ones, [Serializable] classes (not the runtime's own) are copied deeply; other references (delegates, dictionaries,
        // injected services) and [NonSerialized] fields keep what the new instance's constructor gave them.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied here even without [SerializeField], unlike Unity's
                    // Instantiate, which copies only public and [SerializeField] fields.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !f.FieldType.IsValueType) continue;
                    object v = f.GetValue(from);
                    if (TryCopyValue(v, f.FieldType, map, out object nv)) f.SetValue(to, nv);
                }
        }

        static bool TryCopyValue(object v, Type declared, Dictionary<object, object> map, out object result)
        {
            result = v;
            // A null field of a [Serializable] class stays null here, unlike Unity, which gives
            // the copy a new default instance.
            if (v == null) return !declared.IsValueType;
            Type vt = v.GetType();
            if (vt.IsValueType || v is string || v is Type) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
            // Through the map, two fields that share one [Serializable] object still share one
            // copy here, unlike Unity, which gives each field its own copy.
            if (map.TryGetValue(v, out object done)) { result = done; return true; }
            if (v is Array arr)
            {
                var na = Array.CreateInstance(vt.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++)
                    if (TryCopyValue(arr.GetValue(i), vt.GetElementType(), map, out object e)) na.SetValue(e, i);
                result = na;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(TryCopyValue(e, vt.GetGenericArguments()[0], map, out object ne) ? ne : null);
                result = nl;
                return true;
            }
            if (!vt.IsDefined(typeof(SerializableAttribute), false) || vt.Assembly == typeof(object).Assembly || v is Delegate) return false;
            object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
            map[v] = copy;
            CopyFields(v, copy, vt, map);
            result = copy;
            return true;
        }
    }
}

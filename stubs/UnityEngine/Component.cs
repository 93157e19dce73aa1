// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (life cycle, coroutines and Invoke run by EngineHost)
// and the inspector attributes HideInInspector and SerializeField.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructingOwner;
        GameObject _gameObject;
        internal bool awoken, started;

        // AddComponent sets the owner before the constructor runs, so field initialisers may already use gameObject.
        public Component() { _gameObject = constructingOwner; }

        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => _gameObject.transform;
        public string tag => _gameObject.tag;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine's first step now; later steps after each frame's Update, as Unity does.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            EngineHost.routines.Add(co);
            EngineHost.Advance(co);
            return co;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => EngineHost.invokes.Add(new EngineHost.Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);

        public bool IsInvoking(string methodName) => EngineHost.invokes.Exists(i => ReferenceEquals(i.target, this) && i.method == methodName);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}

// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy). There is no Java here:
// a Java class registered with AndroidBridge answers in C# (a C# object whose methods are called by
// name); any other call is logged as "[AndroidJava] class.method(args)" and returns a new AndroidJavaObject where an
// AndroidJavaObject is asked for, else the default, so that code written for a device runs on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class AndroidBridge
    {
        internal static readonly Dictionary<string, Func<object[], object>> objects = new Dictionary<string, Func<object[], object>>();

        public static void RegisterObject(string javaClassName, Func<object[], object> constructor) { objects[javaClassName] = constructor; }

        // Calls target's method of that name whose parameters take the arguments; false when there is none.
        internal static bool TryInvoke(object target, string name, object[] args, out object result)
        {
            args = args ?? new object[0];
            foreach (var m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var ps = m.GetParameters();
                if (m.Name != name || ps.Length != args.Length || ps.Where((p, i) => args[i] == null ? p.ParameterType.IsValueType : !p.ParameterType.IsInstanceOfType(args[i])).Any()) continue;
                result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                return true;
            }
            result = null;
            return false;
        }

        internal static T Unanswered<T>(string className, string member, object[] args)
        {
            string call = args == null ? "" : "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")";
            Debug.Log("[AndroidJava] " + className + "." + member + call);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject { className = member } : default(T);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal string className;
        internal object target;   // the C# object answering for this Java object, if its class is registered

        internal AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (AndroidBridge.objects.TryGetValue(className, out var constructor)) target = constructor(args ?? new object[0]);
            else AndroidBridge.Unanswered<object>(className, "<init>", args ?? new object[0]);
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (target != null && AndroidBridge.TryInvoke(target, methodName, args, out var result)) return result is ReturnType r ? r : default;
            return AndroidBridge.Unanswered<ReturnType>(className, methodName, args ?? new object[0]);
        }

        public FieldType Get<FieldType>(string fieldName) { return AndroidBridge.Unanswered<FieldType>(className, fieldName, null); }

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return AndroidBridge.Unanswered<ReturnType>(className, methodName, args ?? new object[0]);
        }

        public FieldType GetStatic<FieldType>(string fieldName) { return AndroidBridge.Unanswered<FieldType>(className, fieldName, null); }

        public void Dispose() { }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { this.className = className; }
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }

        // Java calling the interface: the C# method of that name on this proxy answers, as in Unity.
        public virtual object Invoke(string methodName, object[] args)
        {
            if (AndroidBridge.TryInvoke(this, methodName, args, out var result)) return result;
            throw new Exception("No such proxy method: " + javaInterface + "." + methodName);
        }
    }
}

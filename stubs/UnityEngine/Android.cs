// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy). There is no Java here:
// a Java class registered with AndroidBridge answers in C# (a static Func, or a C# object whose methods are called by
// name); any other call is logged as "[AndroidJava] class.method(args)" and returns a new AndroidJavaObject where an
// AndroidJavaObject is asked for, else the default, so that code written for a device runs on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class AndroidBridge
    {
        internal static readonly Dictionary<string, Func<string, object[], object>> statics = new Dictionary<string, Func<string, object[], object>>();
        internal static readonly Dictionary<string, Func<object[], object>> objects = new Dictionary<string, Func<object[], object>>();
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static void Register(string javaClassName, Func<string, object[], object> staticCall) { statics[javaClassName] = staticCall; }
        public static void RegisterObject(string javaClassName, Func<object[], object> constructor) { objects[javaClassName] = constructor; }
        public static void Clear() { statics.Clear(); objects.Clear(); }

        // Calls target's method of that name whose parameters the arguments convert to; false when there is none.
        internal static bool TryInvoke(object target, string name, object[] args, out object result)
        {
            args = args ?? new object[0];
            foreach (var m in target.GetType().GetMethods(All).Where(m => m.Name == name && m.GetParameters().Length == args.Length))
            {
                var ps = m.GetParameters();
                object[] converted;
                try { converted = args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray(); }
                catch (Exception) { continue; }
                result = m.Invoke(m.IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, converted, null);
                return true;
            }
            result = null;
            return false;
        }

        internal static bool TryGet(object target, string name, out object value)
        {
            var field = target.GetType().GetField(name, All);
            var property = field == null ? target.GetType().GetProperty(name, All) : null;
            value = field != null ? field.GetValue(target) : property?.GetValue(target);
            return field != null || property != null;
        }

        // Loose conversion, as JNI would marshal: numbers between types, C# objects wrapped in (or out of) AndroidJavaObject.
        internal static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is AndroidJavaObject j && j.target != null && type.IsInstanceOfType(j.target)) return j.target;
            if (type == typeof(AndroidJavaObject)) return new AndroidJavaObject { className = value.GetType().FullName, target = value };
            return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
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
            if (target == null) return CallStatic<ReturnType>(methodName, args);
            return AndroidBridge.TryInvoke(target, methodName, args, out var result)
                ? (ReturnType)AndroidBridge.Convert(result, typeof(ReturnType))
                : AndroidBridge.Unanswered<ReturnType>(className, methodName, args ?? new object[0]);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return target != null && AndroidBridge.TryGet(target, fieldName, out var value)
                ? (FieldType)AndroidBridge.Convert(value, typeof(FieldType))
                : AndroidBridge.Unanswered<FieldType>(className, fieldName, null);
        }

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Static<ReturnType>(methodName, args ?? new object[0], args ?? new object[0]);
        }

        public FieldType GetStatic<FieldType>(string fieldName) { return Static<FieldType>(fieldName, new object[0], null); }

        private T Static<T>(string member, object[] args, object[] shown)
        {
            return AndroidBridge.statics.TryGetValue(className, out var call)
                ? (T)AndroidBridge.Convert(call(member, args), typeof(T))
                : AndroidBridge.Unanswered<T>(className, member, shown);
        }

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

// Replacement for StrangeIoC's injector (injector.api/impl): own code written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.api
{
    public interface IInjector
    {
        /// <summary>Fills the target's [Inject] properties, then calls its [PostConstruct] methods.</summary>
        object Inject(object target);
        /// <summary>As Inject(target), except that properties of exactly extraType get extra (the triggering event, the mediated view).</summary>
        object Inject(object target, Type extraType, object extra);
        /// <summary>A new instance of the type, built with its parameterless constructor, not yet injected.</summary>
        object Instantiate(Type type);
        /// <summary>Calls the target's [Deconstruct] methods.</summary>
        void Uninject(object target);
    }

    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToName(object name);
    }

    public interface IInjectionBinder
    {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding GetBinding(Type key, object name = null);
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type key, object name);
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
    }

    /// <summary>
    /// Key type to the type built (itself unless To), a new one per request unless ToSingleton (one, built lazily) or
    /// ToValue (that object, injected when first handed out); ToName files it under a name.
    /// </summary>
    public class InjectionBinding : IInjectionBinding
    {
        readonly InjectionBinder binder;
        internal readonly Type key;
        internal object name;
        internal InjectionBinding shadowed;   // the unnamed binding this one displaced until it is given a name
        Type concrete;
        object value;
        bool hasValue, singleton, created, injected;

        public InjectionBinding(InjectionBinder binder, Type key)
        {
            this.binder = binder;
            this.key = concrete = key;
        }

        public IInjectionBinding To<T>()
        {
            if (!key.IsAssignableFrom(typeof(T))) throw new InjectionException("cannot bind " + key + " to " + typeof(T) + ": not assignable");
            concrete = typeof(T);
            return this;
        }

        public IInjectionBinding ToSingleton() { singleton = true; return this; }

        public IInjectionBinding ToValue(object o)
        {
            if (o != null && !key.IsInstanceOfType(o)) throw new InjectionException("cannot bind " + key + " to a value of type " + o.GetType());
            value = o;
            hasValue = true;
            return this;
        }

        public IInjectionBinding ToName(object n) { binder.Rename(this, n); return this; }

        internal object Provide()
        {
            if (!hasValue && !singleton) return binder.injector.Inject(binder.injector.Instantiate(concrete));
            if (!hasValue)
            {
                // kept before it is injected, so singletons that need each other get this instance
                value = binder.injector.Instantiate(concrete);
                hasValue = created = true;
            }
            if (!injected && value != null)
            {
                injected = true;
                binder.injector.Inject(value);
            }
            return value;
        }

        internal void Deconstruct()
        {
            if (!created || !injected) return;
            created = false;   // once
            binder.injector.Uninject(value);
        }
    }

    public class InjectionBinder : IInjectionBinder
    {
        static readonly object NoName = new object();
        readonly Dictionary<Type, Dictionary<object, InjectionBinding>> bindings = new Dictionary<Type, Dictionary<object, InjectionBinding>>();

        public InjectionBinder() { injector = new Injector(this); }

        public IInjector injector { get; private set; }

        public IInjectionBinding Bind<T>()
        {
            var binding = new InjectionBinding(this, typeof(T));
            var named = Slot(typeof(T));
            named.TryGetValue(NoName, out binding.shadowed);
            named[NoName] = binding;
            return binding;
        }

        internal void Rename(InjectionBinding binding, object name)
        {
            var named = Slot(binding.key);
            var old = binding.name ?? NoName;
            InjectionBinding current;
            if (named.TryGetValue(old, out current) && current == binding)
            {
                if (binding.shadowed != null) named[old] = binding.shadowed;
                else named.Remove(old);
            }
            binding.shadowed = null;
            binding.name = name;
            named[name ?? NoName] = binding;
        }

        Dictionary<object, InjectionBinding> Slot(Type key)
        {
            Dictionary<object, InjectionBinding> named;
            if (!bindings.TryGetValue(key, out named)) bindings[key] = named = new Dictionary<object, InjectionBinding>();
            return named;
        }

        public virtual IInjectionBinding GetBinding(Type key, object name = null)
        {
            Dictionary<object, InjectionBinding> named;
            InjectionBinding binding;
            return bindings.TryGetValue(key, out named) && named.TryGetValue(name ?? NoName, out binding) ? binding : null;
        }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }
        public T GetInstance<T>(object name) { return (T)GetInstance(typeof(T), name); }

        public object GetInstance(Type key, object name)
        {
            var binding = GetBinding(key, name) as InjectionBinding;
            if (binding == null)
                throw new InjectionException("InjectionBinder has no binding for " + key.FullName + (name == null ? "" : " named " + name));
            return binding.Provide();
        }

        /// <summary>Calls [Deconstruct] on the singletons this binder built (its context is going away).</summary>
        public void DeconstructSingletons()
        {
            foreach (var named in bindings.Values.ToArray())
                foreach (var binding in named.Values.ToArray()) binding.Deconstruct();
        }
    }

    /// <summary>A context's binder; what it lacks is looked up in CrossContextBinder (the first context's binder).</summary>
    public class CrossContextInjectionBinder : InjectionBinder
    {
        internal IInjectionBinder CrossContextBinder { get; set; }

        public override IInjectionBinding GetBinding(Type key, object name = null)
        {
            var binding = base.GetBinding(key, name);
            // Any binding in the first context's binder answers here when this binder has none for
            // the key and name. In StrangeIoC only bindings marked CrossContext() are shared
            // between contexts this way.
            return binding == null && CrossContextBinder != null && CrossContextBinder != this ? CrossContextBinder.GetBinding(key, name) : binding;
        }
    }

    public class Injector : IInjector
    {
        class Plan
        {
            public PropertyInfo[] properties;
            public object[] names;
            public MethodInfo[] postConstruct, deconstruct;
        }

        static readonly Dictionary<Type, Plan> plans = new Dictionary<Type, Plan>();
        readonly IInjectionBinder binder;

        public Injector(IInjectionBinder binder) { this.binder = binder; }

        public object Instantiate(Type type)
        {
            if (type.IsAbstract || type.IsInterface) throw new InjectionException("cannot instantiate " + type.FullName + " (abstract); bind it To a concrete type");
            // This stub builds only through the parameterless constructor, public or not, and
            // injects nothing into it. StrangeIoC instead picks a constructor, the one marked
            // [Construct] or else the one with the fewest parameters, and fills its arguments from
            // the bindings.
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public object Inject(object target) { return Inject(target, null, null); }

        public object Inject(object target, Type extraType, object extra)
        {
            var plan = PlanOf(target.GetType());
            for (int i = 0; i < plan.properties.Length; i++)
            {
                var property = plan.properties[i];
                var name = plan.names[i];
                var value = name == null && extraType != null && property.PropertyType == extraType ? extra : binder.GetInstance(property.PropertyType, name);
                property.SetValue(target, value);
            }
            foreach (var method in plan.postConstruct) method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            return target;
        }

        public void Uninject(object target)
        {
            foreach (var method in PlanOf(target.GetType()).deconstruct) method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>[Inject] properties with a public setter (others are left alone); marked methods of the class and its bases, bases first.</summary>
        static Plan PlanOf(Type type)
        {
            lock (plans)
            {
                Plan plan;
                if (plans.TryGetValue(type, out plan)) return plan;
                var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetCustomAttribute<Inject>(true) != null && p.SetMethod != null && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0).ToArray();
                var methods = new List<MethodInfo>();
                var seen = new HashSet<MethodInfo>();   // an override and the method it overrides run once
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    methods.InsertRange(0, t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(m => m.GetParameters().Length == 0 && (m.IsDefined(typeof(PostConstruct), true) || m.IsDefined(typeof(Deconstruct), true))
                            && seen.Add(m.GetBaseDefinition())));
                plan = new Plan
                {
                    properties = properties,
                    names = properties.Select(p => p.GetCustomAttribute<Inject>(true).name).ToArray(),
                    postConstruct = methods.Where(m => m.IsDefined(typeof(PostConstruct), true)).ToArray(),
                    deconstruct = methods.Where(m => m.IsDefined(typeof(Deconstruct), true)).ToArray(),
                };
                plans[type] = plan;
                return plan;
            }
        }
    }
}

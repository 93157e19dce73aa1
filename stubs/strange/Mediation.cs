// Replacement for StrangeIoC's mediation extension (View, Mediator, EventMediator and the mediation binder): own code written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public enum MediationEvent
    {
        AWAKE,
        DESTROYED,
        ENABLED,
        DISABLED,
    }

    public interface IView
    {
        bool registeredWithContext { get; set; }
        bool autoRegisterWithContext { get; }
    }

    public interface IMediationBinding
    {
        IMediationBinding To<T>();
        IMediationBinding To(Type mediator);
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
        IMediationBinding Bind(Type view);
        void Unbind<T>();
        void Trigger(MediationEvent evt, IView view);
    }
}

namespace strange.extensions.mediation.impl
{
    /// <summary>
    /// A MonoBehaviour its context mediates. It registers on Awake with the context of the nearest ContextView above it (or
    /// the first context); if that context is not built yet it waits, and the context takes it when its bindings are done
    /// (Start tries again too). Registering, enabling, disabling and destroying are passed to the context's mediation binder.
    /// </summary>
    public class View : MonoBehaviour, IView
    {
        [NonSerialized] internal IContext viewContext;
        [NonSerialized] internal List<Mediator> mediators = new List<Mediator>();

        [field: NonSerialized]
        public bool registeredWithContext { get; set; }

        public virtual bool autoRegisterWithContext { get { return true; } }

        protected virtual void Awake()
        {
            if (autoRegisterWithContext && !registeredWithContext && !Context.RegisterView(this)) Context.WaitForContext(this);
        }

        protected virtual void Start()
        {
            if (autoRegisterWithContext && !registeredWithContext) Context.RegisterView(this);
        }

        protected virtual void OnEnable() { if (registeredWithContext) viewContext.EnableView(this); }
        protected virtual void OnDisable() { if (registeredWithContext) viewContext.DisableView(this); }
        protected virtual void OnDestroy() { if (registeredWithContext) viewContext.RemoveView(this); }
    }

    public class Mediator : MonoBehaviour
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        /// <summary>Called before the mediator's properties are injected.</summary>
        public virtual void PreRegister() { }
        /// <summary>Called once the mediator is injected, with its view in place.</summary>
        public virtual void OnRegister() { }
        /// <summary>Called when the view is destroyed.</summary>
        public virtual void OnRemove() { }
        public virtual void OnEnabled() { }
        public virtual void OnDisabled() { }
    }

    public class EventMediator : Mediator
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();

        public IMediationBinding To<T>() { return To(typeof(T)); }

        public IMediationBinding To(Type mediator)
        {
            if (!typeof(Component).IsAssignableFrom(mediator)) throw new ArgumentException(mediator + " is not a component");
            if (!mediators.Contains(mediator)) mediators.Add(mediator);
            return this;
        }
    }

    /// <summary>View type (exactly) to its mediator types.</summary>
    public class MediationBinder : IMediationBinder
    {
        readonly IInjectionBinder injectionBinder;
        readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

        public MediationBinder(IInjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

        public IMediationBinding Bind<T>() { return Bind(typeof(T)); }

        public IMediationBinding Bind(Type view)
        {
            MediationBinding binding;
            if (!bindings.TryGetValue(view, out binding)) bindings[view] = binding = new MediationBinding();
            return binding;
        }

        public void Unbind<T>() { bindings.Remove(typeof(T)); }

        public void Trigger(MediationEvent evt, IView view)
        {
            var mono = (View)view;
            if (evt == MediationEvent.AWAKE)
            {
                Mediate(mono);
                return;
            }
            foreach (var mediator in mono.mediators.ToArray())
            {
                if (evt == MediationEvent.DESTROYED) mediator.OnRemove();
                else if (evt == MediationEvent.ENABLED) mediator.OnEnabled();
                else mediator.OnDisabled();
            }
            if (evt == MediationEvent.DESTROYED) mono.mediators.Clear();
        }

        /// <summary>
        /// The view is injected; then each mediator bound to its type is added to its object (one already there, as on a copy
        /// of a mediated object, is reused), injected with the view, and registered.
        /// </summary>
        void Mediate(View view)
        {
            var injector = injectionBinder.injector;
            injector.Inject(view);
            MediationBinding binding;
            if (!bindings.TryGetValue(view.GetType(), out binding)) return;
            foreach (var type in binding.mediators)
            {
                var component = view.GetComponent(type) ?? view.gameObject.AddComponent(type);
                var mediator = component as Mediator;
                if (mediator != null) mediator.PreRegister();
                injector.Inject(component, view.GetType(), view);
                if (mediator == null) continue;
                view.mediators.Add(mediator);
                mediator.OnRegister();
            }
        }
    }
}

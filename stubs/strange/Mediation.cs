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
    }

    public interface IMediationBinding
    {
        IMediationBinding To<T>() where T : Mediator;
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
        void Trigger(MediationEvent evt, View view);
    }
}

namespace strange.extensions.mediation.impl
{
    /// <summary>
    /// A MonoBehaviour its context mediates. It registers on Awake with the context of the nearest ContextView above it (or
    /// the first context); if that context is not built yet it waits, and the context takes it when its bindings are done
    /// (Start tries again too). Registering and destroying are passed to the context's mediation binder.
    /// </summary>
    public class View : MonoBehaviour
    {
        [NonSerialized] internal IContext viewContext;
        [NonSerialized] internal List<Mediator> mediators = new List<Mediator>();
        [NonSerialized] internal bool registeredWithContext;

        protected virtual void Awake()
        {
            if (!registeredWithContext && !Context.RegisterView(this)) Context.WaitForContext(this);
        }

        protected virtual void Start()
        {
            if (!registeredWithContext) Context.RegisterView(this);
        }

        protected virtual void OnDestroy() { if (registeredWithContext) viewContext.RemoveView(this); }
    }

    public class Mediator : MonoBehaviour
    {
        /// <summary>Called once the mediator is injected, with its view in place.</summary>
        public virtual void OnRegister() { }
        /// <summary>Called when the view is destroyed.</summary>
        public virtual void OnRemove() { }
    }

    public class EventMediator : Mediator
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();

        public IMediationBinding To<T>() where T : Mediator
        {
            if (!mediators.Contains(typeof(T))) mediators.Add(typeof(T));
            return this;
        }
    }

    /// <summary>View type (exactly) to its mediator types.</summary>
    public class MediationBinder : IMediationBinder
    {
        readonly IInjectionBinder injectionBinder;
        readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

        public MediationBinder(IInjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

        public IMediationBinding Bind<T>()
        {
            MediationBinding binding;
            if (!bindings.TryGetValue(typeof(T), out binding)) bindings[typeof(T)] = binding = new MediationBinding();
            return binding;
        }

        public void Trigger(MediationEvent evt, View view)
        {
            if (evt == MediationEvent.AWAKE)
            {
                Mediate(view);
                return;
            }
            foreach (var mediator in view.mediators.ToArray()) mediator.OnRemove();
            view.mediators.Clear();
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
                var mediator = (Mediator)(view.GetComponent(type) ?? view.gameObject.AddComponent(type));
                injector.Inject(mediator, view.GetType(), view);
                view.mediators.Add(mediator);
                mediator.OnRegister();
            }
        }
    }
}

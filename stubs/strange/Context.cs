// Replacement for StrangeIoC's contexts (context.api, Context, CrossContext, MVCSContext, ContextView): own code written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    /// <summary>Names of the context's own bindings (enum members, so they can be [Inject] arguments).</summary>
    public enum ContextKeys
    {
        CONTEXT_VIEW,
        CONTEXT_DISPATCHER,
    }

    public enum ContextEvent
    {
        START,
    }

    /// <summary>How a context starts: the game's contexts all start as they are built.</summary>
    public enum ContextStartupFlags
    {
        AUTOMATIC = 0,
    }

    public interface IContext
    {
        void OnRemove();
        void AddView(object view);
        void RemoveView(object view);
    }
}

namespace strange.extensions.context.impl
{
    /// <summary>
    /// The base context: built with its view, it adds its core components, then maps the bindings, runs
    /// postBindings and launches. The first context made is Context.firstContext.
    /// </summary>
    public class Context : IContext
    {
        public static IContext firstContext;
        static readonly List<Context> contexts = new List<Context>();
        static readonly List<View> waiting = new List<View>();

        internal MonoBehaviour view;
        internal bool ready;

        public Context(MonoBehaviour view)
        {
            if (firstContext == null) firstContext = this;
            contexts.Add(this);
            this.view = view;
            addCoreComponents();
            mapBindings();
            postBindings();
            if (!ready) RegisterWaitingViews();
            Launch();
        }

        public virtual void Launch() { }
        protected virtual void addCoreComponents() { }
        protected virtual void mapBindings() { }

        /// <summary>The context is ready: views that woke before it was are registered now.</summary>
        protected virtual void postBindings() { RegisterWaitingViews(); }

        public virtual void AddView(object view) { }
        public virtual void RemoveView(object view) { }

        /// <summary>The context goes away (its ContextView is destroyed).</summary>
        public virtual void OnRemove()
        {
            ready = false;
            contexts.Remove(this);
            if (firstContext == this) firstContext = null;
        }

        /// <summary>Forgets every context and waiting view (the host's engine reset between scenes).</summary>
        public static void ResetAll()
        {
            firstContext = null;
            contexts.Clear();
            waiting.Clear();
        }

        void RegisterWaitingViews()
        {
            ready = true;
            foreach (var view in waiting.ToArray())
                if (view == null || view.registeredWithContext || RegisterView(view)) waiting.Remove(view);
        }

        internal static void WaitForContext(View view) { if (!waiting.Contains(view)) waiting.Add(view); }

        internal static bool RegisterView(View view)
        {
            var context = ContextOf(view);
            if (context == null) return false;
            context.AddView(view);
            return true;
        }

        /// <summary>The context of the nearest ContextView on or above the component (null while it is being built), else the first context.</summary>
        static IContext ContextOf(Component component)
        {
            for (var t = component.transform; t != null; t = t.parent)
            {
                var contextView = t.GetComponent<ContextView>();
                if (contextView == null) continue;
                var context = contextView.context ?? contexts.Find(c => c.view == contextView);
                return IsReady(context) ? context : null;
            }
            return IsReady(firstContext) ? firstContext : null;
        }

        static bool IsReady(IContext context)
        {
            var own = context as Context;
            return context != null && (own == null || own.ready);
        }
    }

    /// <summary>A context with an injection binder; what it lacks is looked up in the first context's binder.</summary>
    public class CrossContext : Context
    {
        public CrossContext(MonoBehaviour view) : base(view) { }

        // Set before the base constructor runs, which builds the context through the virtual methods below.
        public CrossContextInjectionBinder injectionBinder { get; } = new CrossContextInjectionBinder();

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            var first = firstContext as CrossContext;
            if (first != null && first != this) injectionBinder.CrossContextBinder = first.injectionBinder;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            injectionBinder.DeconstructSingletons();
        }
    }

    /// <summary>
    /// The context the game builds on: binds the command binder (for commands to release themselves), the context dispatcher
    /// (ContextKeys.CONTEXT_DISPATCHER, which also triggers the commands), a new EventDispatcher for each unnamed
    /// IEventDispatcher (a view's own) and the view's GameObject (ContextKeys.CONTEXT_VIEW); Launch dispatches ContextEvent.START.
    /// </summary>
    public class MVCSContext : CrossContext
    {
        public MVCSContext(MonoBehaviour view) : base(view) { }
        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view) { }

        public ICommandBinder commandBinder { get; private set; }
        public IMediationBinder mediationBinder { get; private set; }
        public IEventDispatcher dispatcher { get; private set; }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            var binder = injectionBinder;
            var commands = new CommandBinder(binder);
            binder.Bind<ICommandBinder>().ToValue(commandBinder = commands);
            mediationBinder = new MediationBinder(binder);
            binder.Bind<IEventDispatcher>().To<EventDispatcher>();
            binder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton().ToName(ContextKeys.CONTEXT_DISPATCHER);
            binder.Bind<GameObject>().ToValue(view.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
            dispatcher = binder.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER);
            ((EventDispatcher)dispatcher).AddTriggerable(commands);
        }

        public override void Launch() { dispatcher.Dispatch(ContextEvent.START); }

        public override void AddView(object view)
        {
            var mediated = (View)view;
            mediated.registeredWithContext = true;
            mediated.viewContext = this;
            mediationBinder.Trigger(MediationEvent.AWAKE, mediated);
        }

        public override void RemoveView(object view) { mediationBinder.Trigger(MediationEvent.DESTROYED, (View)view); }
    }

    /// <summary>The MonoBehaviour that holds a context (its subclass builds the context in Awake); destroying it removes the context.</summary>
    public class ContextView : MonoBehaviour
    {
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            if (context != null) context.OnRemove();
        }
    }
}

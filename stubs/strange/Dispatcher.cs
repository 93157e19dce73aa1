// Replacement for StrangeIoC's event dispatcher (dispatcher.api, eventdispatcher.api/impl): own code written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
    public interface IDispatcher
    {
        void Dispatch(object eventType);
        void Dispatch(object eventType, object data);
    }

    /// <summary>Told of every event a dispatcher sends, before its listeners (the command binder of a context).</summary>
    public interface ITriggerable
    {
        bool Trigger(object key, object data);
    }

    public interface ITriggerProvider
    {
        void AddTriggerable(ITriggerable target);
        void RemoveTriggerable(ITriggerable target);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public delegate void EventCallback(IEvent payload);
    public delegate void EmptyCallback();

    public interface IEvent
    {
        object type { get; set; }
        IEventDispatcher target { get; set; }
        object data { get; set; }
    }

    public interface IEventDispatcher : IDispatcher
    {
        void AddListener(object evt, EventCallback callback);
        void AddListener(object evt, EmptyCallback callback);
        void RemoveListener(object evt, EventCallback callback);
        void RemoveListener(object evt, EmptyCallback callback);
        bool HasListener(object evt, EventCallback callback);
        bool HasListener(object evt, EmptyCallback callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    public class TmEvent : IEvent
    {
        public TmEvent(object type, IEventDispatcher target, object data)
        {
            this.type = type;
            this.target = target;
            this.data = data;
        }

        public object type { get; set; }
        public IEventDispatcher target { get; set; }
        public object data { get; set; }
    }

    /// <summary>
    /// Listeners per event key, called in the order they were added (each callback once). A dispatch first tells the
    /// triggerables (so the context dispatcher runs the commands bound to the key), then the listeners.
    /// </summary>
    public class EventDispatcher : IEventDispatcher, ITriggerProvider
    {
        readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();
        readonly List<ITriggerable> triggerables = new List<ITriggerable>();

        public void AddTriggerable(ITriggerable target) { if (!triggerables.Contains(target)) triggerables.Add(target); }
        public void RemoveTriggerable(ITriggerable target) { triggerables.Remove(target); }

        public void AddListener(object evt, EventCallback callback) { Add(evt, callback); }
        public void AddListener(object evt, EmptyCallback callback) { Add(evt, callback); }
        public void RemoveListener(object evt, EventCallback callback) { Remove(evt, callback); }
        public void RemoveListener(object evt, EmptyCallback callback) { Remove(evt, callback); }
        public bool HasListener(object evt, EventCallback callback) { return Has(evt, callback); }
        public bool HasListener(object evt, EmptyCallback callback) { return Has(evt, callback); }

        void Add(object evt, Delegate callback)
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback), "null listener for event " + evt);
            List<Delegate> list;
            if (!listeners.TryGetValue(evt, out list)) listeners[evt] = list = new List<Delegate>();
            if (!list.Contains(callback)) list.Add(callback);
        }

        void Remove(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(evt, out list)) list.Remove(callback);
        }

        bool Has(object evt, Delegate callback)
        {
            List<Delegate> list;
            return listeners.TryGetValue(evt, out list) && list.Contains(callback);
        }

        public void Dispatch(object eventType) { Dispatch(eventType, null); }

        /// <summary>Data that is already an IEvent is handed on as it is; anything else is wrapped in one.</summary>
        public void Dispatch(object eventType, object data)
        {
            if (eventType == null) throw new ArgumentNullException(nameof(eventType));
            IEvent evt = data as IEvent ?? new TmEvent(eventType, this, data);
            foreach (var trigger in triggerables.ToArray()) trigger.Trigger(eventType, evt);
            List<Delegate> list;
            if (!listeners.TryGetValue(eventType, out list)) return;
            foreach (var callback in list.ToArray())
            {
                var withEvent = callback as EventCallback;
                if (withEvent != null) withEvent(evt);
                else ((EmptyCallback)callback)();
            }
        }
    }
}

// Replacement for StrangeIoC's event dispatcher (dispatcher.api, eventdispatcher.api/impl): own code written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
    /// <summary>Told of every event a dispatcher sends, before its listeners (the command binder of a context).</summary>
    public interface ITriggerable
    {
        void Trigger(object key, IEvent evt);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public delegate void EventCallback(IEvent payload);
    public delegate void EmptyCallback();

    public interface IEvent
    {
        object data { get; }
    }

    public interface IEventDispatcher
    {
        void Dispatch(object eventType);
        void Dispatch(object eventType, object data);
        void AddListener(object evt, EventCallback callback);
        void AddListener(object evt, EmptyCallback callback);
        void RemoveListener(object evt, EventCallback callback);
        void RemoveListener(object evt, EmptyCallback callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    public class TmEvent : IEvent
    {
        public TmEvent(object data) { this.data = data; }

        public object data { get; }
    }

    /// <summary>
    /// Listeners per event key, called in the order they were added (each callback once). A dispatch first tells the
    /// triggerables (so the context dispatcher runs the commands bound to the key), then the listeners.
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();
        readonly List<ITriggerable> triggerables = new List<ITriggerable>();

        internal void AddTriggerable(ITriggerable target) { triggerables.Add(target); }

        public void AddListener(object evt, EventCallback callback) { Add(evt, callback); }
        public void AddListener(object evt, EmptyCallback callback) { Add(evt, callback); }

        public void RemoveListener(object evt, EventCallback callback) { Remove(evt, callback); }
        public void RemoveListener(object evt, EmptyCallback callback) { Remove(evt, callback); }

        void Remove(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(evt, out list)) list.Remove(callback);
        }

        void Add(object evt, Delegate callback)
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback), "null listener for event " + evt);
            List<Delegate> list;
            if (!listeners.TryGetValue(evt, out list)) listeners[evt] = list = new List<Delegate>();
            if (!list.Contains(callback)) list.Add(callback);
        }

        public void Dispatch(object eventType) { Dispatch(eventType, null); }

        /// <summary>The data goes to the triggerables and listeners wrapped in an IEvent.</summary>
        public void Dispatch(object eventType, object data)
        {
            if (eventType == null) throw new ArgumentNullException(nameof(eventType));
            IEvent evt = new TmEvent(data);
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

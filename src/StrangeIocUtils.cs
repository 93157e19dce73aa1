using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// Static access to the first context's bindings, for objects that are not injected.
/// </summary>
public static class StrangeIocUtils
{
    private static CrossContext Current
    {
        get { return (CrossContext) Context.firstContext; }
    }

    public static T GetInstance<T>()
    {
        return Current.injectionBinder.GetInstance<T>();
    }

    public static T GetInstance<T>(object name)
    {
        return Current.injectionBinder.GetInstance<T>(name);
    }

    public static IEventDispatcher GetContextDispatcher()
    {
        return GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER);
    }
}

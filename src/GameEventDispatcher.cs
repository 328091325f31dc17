using System.Collections.Generic;

/// <summary>
/// Delivers game events to the listeners added under the event's Name, in the order they were
/// added. A listener added twice is called twice; removeListener takes away one registration.
/// Listeners may add or remove listeners while an event is delivered: the delivery goes to the
/// listeners registered when it started.
/// </summary>
public static class GameEventDispatcher
{
    private static readonly Dictionary<string, List<OnGameEvent>> listeners = new Dictionary<string, List<OnGameEvent>>();

    public static void addListener(string eventName, OnGameEvent listener)
    {
        List<OnGameEvent> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<OnGameEvent>();
            listeners[eventName] = list;
        }
        list.Add(listener);
    }

    public static void removeListener(string eventName, OnGameEvent listener)
    {
        List<OnGameEvent> list;
        if (listeners.TryGetValue(eventName, out list))
        {
            list.Remove(listener);
        }
    }

    public static void dispatcherEvent(object sender, GameEvent e)
    {
        List<OnGameEvent> list;
        if (e == null || !listeners.TryGetValue(e.Name, out list))
        {
            return;
        }
        foreach (OnGameEvent listener in list.ToArray())
        {
            listener(sender, e);
        }
    }

    public static void dispatcherEvent(GameEvent e)
    {
        dispatcherEvent(null, e);
    }
}

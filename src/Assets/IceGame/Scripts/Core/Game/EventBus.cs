/*
 * Keeps one listener list per event type and calls the listeners in the order they were added; the
 * static bus is the instance EasyMonoBehaviour uses.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Hands each game event to the listeners of its type.
/// </summary>
public class EventBus
{
    public static readonly EventBus bus = new EventBus();

    readonly Dictionary<Type, List<Action<EventArgs>>> listeners = new Dictionary<Type, List<Action<EventArgs>>>();

    public void Dispatch<T>(T e) where T : EventArgs
    {
        List<Action<EventArgs>> list;
        // Lookup is by the static type T, not by e's runtime type.
        if (listeners.TryGetValue(typeof(T), out list))
        {
            // Looping over a copy lets listeners add or remove themselves during dispatch without
            // breaking the loop.
            foreach (Action<EventArgs> listener in list.ToArray())
            {
                listener(e);
            }
        }
    }

    public void AddListener<T>(Action<EventArgs> listener) where T : EventArgs
    {
        List<Action<EventArgs>> list;
        if (!listeners.TryGetValue(typeof(T), out list))
        {
            list = new List<Action<EventArgs>>();
            listeners.Add(typeof(T), list);
        }
        list.Add(listener);
    }

    public void RemoveListener<T>(Action<EventArgs> listener) where T : EventArgs
    {
        List<Action<EventArgs>> list;
        if (listeners.TryGetValue(typeof(T), out list))
        {
            list.Remove(listener);
        }
    }
}

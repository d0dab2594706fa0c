using System;
using System.Collections.Generic;
using System.Linq;

public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER,
}

/// <summary>
/// The listener table that Messenger, Messenger&lt;T&gt;, Messenger&lt;T, U&gt; and
/// Messenger&lt;T, U, V&gt; share: any delegate can listen under an event name.
/// </summary>
public static class MessengerInternal
{
    static readonly Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();
    static public readonly MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

    static public void AddListener(string eventType, Delegate listenerBeingAdded)
    {
        List<Delegate> listeners;
        if (!eventTable.TryGetValue(eventType, out listeners))
        {
            listeners = new List<Delegate>();
            eventTable.Add(eventType, listeners);
        }
        listeners.Add(listenerBeingAdded);
    }

    static public void RemoveListener(string eventType, Delegate listenerBeingRemoved)
    {
        List<Delegate> listeners;
        if (eventTable.TryGetValue(eventType, out listeners))
        {
            listeners.Remove(listenerBeingRemoved);
            if (listeners.Count == 0)
                eventTable.Remove(eventType);
        }
    }

    /// <summary>
    /// The listeners of delegate type T under eventType, in the order they were added, or null
    /// when there are none.
    /// </summary>
    static public T[] GetInvocationList<T>(string eventType)
    {
        List<Delegate> listeners;
        if (!eventTable.TryGetValue(eventType, out listeners))
            return null;
        T[] matching = listeners.OfType<T>().ToArray();
        return matching.Length == 0 ? null : matching;
    }

    /// <summary>
    /// Under REQUIRE_LISTENER a broadcast that nobody listens to is an error.
    /// </summary>
    static public void OnBroadcasting(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
        {
            throw new BroadcastException(string.Format("Broadcasting message {0} but no listener found.", eventType));
        }
    }

    public class BroadcastException : Exception
    {
        public BroadcastException(string msg)
            : base(msg)
        {
        }
    }
}

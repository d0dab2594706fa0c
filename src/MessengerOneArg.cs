/*
 * Same event scheme as the argument-free Messenger, for events that carry one value of type T.
 * Listeners are Action<T> or Func<T, TReturn>. Broadcast hands arg1 unchanged to every handler
 * found under eventType, using DEFAULT_MODE when no mode is given.
 */
using System;
using System.Linq;

public static class Messenger<T>
{
    public static void AddListener(string eventType, Action<T> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }
    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }
    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }


    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }
    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall)
    {
        Broadcast<TReturn>(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// mode goes to OnBroadcasting before the lookup. A null list means nothing is stored as
    /// Action&lt;T&gt; under this key, and the call just returns.
    /// </summary>
    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        var v = MessengerInternal.GetInvocationList<Action<T>>(eventType);
        if (v == null)
            return;
        foreach (var action in v)
        {
            action(arg1);
        }
    }
    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        var v = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);
        if (v == null)
            return;
        // Every Func gets the same arg1, and each result is produced lazily and passed to
        // returnCall in list order before the next handler runs.
        var rV = v.Select(del => del(arg1));
        foreach (var result in rV)
        {
            returnCall(result);
        }
    }

}

/*
 * Event scheme for pairs of values of types T and U, keyed by event name in MessengerInternal. It
 * offers plain Action handlers or Func handlers whose results come back through a callback. Calls
 * without a mode fall back to DEFAULT_MODE.
 */
using System;
using System.Linq;
 
public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Action<T, U> handler)
	{
		MessengerInternal.AddListener(eventType, handler);
	}
	public static void AddListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
	{
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action<T, U> handler)
	{
		MessengerInternal.RemoveListener(eventType, handler);
	}
	public static void RemoveListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
	{
		MessengerInternal.RemoveListener(eventType, handler);
	}


	public static void Broadcast(string eventType, T arg1, U arg2)
	{
		Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
	}
	public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall)
	{
		Broadcast<TReturn>(eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE);
	}

	/// <summary>
	/// After OnBroadcasting, the stored list is read as Action&lt;T, U&gt;; if none is found, the
	/// method returns without calling anything.
	/// </summary>
	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		var v = MessengerInternal.GetInvocationList<Action<T, U>>(eventType);
        if (v == null)
            return;
        foreach (var action in v)
		{
			action(arg1, arg2);
		}
	}
	public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		var v = MessengerInternal.GetInvocationList<Func<T, U, TReturn>>(eventType);
        if (v == null)
            return;
        // Both values go to every Func. Because the Select is lazy, the handler calls and the
        // returnCall calls alternate in list order.
        var rV = v.Select(del => del(arg1, arg2));
		foreach (var result in rV)
		{
			returnCall(result);
		}
	}

}

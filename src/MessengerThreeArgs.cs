/*
 * Event scheme for three values of types T, U and V, stored through MessengerInternal by event
 * name. AddListener and RemoveListener forward the handler unchanged. Broadcast overloads without
 * a mode use DEFAULT_MODE.
 */
using System;
using System.Linq;
 
public static class Messenger<T, U, V> {
	public static void AddListener(string eventType, Action<T, U, V> handler) {
		MessengerInternal.AddListener(eventType, handler);
	}
	public static void AddListener<TReturn>(string eventType, Func<T, U, V, TReturn> handler) {
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action<T, U, V> handler) {
		MessengerInternal.RemoveListener(eventType, handler);
	}
	public static void RemoveListener<TReturn>(string eventType, Func<T, U, V, TReturn> handler) {
		MessengerInternal.RemoveListener(eventType, handler);
	}


	public static void Broadcast(string eventType, T arg1, U arg2, V arg3) {
		Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
	}
	public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, V arg3, Action<TReturn> returnCall) {
		Broadcast<TReturn>(eventType, arg1, arg2, arg3, returnCall, MessengerInternal.DEFAULT_MODE);
	}

	/// <summary>
	/// OnBroadcasting sees the mode first. Then every Action&lt;T, U, V&gt; under this name runs
	/// with the same three arguments, and a null list ends the call quietly.
	/// </summary>
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType, mode);
		var v = MessengerInternal.GetInvocationList<Action<T, U, V>>(eventType);
        if (v == null)
            return;
        foreach (var action in v)
		{
			action(arg1, arg2, arg3);
		}
	}
	public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, V arg3, Action<TReturn> returnCall, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType, mode);
		var v = MessengerInternal.GetInvocationList<Func<T, U, V, TReturn>>(eventType);
        if (v == null)
            return;
        // The query is lazy: each Func runs only when the loop reaches it, so its result goes to
        // returnCall before the next handler is called.
        var rV = v.Select(del => del(arg1, arg2, arg3));
		foreach (var result in rV) {
			returnCall(result);
		}
	}

}

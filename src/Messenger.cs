/*
 * Static entry point for events with no argument; handlers are kept in MessengerInternal under a
 * string key. The short Broadcast overloads pass DEFAULT_MODE. The full ones call OnBroadcasting,
 * fetch the stored list as the needed delegate type, return when it is null and call each handler
 * in turn.
 */
using System;
using System.Linq;

public static class Messenger {

    public static void AddListener(string eventType, Action handler) {
		MessengerInternal.AddListener(eventType, handler);
	}
    public static void AddListener<TReturn>(string eventType, Func<TReturn> handler) {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler) {
		MessengerInternal.RemoveListener(eventType, handler);
	}
    public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType) {
		Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
	}
	public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall) {
		Broadcast<TReturn>(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType, mode);
		var v = MessengerInternal.GetInvocationList<Action>(eventType);
        if (v == null)
            return;
        foreach (var action in v)
		{
			action();
		}
	}
	public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode) {
		MessengerInternal.OnBroadcasting(eventType, mode);
		var v = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);
        if (v == null)
            return;
        // Select is lazy, so each handler runs just before its own result goes to returnCall, one
        // after another in list order.
        var rV = v.Select(del => del());
		foreach (var result in rV)
		{
			returnCall(result);
		}
	}
}

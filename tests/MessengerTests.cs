/*
 * Exercises the static Messenger event hub for zero to three arguments. Listeners are added under
 * a string event name and broadcasts call them. The mode argument decides whether a broadcast with
 * no listener throws. Each test removes what it added before asserting, because the listener
 * tables are static and would otherwise carry these listeners into later tests.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class MessengerTests
{
    [Fact]
    public void ListenersOfEachArityGetTheirArguments()
    {
        // Each listener appends a tag plus its arguments, so the final list shows both the call
        // order and the values passed. A bool prints as True when concatenated, which gives
        // 3:9cTrue.
        List<string> heard = new List<string>();
        Action a0 = () => heard.Add("0");
        Action<int> a1 = x => heard.Add("1:" + x);
        Action<int, string> a2 = (x, y) => heard.Add("2:" + x + y);
        Action<int, string, bool> a3 = (x, y, z) => heard.Add("3:" + x + y + z);
        Messenger.AddListener("T_ARITY", a0);
        Messenger<int>.AddListener("T_ARITY1", a1);
        Messenger<int, string>.AddListener("T_ARITY2", a2);
        Messenger<int, string, bool>.AddListener("T_ARITY3", a3);

        Messenger.Broadcast("T_ARITY");
        Messenger<int>.Broadcast("T_ARITY1", 7);
        Messenger<int, string>.Broadcast("T_ARITY2", 8, "b");
        Messenger<int, string, bool>.Broadcast("T_ARITY3", 9, "c", true);

        // Listeners are removed before the assert, so a failing assert cannot leave them in the
        // static tables.
        Messenger.RemoveListener("T_ARITY", a0);
        Messenger<int>.RemoveListener("T_ARITY1", a1);
        Messenger<int, string>.RemoveListener("T_ARITY2", a2);
        Messenger<int, string, bool>.RemoveListener("T_ARITY3", a3);
        Assert.Equal(new[] { "0", "1:7", "2:8b", "3:9cTrue" }, heard);
    }

    [Fact]
    public void ARemovedListenerIsNotCalledAndTheOthersStay()
    {
        int first = 0, second = 0;
        Action<int> one = x => first += x;
        Action<int> two = x => second += x;
        Messenger<int>.AddListener("T_REMOVE", one);
        Messenger<int>.AddListener("T_REMOVE", two);
        // Removing one of two listeners on the same name must leave the other in place. The
        // broadcast of 5 reaches only two, so first stays 0 and second becomes 5.
        Messenger<int>.RemoveListener("T_REMOVE", one);
        Messenger<int>.Broadcast("T_REMOVE", 5);
        Messenger<int>.RemoveListener("T_REMOVE", two);
        Assert.Equal(0, first);
        Assert.Equal(5, second);
    }

    [Fact]
    public void ABroadcastWithNoListenerIsQuietUnlessAListenerIsRequired()
    {
        // The default mode accepts an event with no listeners. REQUIRE_LISTENER turns the same
        // case into a BroadcastException at each arity tested.
        Messenger.Broadcast("T_NOBODY");
        Messenger<int, int>.Broadcast("T_NOBODY", 1, 2);
        Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger.Broadcast("T_NOBODY", MessengerMode.REQUIRE_LISTENER));
        Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger<string>.Broadcast("T_NOBODY", "x", MessengerMode.REQUIRE_LISTENER));
        Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger<int, int, int>.Broadcast("T_NOBODY", 1, 2, 3, MessengerMode.REQUIRE_LISTENER));
    }

    [Fact]
    public void ReturnCallsGetEachListenersResultInOrder()
    {
        Func<int, int> twice = x => x * 2;
        Func<int, int> square = x => x * x;
        Func<string> name = () => "named";
        Messenger<int>.AddListener("T_RETURN", twice);
        Messenger<int>.AddListener("T_RETURN", square);
        Messenger.AddListener("T_RETURN0", name);
        List<int> results = new List<int>();
        string got = null;

        // The Func overload passes each listener's return value to the callback in the order the
        // listeners were added. With 3, twice gives 6 and then square gives 9.
        Messenger<int>.Broadcast<int>("T_RETURN", 3, r => results.Add(r));
        Messenger.Broadcast<string>("T_RETURN0", r => got = r);

        Messenger<int>.RemoveListener("T_RETURN", twice);
        Messenger<int>.RemoveListener("T_RETURN", square);
        Messenger.RemoveListener("T_RETURN0", name);
        Assert.Equal(new[] { 6, 9 }, results);
        Assert.Equal("named", got);
    }
}

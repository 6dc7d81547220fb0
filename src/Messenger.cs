using UnityEngine;
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);


/// <summary>
/// Listeners are kept per event. Callback, Messenger&lt;T&gt;, Messenger&lt;T, U&gt; and
/// Messenger&lt;T, U, V&gt; each hold separate tables, so sender and listener must use the same
/// type arguments.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// The Dictionary that holds all of our callbacks to be called when an event is launched.
    /// </summary>
    private static Dictionary<GlobalNames.Event, Delegate> eventTable = new Dictionary<GlobalNames.Event, Delegate>();

    /// <summary>
    /// Add a new Delegate to the specified event type message.
    /// </summary>
    public static void AddListener(GlobalNames.Event eventType, Callback handler)
    {
        // The lock serializes add and remove. Invoke reads the table without taking it.
        lock (eventTable)
        {
            // A null entry comes first so the combine below also works for the first handler: null
            // plus handler gives handler.
            if (!eventTable.ContainsKey(eventType))
                eventTable.Add(eventType, null);

            // Adding the same handler twice registers it twice, so it then runs twice per Invoke.
            eventTable[eventType] = (Callback)eventTable[eventType] + handler;
        }
    }

    /// <summary>
    /// Remove a Delegate from the specified event.
    /// </summary>
    public static void RemoveListener(GlobalNames.Event eventType, Callback handler)
    {
        lock (eventTable)
        {
            if (eventTable.ContainsKey(eventType))
            {
                // Removing an unregistered handler leaves the chain unchanged. Removing one of two
                // duplicates leaves the other.
                eventTable[eventType] = (Callback)eventTable[eventType] - handler;

                // Empty chains are dropped, so the table holds only events that have listeners.
                if (eventTable[eventType] == null)
                    eventTable.Remove(eventType);
            }
        }
    }
    /// <summary>
    /// Sends out the Invoke event to all class listeners which then calls
    /// their delegated method
    /// </summary>
    /// <param name="eventType"></param>
    public static void Invoke(GlobalNames.Event eventType)
    {
        Delegate tempDelegate;
        // Invoking an event with no listeners does nothing.
        if (eventTable.TryGetValue(eventType, out tempDelegate))
        {
            Callback callback = (Callback)tempDelegate;
            // Handlers run in the order they were added. An exception in one skips the handlers
            // after it.
            if (callback != null)
                callback();
        }
    }
}

/// <summary>
/// Manages the sending of different messages out to specific objects.
/// <remarks>
/// When 'Invoke'ing events, it is the receivers responsibility to Dispose of any object that is sent.
/// Not following this pattern may result in resource leaks
/// </remarks>
/// </summary>
public static class Messenger<T>
{
    /// <summary>
    /// Each closed type, such as Messenger&lt;int&gt;, gets its own static table.
    /// </summary>
    private static Dictionary<GlobalNames.Event, Delegate> eventTable = new Dictionary<GlobalNames.Event, Delegate>();

    /// <summary>
    /// Same rules as the plain Messenger: the first add starts from null, and duplicates run twice.
    /// </summary>
    public static void AddListener(GlobalNames.Event eventType, Callback<T> handler)
    {
        lock (eventTable)
        {
            if (!eventTable.ContainsKey(eventType))
                eventTable.Add(eventType, null);

            eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
        }
    }

    public static void RemoveListener(GlobalNames.Event eventType, Callback<T> handler)
    {
        lock (eventTable)
        {
            if (eventTable.ContainsKey(eventType))
            {
                // A chain left empty by removal is dropped from the table.
                eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;

                if (eventTable[eventType] == null)
                    eventTable.Remove(eventType);
            }
        }
    }

    public static void Invoke(GlobalNames.Event eventType, T arg1)
    {
        Delegate tempDelegate;
        // No listeners means no call. Handlers run in the order they were added.
        if (eventTable.TryGetValue(eventType, out tempDelegate))
        {
            Callback<T> callback = (Callback<T>)tempDelegate;
            if (callback != null)
                callback(arg1);
        }
    }
}


/// <summary>
/// Manages the sending of different messages out to specific objects.
/// </summary>
public static class Messenger<T, U>
{
    /// <summary>
    /// Each pair of type arguments gets its own static table.
    /// </summary>
    private static Dictionary<GlobalNames.Event, Delegate> eventTable = new Dictionary<GlobalNames.Event, Delegate>();

    public static void AddListener(GlobalNames.Event eventType, Callback<T, U> handler)
    {
        lock (eventTable)
        {
            if (!eventTable.ContainsKey(eventType))
                eventTable.Add(eventType, null);

            // Duplicates are combined again, so they run once per registration.
            eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
        }
    }

    public static void RemoveListener(GlobalNames.Event eventType, Callback<T, U> handler)
    {
        lock (eventTable)
        {
            if (eventTable.ContainsKey(eventType))
            {
                eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;

                if (eventTable[eventType] == null)
                    eventTable.Remove(eventType);
            }
        }
    }

    public static void Invoke(GlobalNames.Event eventType, T arg1, U arg2)
    {
        Delegate tempDelegate;
        if (eventTable.TryGetValue(eventType, out tempDelegate))
        {
            // No listeners means no call. Handlers run in the order they were added.
            Callback<T, U> callback = (Callback<T, U>)tempDelegate;
            if (callback != null)
                callback(arg1, arg2);
        }
    }
}


/// <summary>
/// Manages the sending of different messages out to specific objects.
/// </summary>
public static class Messenger<T, U, V>
{
    /// <summary>
    /// Each triple of type arguments gets its own static table.
    /// </summary>
    private static Dictionary<GlobalNames.Event, Delegate> eventTable = new Dictionary<GlobalNames.Event, Delegate>();

    public static void AddListener(GlobalNames.Event eventType, Callback<T, U, V> handler)
    {
        lock (eventTable)
        {
            if (!eventTable.ContainsKey(eventType))
                eventTable.Add(eventType, null);

            // Duplicates are combined again, so they run once per registration.
            eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
        }
    }

    public static void RemoveListener(GlobalNames.Event eventType, Callback<T, U, V> handler)
    {
        lock (eventTable)
        {
            if (eventTable.ContainsKey(eventType))
            {
                eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;

                if (eventTable[eventType] == null)
                    eventTable.Remove(eventType);
            }
        }
    }

    public static void Invoke(GlobalNames.Event eventType, T arg1, U arg2, V arg3)
    {
        Delegate tempDelegate;
        if (eventTable.TryGetValue(eventType, out tempDelegate))
        {
            // No listeners means no call. Handlers run in the order they were added.
            Callback<T, U, V> callback = (Callback<T, U, V>)tempDelegate;
            if (callback != null)
                callback(arg1, arg2, arg3);
        }
    }
}

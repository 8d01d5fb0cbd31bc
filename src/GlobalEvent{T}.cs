/*
 * Typed event asset that remembers the last raised value. Raise(value) calls the typed listeners
 * first, while LastValue still holds the previous value. It then stores the value and raises the
 * untyped event, which reaches the listener components and the plain actions. Reset restores
 * DefaultValue, and because deserialization triggers Reset, a loaded asset starts at DefaultValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalEvent<T> : GlobalEvent
{
    public T DefaultValue;
    private T lastValue;
    private readonly List<Action<T>> eventListeners = new List<Action<T>>();

    public T LastValue
    {
        get { return lastValue; }
    }

    public void Raise(T value)
    {
        for (int i = eventListeners.Count - 1; i >= 0; i--)
        {
            eventListeners[i](value);
        }
        lastValue = value;
        Raise();
    }

    public void RegisterListener(Action<T> action)
    {
        if (!eventListeners.Contains(action))
        {
            eventListeners.Add(action);
        }
    }

    public void UnregisterListener(Action<T> action)
    {
        if (eventListeners.Contains(action))
        {
            eventListeners.Remove(action);
        }
    }

    public override void Reset()
    {
        eventListeners.Clear();
        lastValue = DefaultValue;
        base.Reset();
    }
}

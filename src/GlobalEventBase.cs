/*
 * A ScriptableObject event asset that stores plain Action listeners and invokes them on Raise.
 * Registering an equal delegate twice is ignored. Raise walks the list from the end, so a listener
 * can unregister itself mid-raise without another being skipped. Reset clears the listeners, and
 * it runs after each deserialization, so the list starts empty whenever the asset is loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class GlobalEventBase : ScriptableObject, ISerializationCallbackReceiver
{
    private readonly List<Action> eventListeners = new List<Action>();

    public void RegisterListener(Action action)
    {
        if (!eventListeners.Contains(action))
        {
            eventListeners.Add(action);
        }
    }

    public void UnregisterListener(Action action)
    {
        if (eventListeners.Contains(action))
        {
            eventListeners.Remove(action);
        }
    }

    public virtual void Raise()
    {
        for (int i = eventListeners.Count - 1; i >= 0; i--)
        {
            eventListeners[i]();
        }
    }

    public virtual void Reset()
    {
        eventListeners.Clear();
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        Reset();
    }
}

/*
 * Extends the event asset with a list of GlobalEventListener components, kept alongside the base
 * class's Action listeners. Raise calls the components first, newest first, and then the base
 * actions. Reset clears both lists. Registering the same component twice is ignored, and iterating
 * backwards lets a component unregister itself during Raise without skipping others.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewEvent", menuName = "Events/Event")]
public class GlobalEvent : GlobalEventBase
{
    private readonly List<GlobalEventListener> globalEventListeners = new List<GlobalEventListener>();

    public override void Raise()
    {
        for (int i = globalEventListeners.Count - 1; i >= 0; i--)
        {
            globalEventListeners[i].OnEventRaised();
        }
        base.Raise();
    }

    public void RegisterListener(GlobalEventListener listener)
    {
        if (!globalEventListeners.Contains(listener))
        {
            globalEventListeners.Add(listener);
        }
    }

    public void UnregisterListener(GlobalEventListener listener)
    {
        if (globalEventListeners.Contains(listener))
        {
            globalEventListeners.Remove(listener);
        }
    }

    public override void Reset()
    {
        globalEventListeners.Clear();
        base.Reset();
    }
}

/*
 * Component that links a GlobalEvent asset to a UnityEvent set in the inspector. It registers
 * while enabled, unregisters when disabled, and invokes Response each time the event is raised.
 */
using UnityEngine;
using UnityEngine.Events;

public class GlobalEventListener : MonoBehaviour
{
    [Tooltip("Event to register with.")]
    public GlobalEvent Event;

    [Tooltip("Response to invoke when Event is raised.")]
    public UnityEvent Response;

    private void OnEnable()
    {
        if (Event != null)
        {
            Event.RegisterListener(this);
        }
    }

    private void OnDisable()
    {
        if (Event != null)
        {
            Event.UnregisterListener(this);
        }
    }

    public void OnEventRaised()
    {
        Response.Invoke();
    }
}

using System;

/// <summary>
/// Event data that carries one item and the object that raised it.
/// </summary>
public class EventArgs<T> : EventArgs
{
    public T Item { get; private set; }
    public object Sender { get; private set; }

    public EventArgs(T item, object sender)
    {
        Item = item;
        Sender = sender;
    }
}

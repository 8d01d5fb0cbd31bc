// Stand-in for the third-party UnityMainThreadDispatcher script: actions queued from any thread run
// on the main thread, in its next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    readonly Queue<Action> queue = new Queue<Action>();

    public static UnityMainThreadDispatcher Instance()
    {
        var instance = FindObjectOfType<UnityMainThreadDispatcher>();
        if (instance == null)
        {
            throw new Exception("Add a UnityMainThreadDispatcher to the scene.");
        }
        return instance;
    }

    public void Enqueue(Action action)
    {
        lock (queue)
        {
            queue.Enqueue(action);
        }
    }

    void Update()
    {
        while (true)
        {
            Action action;
            lock (queue)
            {
                if (queue.Count == 0)
                {
                    return;
                }
                action = queue.Dequeue();
            }
            action();
        }
    }
}

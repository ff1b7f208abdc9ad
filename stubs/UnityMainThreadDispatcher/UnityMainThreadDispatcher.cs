// Stand-in for UnityMainThreadDispatcher: what is enqueued runs on the engine's next frame, on its own thread.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static UnityMainThreadDispatcher instance;
    readonly Queue<Action> queue = new Queue<Action>();

    public static UnityMainThreadDispatcher Instance
    {
        get
        {
            // Made on first use in this stub; the library's Instance() throws when no dispatcher
            // object is in the scene.
            if (instance == null)
            {
                instance = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void Enqueue(Action action) { lock (queue) queue.Enqueue(action); }
    public void Enqueue(IEnumerator action) => Enqueue(() => StartCoroutine(action));

    void Update()
    {
        Action[] actions;
        lock (queue) { actions = queue.ToArray(); queue.Clear(); }
        foreach (var a in actions) a();
    }
}

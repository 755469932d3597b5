/*
 * Tracks one coroutine run: Start clears both flags and launches the enumerator on the given
 * MonoBehaviour, setting Success also marks the run done, and Stop halts the coroutine if one was
 * started.
 */
using System.Collections;
using UnityEngine;

public class CoroutineLife
{
    bool success;
    public bool done;
    public Coroutine coroutine;

    public bool Success
    {
        get
        {
            return success;
        }

        set
        {
            success = value;
            done = true;
        }
    }

    public void Start(IEnumerator enumerator, MonoBehaviour mono)
    {
        success = false;
        done = false;
        coroutine = mono.StartCoroutine(enumerator);
    }

    public void Stop(MonoBehaviour mono)
    {
        if (coroutine != null)
        {
            mono.StopCoroutine(coroutine);
        }
    }
}

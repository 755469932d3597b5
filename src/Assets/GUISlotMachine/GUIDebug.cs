/*
 * Forwards messages to Unity's error log; the state machines log through it.
 */
using UnityEngine;

public static class GUIDebug
{
    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}

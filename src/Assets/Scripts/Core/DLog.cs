/*
 * Writes messages to the Unity console; the second overload formats its args first.
 */
using UnityEngine;

public static class DLog
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void Log(string format, params object[] args)
    {
        Debug.Log(string.Format(format, args));
    }
}

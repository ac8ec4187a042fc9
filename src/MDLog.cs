/*
 * Hands any message unchanged to Unity's Debug.Log.
 */
using UnityEngine;

public static class MDLog
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}

/*
 * Sends a message straight to the Unity console through Debug.Log.
 */
using UnityEngine;

public class DebugWindowExample {
    /// <summary>
    /// Static, so callers need no instance.
    /// </summary>
    public static void Log(string message) {
        Debug.Log(message);
    }
}

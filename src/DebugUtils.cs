/*
 * Declares a static Assert helper that takes a condition and a failure message.
 */
using UnityEngine;

public class DebugUtils {
    public static void Assert( bool condition, string failMessage ) {
    }
}

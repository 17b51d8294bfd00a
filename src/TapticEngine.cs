/*
 * Offers static trigger methods for named feedback kinds that callers use without an instance,
 * alongside a native entry point that takes a type string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class TapticEngine : MonoBehaviour {

    /// <summary>
    /// "__Internal" binds the call to native code linked into the app binary itself.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _PlayTaptic(string type);

    public static void TriggerWarning() {
    }

    public static void TriggerError() {
    }

    public static void TriggerSuccess() {
    }

    public static void TriggerLight() {
    }

    public static void TriggerMedium() {
    }

    public static void TriggerHeavy() {
    }

    public static void TriggerSelectionChange() {
    }
}

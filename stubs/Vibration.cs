// Stand-in for the Vibration plug-in (device vibration): logs the request instead of vibrating.
using UnityEngine;

public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        Debug.Log("Vibrate " + milliseconds + " ms");
    }
}

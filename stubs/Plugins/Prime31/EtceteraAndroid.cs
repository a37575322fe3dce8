// Plain stand-in for Prime31 Etcetera's Android toast: the toast's text is printed with Debug.Log.
using UnityEngine;

public static class EtceteraAndroid
{
    public static void showToast(string text, bool useShortDuration)
    {
        Debug.Log("Toast: " + text);
    }
}

// Stand-in for the UniAndroidPermission plug-in and the phone's permission dialog, where the user grants what is asked.
using System;
using System.Collections.Generic;

public enum AndroidPermission { RECORD_AUDIO }

public static class UniAndroidPermission
{
    public static HashSet<AndroidPermission> permitted = new HashSet<AndroidPermission>();
    public static bool IsPermitted(AndroidPermission permission) => permitted.Contains(permission);
    public static void RequestPermission(AndroidPermission permission, Action onAllow, Action onDeny)
    {
        permitted.Add(permission);
        onAllow();
    }
}

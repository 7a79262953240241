// Stand-in for the UniAndroidPermission plug-in (Android runtime permissions): the device asks the player,
// who allows it.
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission { WRITE_EXTERNAL_STORAGE }

public static class UniAndroidPermission
{
    static HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission) => granted.Contains(permission);

    public static void RequestPermission(AndroidPermission permission)
    {
        Engine.Notes.Add("permission asked: " + permission);
        granted.Add(permission);
    }
}

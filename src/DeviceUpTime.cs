/*
 * Reads Android's SystemClock.elapsedRealtime through JNI, in milliseconds since boot including
 * sleep; it works only in an Android player.
 */
using UnityEngine;

public static class DeviceUptime
 {
     private static ulong GetDeviceUptime()
     {
         using (var clock = new AndroidJavaClass("android.os.SystemClock"))
         {
             return (ulong)clock.CallStatic<long>("elapsedRealtime");
         }
     }
     public static ulong GetSystemUptime()
     {
         return GetDeviceUptime();
     }
 }

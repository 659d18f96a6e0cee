/*
 * Formats seconds as whole seconds plus one truncated tenths digit, so 3.79 gives "3.7". The int
 * overload converts milliseconds first.
 */
using UnityEngine;

public static class TimeFormat
{
    public static string ToString(float timeSec)
    {
        int minutes = Mathf.FloorToInt(timeSec);
        int seconds = Mathf.FloorToInt((timeSec - minutes) * 10.0f);
        return string.Format("{0}.{1}", minutes, seconds);
    }

    public static string ToString(int timeMSec)
    {
        return ToString(timeMSec / 1000f);
    }
}

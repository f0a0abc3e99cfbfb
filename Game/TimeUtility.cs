/*
 * Static helpers that split a second count into days, hours, minutes and seconds and format them,
 * plus a per-physics-step distance and a seconds-since-1970 value.
 */
using System;

public class TimeUtility
{
    public static float DeltaMoveInFixedUpdate(float speed)
    {
        return speed * UnityEngine.Time.fixedDeltaTime;
    }

    public static string FormatDHM(int seconds, string format)
    {
        // Each unit is what remains after removing the larger ones: 90061 gives day 1, hour
        // (90061-86400)/3600 = 1, minute 61/60 = 1, and second 1.
        int day = seconds / 24 / 3600;
        int hour = (seconds - day * 24 * 3600) / 3600;
        int minute = (seconds - day * 24 * 3600 - hour * 3600) / 60;
        // format receives day, hour and minute as {0}, {1} and {2}; leftover seconds are dropped,
        // not rounded.
        return string.Format(format, day, hour, minute);
    }

    public static string FormatDHMS(int seconds, string format)
    {
        int day = seconds / 24 / 3600;
        int hour = (seconds - day * 24 * 3600) / 3600;
        int minute = (seconds - day * 24 * 3600 - hour * 3600) / 60;
        int second = seconds - day * 24 * 3600 - hour * 3600 - minute * 60;
        return string.Format(format, day, hour, minute, second);
    }

    public static string FormatDHMSIgnoreZero(int seconds) {
        // Units equal to zero are left out, so 3605 yields only hours and seconds, and 0 yields an
        // empty string.
        string str = string.Empty;

        int day = seconds / 24 / 3600;
        if (day > 0) {
            str += day + Localization.Get("day");
        }
        int hour = (seconds - day * 24 * 3600) / 3600;
        if (hour > 0) {
            str += hour + Localization.Get("hour");
        }
        int minute = (seconds - day * 24 * 3600 - hour * 3600) / 60;
        if (minute > 0) {
            str += minute + Localization.Get("minute");
        }
        int second = seconds - day * 24 * 3600 - hour * 3600 - minute * 60;
        if (second > 0) {
            str += second + Localization.Get("second");
        }
        return str;
    }

    /// <summary>
    /// Returns only the largest nonzero unit plus suffix, e.g. 7300 gives 2 hours; when no unit is
    /// positive, such as 0 or a negative value, the plain number is returned without suffix.
    /// </summary>
    public static string SimplifyTimeBefore(int deltaTime, string suffix) {

        int day = deltaTime / 24 / 3600;
        if (day > 0) {
            return day + Localization.Get("day") + suffix;
        }
        int hour = (deltaTime - day * 24 * 3600) / 3600;
        if (hour > 0) {
            return hour + Localization.Get("hour") + suffix;
        }
        int minute = (deltaTime - day * 24 * 3600 - hour * 3600) / 60;
        if (minute > 0) {
            return minute + Localization.Get("minute") + suffix;
        }
        int second = deltaTime - day * 24 * 3600 - hour * 3600 - minute * 60;
        if (second > 0) {
            return second + Localization.Get("second") + suffix;
        }
        return deltaTime.ToString();
    }

    public static double UTCNow
    {
        get { return (DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds; }
    }
}

/*
 * Converts a DateTime into the seconds elapsed since DateTime's zero tick, as a double.
 */
using System;

public static class SUtils
{
    public static double GetSeconds(DateTime date)
    {
        return TimeSpan.FromTicks(date.Ticks).TotalSeconds;
    }
}

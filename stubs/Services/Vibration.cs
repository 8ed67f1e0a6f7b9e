// Stand-in for the device's vibrator plugin (Vibration): no vibrator unless its host says so; vibrations are printed.
using System;

public static class Vibration
{
    public static bool hasVibrator;

    public static bool HasVibrator() => hasVibrator;

    public static void Vibrate(long milliseconds)
    {
        Console.WriteLine("Vibration: " + milliseconds + " ms");
    }

    public static void Vibrate(long[] pattern, int repeat)
    {
        Console.WriteLine("Vibration: pattern " + string.Join(", ", pattern) + " repeat " + repeat);
    }
}

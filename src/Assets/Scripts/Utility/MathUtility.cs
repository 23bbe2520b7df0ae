/*
 * Random helpers sharing one System.Random: inclusive integer ranges, a boolean, and a random
 * element.
 */
using System;

public static class MathUtility
{
    private static readonly Random random = new Random();

    public static int GetRandom(int min, int max)
    {
        // Next excludes its upper bound, so max + 1 makes max inclusive.
        return random.Next(min, max + 1);
    }

    public static bool GetRandomBool()
    {
        return GetRandom(0, 1000) > 500;
    }

    public static T SelectRandomValue<T>(params T[] values)
    {
        var index = GetRandom(0, values.Length - 1);
        return values[index];
    }
}

/*
 * Picks random indices in [0, count) from one shared System.Random, and treats any negative index
 * as not found.
 */
using System;

public static class IntConvert
{
    private static readonly Random random = new Random();

    public static int toCCRandomIndex(this int count)
    {
        return random.Next(count);
    }

    public static int toWDRandomIndex(int count)
    {
        return random.Next(count);
    }

    public static bool isNotFound(int index)
    {
        return index < 0;
    }
}

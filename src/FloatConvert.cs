/*
 * Random helpers for scaled ranges and a near-zero test for floats, sharing one generator.
 */
using System;

public static class FloatConvert
{
    private static readonly Random random = new Random();

    public static float toCCRandom01(float range)
    {
        // Returns a value in [0, range).
        return (float)random.NextDouble() * range;
    }

    public static float toCCRandomMINUS11(float range)
    {
        // Maps [0, 1) to [-1, 1) and scales it, so range 5 gives values from -5 up to but not
        // including 5.
        return ((float)random.NextDouble() * 2f - 1f) * range;
    }

    public static bool isZero(float value)
    {
        return Math.Abs(value) < 1e-6f;
    }
}

/*
 * Double-precision Max, Min and Pow wrappers over System.Math; Pow takes an integer exponent.
 */
using System;

public static class Mathd
{
    public static double Max(double a, double b)
    {
        return Math.Max(a, b);
    }

    public static double Min(double a, double b)
    {
        return Math.Min(a, b);
    }

    public static double Pow(double value, int power)
    {
        return Math.Pow(value, power);
    }
}

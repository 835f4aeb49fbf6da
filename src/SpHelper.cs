/*
 * Divides floats and returns 0 when b is exactly zero, so Divide(3, 0) gives 0 instead of
 * infinity.
 */
using UnityEngine;

public static class SpHelper
{
    public static float Divide(float a, float b)
    {
        return b == 0 ? 0 : (a / b);
    }
}

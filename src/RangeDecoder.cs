/*
 * Inverts RangeEncoder: factor is the reciprocal of its whole-number steps per unit, for example
 * 1/8192 for 16 bits over a span of 8.
 */
using UnityEngine;

public class RangeDecoder
{
    public float factor;
    public float offset;

    public RangeDecoder(float minVal, float maxVal, int bitCount)
    {
        var valueRange = (uint)(Mathf.RoundToInt(maxVal) - Mathf.RoundToInt(minVal));

        factor = 1f / ((1 << bitCount) / valueRange);
        offset = minVal;
    }

    public float Decode(uint val)
    {
        return val * factor + offset;
    }
}

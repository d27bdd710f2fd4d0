/*
 * Maps a float in a range to an integer code. Offset is the minimum, and factor is the
 * whole-number steps per unit from the integer division (1 << bitCount) / span.
 */
using UnityEngine;

public class RangeEncoder
{
    private float factor;
    private float offset;

    public RangeEncoder(float minVal, float maxVal, int bitCount)
    {
        var valueRange = (uint)(Mathf.RoundToInt(maxVal) - Mathf.RoundToInt(minVal));

        factor = (1 << bitCount) / valueRange;
        offset = minVal;
    }

    public uint Encode(float val, float roundOffset = 0)
    {
        // A roundOffset of 0 truncates, and 0.5 rounds to the nearest step.
        return (uint)((val - offset) * factor + roundOffset);
    }
}

/*
 * Quantizes one UV channel to two 16-bit codes per vertex and restores it. The stream opens with
 * four floats: the snapped minimum x and y, then the maximum x and y. Unlike positions, the bounds
 * travel with the data.
 */
using System.IO;
using UnityEngine;


public static class TexcoordCodec
{
    /// <summary>
    /// Applies the same snapping as PositionCodec: it floors the minimum and sets the span to the
    /// next power of two above the integer span.
    /// </summary>
    private static void PatchToPotRange(ref float minVal, ref float maxVal)
    {
        int valueRange = Mathf.CeilToInt(maxVal) - Mathf.FloorToInt(minVal);
        minVal = Mathf.Floor(minVal);
        maxVal = minVal + Mathf.Max(Mathf.NextPowerOfTwo(valueRange + 1), 1);
    }

    public static byte[] Encode(Mesh mesh, int streamIndex)
    {
        byte[] data = null;

        using (var ms = new MemoryStream())
        {
            using (var writer = new BinaryWriter(ms))
            {
                // Stream 0 selects the first UV set, and any other value selects uv2.
                var srcUvs = streamIndex == 0 ? mesh.uv : mesh.uv2;
                if (srcUvs.Length == 0)
                {
                    return new byte[0];
                }

                Vector2 boundMin = new Vector2(float.MaxValue, float.MaxValue);
                Vector2 boundMax = new Vector2(float.MinValue, float.MinValue);
                for (int i = 0; i < srcUvs.Length; i++)
                {
                    boundMin.x = Mathf.Min(boundMin.x, srcUvs[i].x);
                    boundMin.y = Mathf.Min(boundMin.y, srcUvs[i].y);
                    boundMax.x = Mathf.Max(boundMax.x, srcUvs[i].x);
                    boundMax.y = Mathf.Max(boundMax.y, srcUvs[i].y);
                }
                PatchToPotRange(ref boundMin.x, ref boundMax.x);
                PatchToPotRange(ref boundMin.y, ref boundMax.y);

                writer.Write(boundMin.x);
                writer.Write(boundMin.y);
                writer.Write(boundMax.x);
                writer.Write(boundMax.y);

                var encoderX = new RangeEncoder(boundMin.x, boundMax.x, 16);
                var encoderY = new RangeEncoder(boundMin.y, boundMax.y, 16);
                for (int i = 0; i < srcUvs.Length; i++)
                {
                    // No rounding offset is passed, so codes truncate. Example: UVs in 0..1 snap
                    // to 0..2, which gives 32768 steps per unit. u = 1 encodes as 32768 and u =
                    // 0.5 as 16384, and both decode exactly.
                    writer.Write((ushort)encoderX.Encode(srcUvs[i].x));
                    writer.Write((ushort)encoderY.Encode(srcUvs[i].y));
                }

                data = ms.ToArray();
            }
        }

        return data;
    }

    public static Vector2[] Decode(Mesh mesh, byte[] srcData)
    {
        if (srcData.Length == 0)
        {
            // Returns null for an empty payload, which is what Encode produces for a mesh without
            // this UV channel.
            return null;
        }

        var stream = new ByteStream(srcData);

        float xMin = stream.ReadSingle();
        float yMin = stream.ReadSingle();
        float xMax = stream.ReadSingle();
        float yMax = stream.ReadSingle();

        var decoderX = new RangeDecoder(xMin, xMax, 16);
        var decoderY = new RangeDecoder(yMin, yMax, 16);
        float xFactor = decoderX.factor;
        float xOffset = decoderX.offset;
        float yFactor = decoderY.factor;
        float yOffset = decoderY.offset;

        // The UV count is not stored but comes from the mesh, so the vertices must be assigned
        // before this call.
        int vertexCount = mesh.vertexCount;
        int readPos = stream.offset;
        Vector2[] uvs = new Vector2[vertexCount];

        for (int i = 0; i < vertexCount; i++)
        {
            uvs[i].x = xFactor * (srcData[readPos] | (srcData[readPos + 1] << 8)) + xOffset;
            uvs[i].y = yFactor * (srcData[readPos + 2] | (srcData[readPos + 3] << 8)) + yOffset;

            readPos += 4;
        }

        return uvs;
    }
}

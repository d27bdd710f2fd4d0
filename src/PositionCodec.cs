/*
 * Quantizes vertex positions against a bounding box and restores them. The bounds helpers snap
 * each axis to an integer minimum and a power-of-two span, which makes the 16-bit steps per unit
 * exact for RangeEncoder and RangeDecoder. The stream is a format byte followed by either three
 * floats or three little-endian ushorts per vertex. The bounds are not stored, so Decode must
 * receive the same bounds that Encode used.
 */
using System.IO;
using UnityEngine;


public static class PositionCodec
{
    public enum Format : byte
    {
        Uncompressed_96bit = 0,
        Compressed_48bit = 1,
    }

    /// <summary>
    /// Merges the bounds of every child MeshFilter that has a shared mesh, then snaps each axis.
    /// </summary>
    public static Bounds ComputeBoundingVolume(GameObject root)
    {
        var bounds = new Bounds();
        bounds.min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        bounds.max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        var meshFilter = root.GetComponentsInChildren<MeshFilter>();

        foreach (var filter in meshFilter)
        {
            if (filter.sharedMesh != null)
            {
                bounds.Encapsulate(filter.sharedMesh.bounds);
            }
        }

        Vector3 boundMin = bounds.min;
        Vector3 boundMax = bounds.max;
        PatchToPotRange(ref boundMin.x, ref boundMax.x);
        PatchToPotRange(ref boundMin.y, ref boundMax.y);
        PatchToPotRange(ref boundMin.z, ref boundMax.z);
        bounds.min = boundMin;
        bounds.max = boundMax;

        return bounds;
    }

    public static Bounds ComputeBoundingVolume(Mesh mesh)
    {
        var result = mesh.bounds;
        Vector3 boundMin = result.min;
        Vector3 boundMax = result.max;
        PatchToPotRange(ref boundMin.x, ref boundMax.x);
        PatchToPotRange(ref boundMin.y, ref boundMax.y);
        PatchToPotRange(ref boundMin.z, ref boundMax.z);
        result.min = boundMin;
        result.max = boundMax;

        return result;
    }

    public static Bounds ComputeBoundingVolume(Vector3[] vertices)
    {
        Vector3 boundsMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 boundsMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (var vert in vertices)
        {
            boundsMin = Vector3.Min(boundsMin, vert);
            boundsMax = Vector3.Max(boundsMax, vert);
        }

        PatchToPotRange(ref boundsMin.x, ref boundsMax.x);
        PatchToPotRange(ref boundsMin.y, ref boundsMax.y);
        PatchToPotRange(ref boundsMin.z, ref boundsMax.z);

        return new Bounds() { min = boundsMin, max = boundsMax };
    }

    /// <summary>
    /// Floors the minimum and sets the span to the next power of two above the integer span, so the
    /// span is always larger than the data extent. Example: -1.3 to 2.2 has an integer span of 3 -
    /// (-2) = 5, so the minimum becomes -2 and the span NextPowerOfTwo(6) = 8, giving -2 to 6. With
    /// 16 bits that is 65536 / 8 = 8192 steps per unit, and 2.2 encodes as 4.2 * 8192 + 0.5,
    /// truncated to 34406.
    /// </summary>
    static void PatchToPotRange(ref float minVal, ref float maxVal)
    {
        int valueRange = Mathf.CeilToInt(maxVal) - Mathf.FloorToInt(minVal);
        minVal = Mathf.Floor(minVal);
        maxVal = minVal + Mathf.Max(Mathf.NextPowerOfTwo(valueRange + 1), 1);
    }

    public static byte[] Encode(Mesh mesh, Bounds bounds, Format format)
    {
        return Encode(mesh.vertices, bounds, format);
    }

    public static byte[] Encode(Vector3[] srcData, Bounds bounds, Format format)
    {
        byte[] data = null;

        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write((byte)format);

                if (format == Format.Uncompressed_96bit)
                {
                    for (int i = 0; i < srcData.Length; i++)
                    {
                        writer.Write(srcData[i].x);
                        writer.Write(srcData[i].y);
                        writer.Write(srcData[i].z);
                    }
                }
                else if (format == Format.Compressed_48bit)
                {
                    var xEncoder = new RangeEncoder(bounds.min.x, bounds.max.x, 16);
                    var yEncoder = new RangeEncoder(bounds.min.y, bounds.max.y, 16);
                    var zEncoder = new RangeEncoder(bounds.min.z, bounds.max.z, 16);

                    for (int i = 0; i < srcData.Length; i++)
                    {
                        // The 0.5 offset rounds to the nearest step instead of truncating. Because
                        // the data stays below the minimum plus the span, the codes stay under
                        // 65536 for spans up to 65536.
                        writer.Write((ushort)xEncoder.Encode(srcData[i].x, 0.5f));
                        writer.Write((ushort)yEncoder.Encode(srcData[i].y, 0.5f));
                        writer.Write((ushort)zEncoder.Encode(srcData[i].z, 0.5f));
                    }
                }

                data = ms.ToArray();
            }
        }

        return data;
    }

    public static Vector3[] Decode(byte[] srcData, Bounds bounds)
    {
        var stream = new ByteStream(srcData);

        Vector3[] vertices = null;
        // A format byte that matches neither format skips both branches, and the method returns
        // null.
        Format format = (Format)stream.ReadByte();
        if (format == Format.Uncompressed_96bit)
        {
            // The vertex count is worked out from the payload after the format byte: 12 bytes per
            // vertex here, and 6 in the compressed branch.
            int vertexCount = (srcData.Length - 1) / (3 * sizeof(float));
            vertices = new Vector3[vertexCount];
            for (int i=0;i< vertexCount; i++)
            {

                vertices[i].x = stream.ReadSingle();
                vertices[i].y = stream.ReadSingle();
                vertices[i].z = stream.ReadSingle();
            }
        }
        else if (format == Format.Compressed_48bit)
        {
            int vertexCount = (srcData.Length - 1) / (3 * sizeof(ushort));
            vertices = new Vector3[vertexCount];

            var xDecoder = new RangeDecoder(bounds.min.x, bounds.max.x, 16);
            var yDecoder = new RangeDecoder(bounds.min.y, bounds.max.y, 16);
            var zDecoder = new RangeDecoder(bounds.min.z, bounds.max.z, 16);

            // The factor and offset are copied to locals and the ushorts are read inline. The
            // result is the same arithmetic as RangeDecoder.Decode, applied to each component.
            float xFactor = xDecoder.factor;
            float xOffset = xDecoder.offset;

            float yFactor = yDecoder.factor;
            float yOffset = yDecoder.offset;

            float zFactor = zDecoder.factor;
            float zOffset = zDecoder.offset;

            int readPos = stream.offset;

            for (int i = 0; i < vertexCount; i++)
            {
                vertices[i].x = xFactor * (srcData[readPos] | (srcData[readPos + 1] << 8)) + xOffset;
                vertices[i].y = yFactor * (srcData[readPos + 2] | (srcData[readPos + 3] << 8)) + yOffset;
                vertices[i].z = zFactor * (srcData[readPos + 4] | (srcData[readPos + 5] << 8)) + zOffset;

                readPos += 6;
            }
        }

        return vertices;
    }
}

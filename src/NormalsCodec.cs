/*
 * Stores each normal in three bytes as two 12-bit angles: an azimuth from atan2(x, z) and an
 * elevation from asin(y). It rebuilds unit vectors from these angles. Decoding looks the angles up
 * in two 4096-entry sine and cosine tables, which are shared by all calls and filled on the first
 * Decode.
 */
using System.IO;
using UnityEngine;


public static class NormalsCodec
{
    static bool _isDecodeTableInited = false;
    static SinCos[] _sinCosAlpha = new SinCos[4096];
    static SinCos[] _sinCosBeta = new SinCos[4096];

    public static byte[] Encode(Mesh mesh)
    {
        byte[] data = null;

        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                var srcNormals = mesh.normals;
                if (srcNormals.Length == 0)
                {
                    return new byte[0];
                }

                const uint bitCount = 12;
                const uint bitCountMask = ((1 << (int)bitCount)-1);

                for (int i = 0; i < srcNormals.Length; i++)
                {
                    // A zero-length normal normalizes to zero and encodes as angles of 0, so it
                    // decodes to roughly (0, 0, 1).
                    var normal = srcNormals[i].normalized;
                    float phi = Mathf.Asin(normal.y);
                    // Maps the elevation from [-π/2, π/2] onto 0..4095, with rounding. Example:
                    // (0, 0, 1) has phi 0, so 0.5 * 4095 + 0.5 = 2048. Its azimuth of 0 also gives
                    // 2048, and decoding index 2048 returns angles within 0.001 rad of zero.
                    uint phiOut = (uint)((phi / Mathf.PI + 0.5f) * bitCountMask + 0.5f);
                    uint tetaOut = 0;
                    // At 0 or 4095 the normal points straight down or straight up, so the azimuth
                    // does not matter and is left at 0.
                    if (phiOut != 0 && phiOut != bitCountMask)
                    {
                        float teta = Mathf.Atan2(normal.x, normal.z);
                        tetaOut = (uint)(((teta * 0.5f / Mathf.PI) + 0.5f) * bitCountMask + 0.5f);
                    }
                    // c0 holds the top 8 bits of the azimuth. c1 holds the azimuth's low 4 bits
                    // above the elevation's top 4 bits, and c2 holds the elevation's low 8 bits.
                    // Decode reassembles the three bytes big-endian into 24 bits.
                    byte c0 = (byte)(tetaOut >> 4);
                    byte c1 = (byte)((tetaOut & 0x0F) << 4 | phiOut >> 8);
                    byte c2 = (byte)(phiOut & 0xFF);

                    writer.Write(c0);
                    writer.Write(c1);
                    writer.Write(c2);
                }

                data = ms.ToArray();
            }
        }

        return data;
    }

    static void InitDecodeTable()
    {
        const uint bitCount = 12;
        const float oneOnBit = 1f / ((1 << (int)bitCount) - 1);

        for (int i = 0; i < _sinCosAlpha.Length; ++i)
        {
            // Index i maps back to an azimuth in [-π, π] and an elevation in [-π/2, π/2], which
            // inverts the scaling in Encode.
            float alpha = i * oneOnBit * Mathf.PI * 2f - Mathf.PI;
            _sinCosAlpha[i].sin = Mathf.Sin(alpha);
            _sinCosAlpha[i].cos = Mathf.Cos(alpha);

            float beta = i * oneOnBit * Mathf.PI - Mathf.PI * 0.5f;
            _sinCosBeta[i].sin = Mathf.Sin(beta);
            _sinCosBeta[i].cos = Mathf.Cos(beta);
        }
    }

    static void UnpackNormal(ref Vector3 normal, ref SinCos alfa, ref SinCos beta)
    {
        normal.x = alfa.sin * beta.cos;
        normal.y = beta.sin;
        normal.z = alfa.cos * beta.cos;
    }

    public static void Decode(Mesh mesh, byte[] srcData)
    {
        if (srcData.Length == 0)
        {
            return;
        }

        if (!_isDecodeTableInited)
        {
            InitDecodeTable();
            _isDecodeTableInited=true;
        }

        // The normal count comes from the data length at three bytes each, not from the mesh.
        int count = srcData.Length / 3;
        int index = 0;
        var normals = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            int bits = (srcData[index + 2] | (srcData[index + 1] << 8) | (srcData[index] << 16));
            int decodeIndexTeta = bits >> 12;
            int decodeIndexPhi = bits & 0xFFF;
            UnpackNormal(ref normals[i], ref _sinCosAlpha[decodeIndexTeta], ref _sinCosBeta[decodeIndexPhi]);
            index += 3;
        }

        mesh.normals = normals;
    }

    struct SinCos
    {
        public float sin, cos;
    }
}

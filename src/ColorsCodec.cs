/*
 * Packs per-vertex colors into 16-bit RGB565 plus alpha and unpacks them onto a mesh. The stream
 * is one format byte, then one little-endian ushort per vertex, then either one shared alpha byte
 * or one alpha byte per vertex. Encoding quantizes through lookup tables that give, for each 8-bit
 * channel value, the code whose expansion is nearest.
 */
using System.IO;
using UnityEngine;


public static class ColorsCodec
{
    enum Format : byte
    {
        RGB565 = 0,
        RGB565_A8 = 1,
    }

    static byte[] rbTable = null;
    static byte[] gTable;

    /// <summary>
    /// Expands a 5-bit code to 8 bits by repeating its top bits in the low bits. For example, 31
    /// gives 7 | 248 = 255 and 16 gives 4 | 128 = 132. The byte cast drops any bits above bit 7.
    /// </summary>
    static byte DecodeRB(int val)
    {
        return (byte)((val >> 2) | (val << 3));
    }

    static byte DecodeG(int val)
    {
        return (byte)((val >> 4) | (val << 2));
    }

    /// <summary>
    /// Built once, on the first Encode. Each entry holds the code whose DecodeRB or DecodeG output
    /// is closest to the entry's index, and the strict comparison keeps the lower code on ties.
    /// Example: rbTable[132] = 16, since DecodeRB(16) is exactly 132.
    /// </summary>
    static void InitConversionTables()
    {
        if (rbTable != null && gTable != null)
        {
            return;
        }

        rbTable = new byte[256];
        gTable = new byte[256];

        for (int i = 0; i < 256; i++)
        {
            byte v = (byte)i;
            byte rbIndex = 0;
            byte gIndex = 0;
            int minRB = 512;
            int minG = 512;

            for (byte j = 0; j < 32; j++)
            {
                int ej = DecodeRB(j);
                int diff = Mathf.Abs(v - ej);

                if (diff < minRB)
                {
                    rbIndex = j;
                    minRB = diff;
                }
            }

            for (byte j = 0; j < 64; j++)
            {
                int ej = DecodeG(j);
                int diff = Mathf.Abs(v - ej);

                if (diff < minG)
                {
                    gIndex = j;
                    minG = diff;
                }
            }

            rbTable[i] = rbIndex;
            gTable[i] = gIndex;
        }
    }

    public static byte[] Encode(Mesh mesh)
    {
        byte[] data = null;

        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                var srcColors = mesh.colors32;
                if (srcColors.Length == 0)
                {
                    return new byte[0];
                }

                InitConversionTables();

                // The single-alpha format is kept only when every vertex has the same alpha as the
                // first.
                Format format = Format.RGB565;
                byte alpha = srcColors[0].a;
                for (int i = 1; i < srcColors.Length; i++)
                {
                    if (alpha != srcColors[i].a)
                    {
                        format = Format.RGB565_A8;
                        break;
                    }
                }

                writer.Write((byte)format);

                for (int i = 0; i < srcColors.Length; i++)
                {
                    ushort r = rbTable[srcColors[i].r];
                    ushort g = gTable[srcColors[i].g];
                    ushort b = rbTable[srcColors[i].b];
                    // Red takes bits 11 to 15, green bits 5 to 10 and blue bits 0 to 4.
                    ushort encodedColor = (ushort)((r << 11) | (g << 5) | b);

                    writer.Write(encodedColor);
                }

                if (format == Format.RGB565)
                {
                    writer.Write(alpha);
                }
                else if (format == Format.RGB565_A8)
                {
                    for (int i = 0; i < srcColors.Length; i++)
                    {
                        writer.Write(srcColors[i].a);
                    }
                }

                data = ms.ToArray();
            }
        }

        return data;
    }

    public static void Decode(Mesh mesh, byte[] srcData)
    {
        if (srcData.Length == 0)
        {
            return;
        }

        int readPos = 0;
        Format format = (Format)srcData[readPos++];
        // The color count is not stored, so the mesh's vertices must already be set and must match
        // the encoded vertex count.
        var dstColors = new Color32[mesh.vertexCount];

        for (int i = 0; i < dstColors.Length; i++)
        {
            int encodedColor = srcData[readPos] | (srcData[readPos + 1] << 8);
            readPos += 2;
            dstColors[i].r = DecodeRB(encodedColor >> 11);
            dstColors[i].g = DecodeG((encodedColor >> 5) & 0x3F);
            dstColors[i].b = DecodeRB(encodedColor & 0x1F);
        }

        // A format byte other than the two known values leaves every alpha at 0.
        if (format == Format.RGB565)
        {
            byte alpha = srcData[readPos++];

            for (int i = 0; i < dstColors.Length; i++)
            {
                dstColors[i].a = alpha;
            }
        }
        else if (format == Format.RGB565_A8)
        {
            for (int i = 0; i < dstColors.Length; i++)
            {
                dstColors[i].a = srcData[readPos];
                readPos++;
            }
        }

        mesh.colors32 = dstColors;
    }
}

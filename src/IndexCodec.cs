/*
 * Writes each submesh's triangle indices with a bit width chosen from the vertex count. The stream
 * is a ushort vertex count and a byte submesh count. Each submesh then has a 4-byte index count
 * followed by its packed indices. The width is never written; Decode works it out again from the
 * stored vertex count, so both sides depend on the same GetFormat thresholds.
 */
using System.IO;
using UnityEngine;


public static class IndexCodec
{
    enum Format
    {
        Compressed_8bit,
        Compressed_12bit,
        Compressed_16bit,
    }

    /// <summary>
    /// Up to 256 vertices use 8 bits per index. Up to 4096 use 12 bits, with two indices in three
    /// bytes. Anything larger uses 16 bits.
    /// </summary>
    static Format GetFormat(int vertexCount)
    {
        Format format = Format.Compressed_16bit;
        if (vertexCount <= 256)
        {
            format = Format.Compressed_8bit;
        }
        else if (vertexCount <= 4096)
        {
            format = Format.Compressed_12bit;
        }

        return format;
    }

    public static byte[] Encode(Mesh mesh)
    {
        byte[] data = null;

        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write((ushort)mesh.vertexCount);
                writer.Write((byte)mesh.subMeshCount);

                var format = GetFormat(mesh.vertexCount);

                for (int i = 0; i < mesh.subMeshCount; i++)
                {
                    var indices = mesh.GetTriangles(i);

                    writer.Write(indices.Length);

                    for (int j = 0; j < indices.Length;)
                    {
                        if (format == Format.Compressed_8bit)
                        {
                            writer.Write((byte)indices[j++]);
                        }

                        else if (format == Format.Compressed_16bit)
                        {
                            writer.Write((ushort)indices[j++]);
                        }

                        else if (format == Format.Compressed_12bit)
                        {
                            // Packs two 12-bit indices into a ushort and a byte. i0 fills the top
                            // 12 bits of the ushort, the top 4 bits of i1 fill its low 4 bits, and
                            // the byte holds the low 8 bits of i1. Example: 0xABC and 0x123 give
                            // 0xABC1, then 0x23. An odd final index is paired with 0.
                            ushort i0 = (ushort)indices[j++];
                            ushort i1 = j < indices.Length ? (ushort)indices[j++] : (ushort)0;
                            writer.Write((ushort)((i0 << 4) | (i1 >> 8)));
                            writer.Write((byte)(i1 & 0xFF));
                        }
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

        ByteStream stream = new ByteStream(srcData);

        ushort vertexCount = stream.ReadUInt16();
        byte subMeshCount = stream.ReadByte();

        // The submesh count is set before SetTriangles so that every submesh index used below
        // exists.
        mesh.subMeshCount = subMeshCount;

        var format = GetFormat(vertexCount);

        // Only the header is read through ByteStream; the rest is parsed from the array by hand,
        // starting at its cursor.
        int readPos = stream.offset;

        for (int i = 0; i < subMeshCount; i++)
        {
            int indexCount = (srcData[readPos] | (srcData[readPos + 1] << 8) | (srcData[readPos + 2] << 16) | (srcData[readPos + 3] << 24));
            readPos += 4;

            var indices = new int[indexCount];

            if (format == Format.Compressed_8bit)
            {
                for (int j = 0; j < indexCount; j++)
                {
                    indices[j] = srcData[readPos];
                    readPos++;
                }
            }

            else if (format == Format.Compressed_16bit)
            {
                for (int j = 0; j < indexCount; j++)
                {
                    indices[j] = srcData[readPos] | (srcData[readPos + 1] << 8);
                    readPos += 2;
                }
            }

            else if (format == Format.Compressed_12bit)
            {
                // Clearing the low bit gives the number of indices that come in full pairs; for
                // example, 7 gives 6.
                int evenCount = (indexCount & 0xFFFFFE);
                for (int j = 0; j < evenCount; j += 2)
                {
                    int pair = (srcData[readPos] | (srcData[readPos + 1] << 8));
                    int b = srcData[readPos + 2];
                    readPos += 3;
                    indices[j] = pair >> 4;
                    indices[j + 1] = ((pair & 0xF) << 8) | b;
                }

                // An odd count leaves one index in a padded three-byte group. Only its top 12 bits
                // are kept, and all three bytes are skipped.
                if ((indexCount & 1) == 1)
                {
                    int pair = (srcData[readPos] | (srcData[readPos + 1] << 8));
                    readPos += 3;
                    indices[evenCount] = pair >> 4;
                }
            }

            mesh.SetTriangles(indices, i);
        }
    }
}

/*
 * Reads values in order from a byte array through one cursor that every read moves forward by the
 * size of the value. The 16-bit readers build values little-endian by hand. The 32-bit and float
 * readers use BitConverter at the cursor.
 */
using System;

public class ByteStream
{
    private byte[] _data;
    private int _readIndex;

    public ByteStream(byte[] data)
    {
        _data = data;
    }

    /// <summary>
    /// This is the current cursor position. The position and index decoders take it after reading a
    /// header and then parse the rest of the array themselves.
    /// </summary>
    public int offset { get { return _readIndex; } }

    public byte ReadByte()
    {
        byte result = _data[_readIndex];
        _readIndex++;
        return result;
    }

    public ushort ReadUInt16()
    {
        ushort result = (ushort)(_data[_readIndex] | (_data[_readIndex + 1] << 8));
        _readIndex += 2;
        return result;
    }

    public int ReadUInt16AsInt32()
    {
        int result = (_data[_readIndex] | (_data[_readIndex + 1] << 8));
        _readIndex += 2;
        return result;
    }
    
    public uint ReadUInt32()
    {
        uint result = BitConverter.ToUInt32(_data, _readIndex);
        _readIndex += 4;
        return result;
    }

    public int ReadInt32()
    {
        int result = BitConverter.ToInt32(_data, _readIndex);
        _readIndex += 4;
        return result;
    }

    public float ReadSingle()
    {
        float result = BitConverter.ToSingle(_data, _readIndex);
        _readIndex += 4;
        return result;
    }
}

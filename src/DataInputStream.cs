/*
 * Decodes the fields of a binary record in the order they were written. Each read pulls exactly
 * the bytes its type needs through ReadBytes, which keeps reading until the count is filled; short
 * reads are joined up, and a stream that ends early throws EndOfStreamException. Int lists, float
 * lists and PropValue all carry a four-byte count before their items.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Java-style big-endian reader over a stream, as the data tables are written by tools/make_data.py.
/// </summary>
public class DataInputStream
{
    private Stream stream;

    public DataInputStream(Stream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Available and Skip need a stream that supports Length, Position and Seek.
    /// </summary>
    public int Available()
    {
        return (int)(stream.Length - stream.Position);
    }

    private byte[] ReadBytes(int count)
    {
        byte[] bytes = new byte[count];
        for (int read = 0, n; read < count; read += n)
        {
            n = stream.Read(bytes, read, count - read);
            if (n == 0)
            {
                throw new EndOfStreamException();
            }
        }
        return bytes;
    }

    public int ReadInt()
    {
        byte[] b = ReadBytes(4);
        // Bytes 00 00 01 2C give 300; a first byte of 0x80 or more gives a negative int.
        return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
    }

    public float ReadFloat()
    {
        // The four bytes are the float's raw bits, so 3F 80 00 00 reads as 1.0.
        return System.BitConverter.Int32BitsToSingle(ReadInt());
    }

    /// <summary>
    /// A 2-byte unsigned big-endian length, then that many UTF-8 bytes.
    /// </summary>
    public string ReadUTF()
    {
        byte[] b = ReadBytes(2);
        return Encoding.UTF8.GetString(ReadBytes((b[0] << 8) | b[1]));
    }

    public List<int> ReadListInt()
    {
        // A negative count makes the List constructor throw.
        int count = ReadInt();
        List<int> list = new List<int>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add(ReadInt());
        }
        return list;
    }

    public List<float> ReadListFloat()
    {
        int count = ReadInt();
        List<float> list = new List<float>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add(ReadFloat());
        }
        return list;
    }

    /// <summary>
    /// An int count, then that many (id, count) string pairs.
    /// </summary>
    public PropValue ReadPropValue()
    {
        PropValue value = new PropValue();
        int count = ReadInt();
        for (int i = 0; i < count; i++)
        {
            value.id.Add(ReadUTF());
            value.count.Add(ReadUTF());
        }
        return value;
    }

    public void Skip(int count)
    {
        stream.Seek(count, SeekOrigin.Current);
    }

    public void Close()
    {
        stream.Dispose();
    }
}

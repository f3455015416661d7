using System;

/// <summary>
/// Every conversion swaps bytes only when the host order differs from the one asked for.
/// GetBigEndian swaps on little-endian hosts, and GetLittleEndian swaps only on big-endian hosts.
/// </summary>
public class Converter 
{
    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort & uint.
     * This function converts little endian data to big endian. 
     * If machine is already a big endian, returns value back.
     */
    public static int GetBigEndian(int value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return swapByteOrder(value);
        }
        else
        {
            return value;
        }
    }
    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort & uint.
     * This function converts little endian data to big endian. 
     * If machine is already a big endian, returns value back.
     */
    public static ushort GetBigEndian(ushort value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return swapByteOrder(value);
        }
        else
        {
            return value;
        }
    }
    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort & uint.
     * This function converts little endian data to big endian. 
     * If machine is already a big endian, returns value back.
     */
    public static uint GetBigEndian(uint value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return swapByteOrder(value);
        }
        else
        {
            return value;
        }
    }
    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort.
     * This function converts little endian data to big endian. 
     * If machine is already a big endian, returns value back.
     */
    public static long GetBigEndian(long value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return swapByteOrder(value);
        }
        else
        {
            return value;
        }
    }

    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort.
     * This function converts little endian data to big endian. 
     * If machine is already a big endian, returns value back.
     */
    public static double GetBigEndian(double value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return swapByteOrder(value);
        }
        else
        {
            return value;
        }
    }

    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort & uint.
     * This function converts little endian data to big endian. 
     * If machine is already a big endian, returns value back.
     */
    public static float GetBigEndian(float value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return swapByteOrder(value);
        }
        else
        {
            return value;
        }
    }

    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort & uint.
     * This function converts not little endian data from big endian. 
     * If machine is already little endian, returns value back.
     */
    public static int GetLittleEndian(int value)
    {
        // On a little-endian host the value already has the wanted order and comes back unchanged.
        if (BitConverter.IsLittleEndian)
        {
            return value;
        }
        else
        {
            return swapByteOrder(value);
        }
    }

    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort & uint.
     * This function converts not little endian data from big endian. 
     * If machine is already little endian, returns value back.
     */
    public static uint GetLittleEndian(uint value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return value;
        }
        else
        {
            return swapByteOrder(value);
        }
    }

    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort & uint.
     * This function converts not little endian data from big endian. 
     * If machine is already little endian, returns value back.
     */
    public static ushort GetLittleEndian(ushort value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return value;
        }
        else
        {
            return swapByteOrder(value);
        }
    }

    /**
     * Byte order in little-endian machines is swapped. This happens to data types like double, int, ushort & uint.
     * This function converts not little endian data from big endian. 
     * If machine is already little endian, returns value back.
     */
    public static double GetLittleEndian(double value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return value;
        }
        else
        {
            return swapByteOrder(value);
        }
    }

    //Swaps mixed endian integer bytes
    private static int swapByteOrder(int value)
    {

        // Shifts bind tighter than & and | here. The 0xFF000000 term is uint, so the whole
        // expression is widened to long, and the int cast keeps the low 32 bits. The masks also
        // drop the sign bits that >> copies down. Example: 0x12345678 becomes 0x78563412.
        int answer = (int)(0xFF & value >> 24 |
                       0xFF00 & value >> 8 |
                       0xFF0000 & value << 8 |
                       0xFF000000 & value << 24);

        return answer;
    }

    //Swaps mixed endian long bytes
    private static long swapByteOrder(long value)
    {
        // The value is moved to ulong so that >> fills with zeros rather than sign bits. Example:
        // 0x0102030405060708 becomes 0x0807060504030201.
        ulong unsignedValue = (ulong)value;
        ulong answer = (
                        0xFF & unsignedValue >> 56 |
                        0xFF00 & unsignedValue >> 40 |
                        0xFF0000 & unsignedValue >> 24 |
                        0xFF000000 & unsignedValue >> 8 |
                        0xFF00000000 & unsignedValue << 8 |
                        0xFF0000000000 & unsignedValue << 24 |
                        0xFF000000000000 & unsignedValue << 40 |
                        0xFF00000000000000 & unsignedValue << 56
                     );
        return (long)answer;
    }

    //Swaps mixed endian ushort bytes
    private static ushort swapByteOrder(ushort value)
    {
        // The ushort is widened to int, so value << 8 can pass bit 15; the 0xFF00 mask trims it
        // back. Example: 0x1234 becomes 0x3412.
        return (ushort)(0xFF & value >> 8 | 0xFF00 & value << 8);
    }

    //Swaps mixed endian uint bytes
    private static uint swapByteOrder(uint value)
    {

        // A uint shifts without sign extension, so each mask just picks out one byte. Example:
        // 0x12345678 becomes 0x78563412.
        uint answer = (0xFF & value >> 24 |
                       0xFF00 & value >> 8 |
                       0xFF0000 & value << 8 |
                       0xFF000000 & value << 24);
        return answer;
    }

    //Little endian double to big endian conversion
    private static double swapByteOrder(double value)
    {
        // All eight bytes are reversed. The returned double carries the swapped bit pattern and is
        // meant to be written out as bytes, not used as a number.
        byte[] data = BitConverter.GetBytes(value);
        Array.Reverse(data, 0, data.Length);
        return BitConverter.ToDouble(data, 0);
    }

    //Little endian float to big endian conversion
    private static float swapByteOrder(float value)
    {
        // All four bytes are reversed. The result is a bit pattern to be written out as bytes, not
        // a usable float.
        byte[] data = BitConverter.GetBytes(value);
        Array.Reverse(data, 0, data.Length);
        return BitConverter.ToSingle(data, 0);
    }

}

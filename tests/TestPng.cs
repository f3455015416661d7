/*
 * Builds a small PNG in memory for image tests. Scanlines of raw RGBA are zlib-compressed into one
 * IDAT, then the signature, IHDR, IDAT and IEND are written, each framed by Chunk with its length
 * and CRC-32.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

// Writes an RGBA PNG (no filtering) whose pixel (x, y) counts rows from the top, as PNG does.
static class TestPng
{
    public static byte[] Encode(int w, int h, Func<int, int, Color32> pixel)
    {
        MemoryStream raw = new MemoryStream();
        for (int y = 0; y < h; y++)
        {
            // Filter type 0 comes before each row, so the row's bytes are the pixels exactly as
            // given.
            raw.WriteByte(0);
            for (int x = 0; x < w; x++)
            {
                Color32 c = pixel(x, y);
                raw.Write(new byte[] { c.r, c.g, c.b, c.a });
            }
        }
        MemoryStream z = new MemoryStream();
        // leaveOpen keeps z usable, and disposing zs first writes the zlib trailer before
        // z.ToArray is called.
        using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
        byte[] ihdr = { 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
        // The zeros in the first eight bytes are overwritten with width and height, big-endian.
        BinaryPrimitives.WriteInt32BigEndian(ihdr, w);
        BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", ihdr);
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    // Length, type, data, then the CRC-32 of type and data.
    static void Chunk(Stream s, string type, byte[] data)
    {
        // The 12 extra bytes are the 4-byte length, the 4-byte type and the 4-byte CRC.
        byte[] b = new byte[12 + data.Length];
        BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
        Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
        data.CopyTo(b, 8);
        uint crc = 0xFFFFFFFF;
        // The CRC starts at offset 4, so it covers type and data but not the length.
        for (int i = 4; i < 8 + data.Length; i++)
        {
            crc ^= b[i];
            // This is the bitwise reflected CRC-32, handling one bit per step.
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        // The final inversion completes the CRC-32, which is written just after the data.
        BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(8 + data.Length), ~crc);
        s.Write(b, 0, b.Length);
    }
}

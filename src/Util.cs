/*
 * Small helpers that scripts can reach: the data path, lowercase hex MD5 of text or of file bytes,
 * URL decoding, a Hashtable built from key-value pairs, thousands separators and a byte wrapper.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class Util
{
    public static string GetDataPath()
    {
        return Application.persistentDataPath + "/";
    }

    public static string md5(string source)
    {
        return md5Bytes(Encoding.UTF8.GetBytes(source));
    }

    public static string md5file(string file)
    {
        return md5Bytes(File.ReadAllBytes(file));
    }

    static string md5Bytes(byte[] data)
    {
        byte[] hash = MD5.HashData(data);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }
}

public class StringTools
{
    public static string urlDecode(string str)
    {
        // Plus becomes a space before unescaping, so "a+b%2B" decodes to "a b+"; doing it
        // afterwards would turn a real %2B into a space.
        return System.Uri.UnescapeDataString(str.Replace("+", " "));
    }

    public static string md5(string str)
    {
        return Util.md5(str);
    }
}

public class DataUtil
{
    /// <summary>
    /// Builds a Hashtable from alternating keys and values.
    /// </summary>
    public static System.Collections.Hashtable Hash(params object[] args)
    {
        System.Collections.Hashtable ht = new System.Collections.Hashtable();
        // An odd last argument has no value and is dropped, and a repeated key keeps its last
        // value.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            ht[args[i]] = args[i + 1];
        }
        return ht;
    }
}

public class NumberUtil
{
    /// <summary>
    /// "1234567" becomes "1,234,567".
    /// </summary>
    public static string formatAddDou(string num)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < num.Length; i++)
        {
            // A comma goes wherever the digits still to come are a multiple of three; for
            // "1234567" that means before index 1 and before index 4.
            if (i > 0 && (num.Length - i) % 3 == 0)
                sb.Append(',');
            sb.Append(num[i]);
        }
        return sb.ToString();
    }
}

public class ByteArray
{
    public byte[] data;

    public ByteArray(byte[] bytes)
    {
        data = bytes;
    }
}

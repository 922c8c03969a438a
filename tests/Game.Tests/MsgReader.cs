using System;
using System.Collections.Generic;
using System.Text;

/// <summary>Reads the fields of a payload that the client packed.</summary>
public static class MsgReader
{
    public static string[] Strings(byte[] payload)
    {
        var strings = new List<string>();
        for (int i = 0; i + 2 <= payload.Length;)
        {
            int n = BitConverter.ToInt16(payload, i);
            strings.Add(Encoding.UTF8.GetString(payload, i + 2, n));
            i += 2 + n;
        }
        return strings.ToArray();
    }
}

using System;
using System.Collections.Generic;

/// <summary>
/// Hex text to bytes, two characters a byte; characters that are not hex digits are skipped and counted.
/// </summary>
public static class HexEncoding
{
    public static byte[] GetBytes(string hexString, out int discarded)
    {
        discarded = 0;
        var digits = new List<char>();
        foreach (char c in hexString)
        {
            if (Uri.IsHexDigit(c)) digits.Add(c);
            else discarded++;
        }
        // An odd digit left at the end has no pair and is dropped.
        if (digits.Count % 2 != 0) { discarded++; digits.RemoveAt(digits.Count - 1); }
        byte[] bytes = new byte[digits.Count / 2];
        for (int i = 0; i < bytes.Length; i++)
            bytes[i] = Convert.ToByte(new string(new[] { digits[2 * i], digits[2 * i + 1] }), 16);
        return bytes;
    }
}

/*
 * Encrypts a string into lowercase hex, and decrypts it back, with a block cipher that works on
 * 8-byte blocks split into two 32-bit words. Both directions derive the key by MD5-hashing the key
 * string through clsMd5; FormatKey then reads the 32 hex digits as four words. Encrypt zero-pads
 * the ASCII bytes to a multiple of eight, runs code on each block and appends each word's bytes as
 * hex. Decrypt parses the hex back to bytes, runs decode, rebuilds characters and drops every NUL.
 * Either method logs an exception and returns an empty string.
 */
using System;
using System.Text;
using UnityEngine;

public sealed class TEA : iTEA
{

    public string Encrypt(string Data, string Key)
    {
        try {
        clsMd5 md5Code = new clsMd5();
        uint[] K = FormatKey(md5Code.Encrypt(Key));
        byte[] bData = Encoding.ASCII.GetBytes(Data);

        // ReDimPreserve zero-fills the new bytes, so 13 bytes become 16, ending in three zeros.
        // Empty input skips the loop and returns an empty string.
        if (bData.Length % 8 != 0)
        {
            int iLen = bData.Length;
            while (iLen % 8 != 0) { iLen++; }
            bData = (byte[])ArrayHelper.ReDimPreserve(bData, iLen);
        }

        string esData = string.Empty;
        uint[] v = new uint[2];
        for (int j = 0; j < bData.Length; j += 8)
        {
            // Each block becomes two words with the lowest byte first, and each word is written
            // back lowest byte first. Every block therefore yields 16 hex characters in the same
            // byte order.
            v[0] = ConvertBytesToUInt(bData[j], bData[j + 1], bData[j + 2], bData[j + 3]);
            v[1] = ConvertBytesToUInt(bData[j + 4], bData[j + 5], bData[j + 6], bData[j + 7]);
            code(v, K);
            esData = esData + ConvertUIntToHexString(v[0]) + ConvertUIntToHexString(v[1]);
        }
        return esData;
        } catch (Exception e)
        {
                Debug.LogError(e.Message);
                return string.Empty;
        }
    }

    public string Decrypt(string Data, string Key)
    {
        try{
        clsMd5 md5Code = new clsMd5();
        uint[] K = FormatKey(md5Code.Encrypt(Key));
        int iEncodedDataLen = 0;
        byte[] bData = HexEncoding.GetBytes(Data, out iEncodedDataLen);

        // A parsed length that is not a multiple of eight is zero-padded, as in Encrypt.
        if (bData.Length % 8 != 0)
        {
            int iLen = bData.Length;
            while (iLen % 8 != 0) { iLen++; }
            bData = (byte[])ArrayHelper.ReDimPreserve(bData, iLen);
        }

        string esData = string.Empty;
        uint[] v = new uint[2];
        for (int j = 0; j < bData.Length; j += 8)
        {
            v[0] = ConvertBytesToUInt(bData[j], bData[j + 1], bData[j + 2], bData[j + 3]);
            v[1] = ConvertBytesToUInt(bData[j + 4], bData[j + 5], bData[j + 6], bData[j + 7]);
            decode(v, K);
            esData = esData + ConvertUIntToString(v[0]) + ConvertUIntToString(v[1]);
        }
        // Removes every NUL, which drops Encrypt's padding but also any NUL in the plain text
        // itself.
        return (esData.Replace("\0", string.Empty));
        } catch (Exception e)
        {
                Debug.LogError(e.Message);
                return string.Empty;
        }
    }

    /// <summary>
    /// Runs eight rounds. sum grows by delta each round and first equals n = delta &lt;&lt; 3 after
    /// the eighth, because delta is odd and no smaller multiple matches modulo 2^32. The key word
    /// comes from sum's two low bits before the increment, and from bits 11 and 12 after it.
    /// </summary>
    private void code(uint[] v, uint[] k)
    {
        uint v0 = v[0], v1 = v[1], sum = 0;
        uint delta = 0x9e3779b9, n = delta << 3;
        while (sum != n)
        {
            v0 += ((v1 << 4 ^ v1 >> 5) + v1) ^ (sum + k[sum & 3]);
            sum += delta;
            v1 += ((v0 << 4 ^ v0 >> 5) + v0) ^ (sum + k[sum >> 11 & 3]);
        }
        v[0] = v0; v[1] = v1;
    }

    /// <summary>
    /// Reverses code step by step. sum starts at n, drops by delta each round and reaches 0 after
    /// eight rounds, and each round restores v1 before v0.
    /// </summary>
    private void decode(uint[] v, uint[] k)
    {
        uint delta = 0x9e3779b9, n = delta << 3, v0 = v[0], v1 = v[1], sum = 0;
        sum = n;
        while (sum > 0)
        {
            v1 -= ((v0 << 4 ^ v0 >> 5) + v0) ^ (sum + k[sum >> 11 & 3]);
            sum -= delta;
            v0 -= ((v1 << 4 ^ v1 >> 5) + v1) ^ (sum + k[sum & 3]);
        }
        v[0] = v0; v[1] = v1;
    }

    /// <summary>
    /// Emits the word's four bytes, lowest first, as characters with those code values.
    /// </summary>
    private string ConvertUIntToString(uint Input)
    {
        StringBuilder bReturn = new StringBuilder();
        bReturn.Append((char)(Input & 0xFF));
        bReturn.Append((char)((Input >> 8) & 0xFF));
        bReturn.Append((char)((Input >> 16) & 0xFF));
        bReturn.Append((char)((Input >> 24) & 0xFF));
        return bReturn.ToString();
    }


    private string ConvertUIntToHexString(uint Input)
    {
        StringBuilder bReturn = new StringBuilder();
        bReturn.Append(ConvertByteToHex((byte)(Input & 0xFF)));
        bReturn.Append(ConvertByteToHex((byte)((Input >> 8) & 0xFF)));
        bReturn.Append(ConvertByteToHex((byte)((Input >> 16) & 0xFF)));
        bReturn.Append(ConvertByteToHex((byte)((Input >> 24) & 0xFF)));
        return bReturn.ToString();
    }

    /// <summary>
    /// Produces two lowercase hex digits, so 10 becomes "0a".
    /// </summary>
    private string ConvertByteToHex(byte bByte)
    {
        string sReturn = string.Empty;
        int i = bByte;
        sReturn += String.Format("{0:x2}", Convert.ToUInt32(i.ToString()));
        return sReturn;
    }

    private uint ConvertStringToUInt_OLD(string Input)
    {
        uint uiReturn = Input[0];
        uiReturn += ((uint)Input[1] << 8);
        uiReturn += ((uint)Input[2] << 16);
        uiReturn += ((uint)Input[3] << 24);
        return uiReturn;
    }

    /// <summary>
    /// Reads the first four bytes parsed from the hex text as a little-endian word.
    /// </summary>
    private uint ConvertHexStringToUInt(string Input)
    {
        int i = 0;
        byte[] b = HexEncoding.GetBytes(Input, out i);

        uint uiReturn = b[0];
        uiReturn += (uint)(b[1] << 8);
        uiReturn += (uint)(b[2] << 16);
        uiReturn += (uint)(b[3] << 24);
        return uiReturn;
    }

    /// <summary>
    /// Builds the word little-endian, with a as the lowest byte. The char and ushort casts leave
    /// each byte value unchanged.
    /// </summary>
    private uint ConvertBytesToUInt(byte a, byte b, byte c, byte d)
    {
        uint uiReturn; 
        uiReturn = (ushort)((char)a);
        uiReturn += (uint)((ushort)((char)b) << 8);
        uiReturn += (uint)((ushort)((char)c) << 16);
        uiReturn += (uint)((ushort)((char)d) << 24);
        return uiReturn;
        
    }

    /// <summary>
    /// MD5 text arrives as 16 hyphen-separated uppercase byte pairs. Removing the hyphens leaves 32
    /// hex digits, which the pad and cut keep at exactly 32. Each 8-digit chunk becomes one of the
    /// four key words.
    /// </summary>
    private uint[] FormatKey(string Key)
    {
        if (Key.Length == 0)
            throw (new ArgumentException("Key must be between 1 and 16 characters in length"));

        Key = Key.Replace("-", string.Empty);
        Key = Key.PadRight(32, ' ').Substring(0, 32);
        uint[] k = new uint[4];
        int j = 0;

        for (int i = 0; i < Key.Length; i += 8)
            k[j++] = ConvertHexStringToUInt(Key.Substring(i, 8));
        return k;
    }

}

public sealed class clsMd5
{
    public clsMd5()
    {
    }

    /// <summary>
    /// Hashes the text's bytes under Encoding.Default and returns BitConverter's hyphenated
    /// uppercase hex: 47 characters for the 16-byte digest.
    /// </summary>
    public string Encrypt(string originalData)
    {
        byte[] hashBytes;
        byte[] byteData;
        System.Security.Cryptography.MD5 md5;

        md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byteData = System.Text.Encoding.Default.GetBytes(originalData);
        hashBytes = md5.ComputeHash(byteData);
        return BitConverter.ToString(hashBytes);
    }
}

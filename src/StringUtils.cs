using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class StringUtils
{

    /// <summary>
    /// If onlyEnglish = false, <returns>Check if a string contain ASCII and non-ASCII character. true = ASCII or else = non-ASCII</returns>
    /// If onlyEnglish = true, <returns>Check if a string contain English</returns>
    /// </summary>
    public static bool IsASCII(this string value, bool onlyEnglish = false)
    {
        // ASCII encoding replaces non-ascii with question marks, so we use UTF8 to see if multi-byte sequences are there
        if (Encoding.UTF8.GetByteCount(value) != value.Length)
        {
            return false;
        }
        if (onlyEnglish)
        {
            foreach (char c in value)
            {
                if (c < 0x20 || c > 0x7e)
                {
                    return false;
                }
            }
        }
        return true;
    }

	public static byte[] md5(this string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		return hashBytes;
	}

	public static string md5String(this string strToEncrypt) 
	{
		byte[] hashBytes = md5(strToEncrypt);

		// Convert the hash bytes to a string (base 16)
		string hashString = string.Empty;

		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two hex digits, for example 0x0a becomes "0a". Sixteen bytes give
			// 32 chars.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}

	public static string toBase64(this long value)
	{
		// The 8 bytes follow BitConverter's machine byte order.
		return toBase64(BitConverter.GetBytes(value));
	}

	public static string toBase64(this byte[] buffer)
	{
		return Convert.ToBase64String(buffer);
	}

	public static string toSHA256_Base64(this string value)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(value);

		SHA256Managed sha256hashstring = new SHA256Managed();
		byte[] hash = sha256hashstring.ComputeHash(bytes);

		return Convert.ToBase64String(hash);
	}

	public static string toDESEncrypt_Base64(this string value, string key, byte[] iv, CipherMode mode = CipherMode.ECB)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(value);

		DES des = DES.Create();
		des.Mode = mode;

		// DES needs an 8-byte key, so key must be 8 ASCII chars. ECB mode ignores iv.
		using (ICryptoTransform desencryptor = des.CreateEncryptor(Encoding.ASCII.GetBytes(key), iv))
		{
			byte[] encrypt  = desencryptor.TransformFinalBlock(bytes, 0, bytes.Length);
			return Convert.ToBase64String(encrypt);
		}
	}

    public static int alphaNumericCompare(this string s1, string s2)
    {
        // A null on either side compares as equal.
        if (s1 == null) return 0;

        if (s2 == null) return 0;

        int len1 = s1.Length;
        int len2 = s2.Length;
        int marker1 = 0;
        int marker2 = 0;

        // Walk through two the strings with two markers.
        while (marker1 < len1 && marker2 < len2)
        {
            char ch1 = s1[marker1];
            char ch2 = s2[marker2];

            // Some buffers we can build up characters in for each chunk.
            char[] space1 = new char[len1];
            int loc1 = 0;
            char[] space2 = new char[len2];
            int loc2 = 0;

            // Walk through all following characters that are digits or
            // characters in BOTH strings starting at the appropriate marker.
            // Collect char arrays.
            do
            {
                space1[loc1++] = ch1;
                marker1++;

                if (marker1 < len1)
                {
                    ch1 = s1[marker1];
                }
                else
                {
                    break;
                }
            } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

            do
            {
                space2[loc2++] = ch2;
                marker2++;

                if (marker2 < len2)
                {
                    ch2 = s2[marker2];
                }
                else
                {
                    break;
                }
            } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

            // If we have collected numbers, compare them numerically.
            // Otherwise, if we have strings, compare them alphabetically.
            string str1 = new string(space1);
            string str2 = new string(space2);

            int result;

            if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
            {
                // Digit runs compare by value, so 2 sorts before 10. A run too large for int makes
                // int.Parse throw OverflowException.
                int thisNumericChunk = int.Parse(str1);
                int thatNumericChunk = int.Parse(str2);
                result = thisNumericChunk.CompareTo(thatNumericChunk);
            }
            else
            {
                result = str1.CompareTo(str2);
            }

            if (result != 0)
            {
                return result;
            }
        }
        // When every chunk compared equal, the shorter string sorts first.
        return len1 - len2;
    }

	/// Convert UTF16 string to byte array
	public static byte[] byteArrayFromString(this string str)
	{
		// Two bytes per UTF-16 char, copied in machine byte order.
		byte[] bytes = new byte[str.Length * 2];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}

	/// Convert byte array to UTF16 string
	public static string stringFromByteArray(this byte[] bytes)
	{
		char[] chars = new char[bytes.Length / 2];
		// With an odd byte count the chars array holds one byte less than is copied, so BlockCopy
		// throws.
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}

	public static string getParentUriString(this System.Uri uri)
	{
		return uri.AbsoluteUri.Remove(uri.AbsoluteUri.Length - uri.Segments[uri.Segments.Length - 1].Length - uri.Query.Length);
	}
}

/*
 * A static PlayerPrefs-style key-value store that keeps its whole contents in one Hashtable,
 * loaded on first use from a Blowfish-enciphered JSON file in persistentDataPath and written back
 * only by save. init builds the file cipher from a random key made once, kept in PlayerPrefs
 * enciphered under a fixed key, and placed between two salt strings. Every accessor runs init when
 * the table is null. Setters change only the in-memory table, so callers must call save to
 * persist.
 */
using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;

using UnityEngine;

using SELDELOR.Encryption;

/// Implements the <a href="http://docs.unity3d.com/Documentation/ScriptReference/PlayerPrefs.html">Player Prefs API</a> plus
/// ArrayList and Hashtable serialization. Deserialized ArrayLists and Hashtables return with values that are nested arrays
/// and objects as ArrayList and Hashtable instances for easy access.
///
/// See <a href="http://json.org/">json.org</a> for more information on JSON.
public static class SecuredPlayerPrefs {
    #region C# structure

    private static Hashtable sData = null;
    private static Blowfish sBlowFish = null;
    private static string sStoreFileName = null;
    private static string sStoreFilePath = null;

    /// <summary>
    /// The file name is a fixed word enciphered with the file key and Base64-encoded, with '+' and
    /// '/' swapped for '_' and '-' and padding dropped so it is valid as a file name. It uses
    /// sBlowFish, so it can only be read after init has created that cipher.
    /// </summary>
    private static string securedFileName {
        get {
            if (sStoreFileName == null) {
                byte[] data = System.Text.Encoding.ASCII.GetBytes("filename");
                sBlowFish.Encipher(data, data.Length);
                sStoreFileName = Convert.ToBase64String(data).Replace("+", "_").Replace("/", "-").Replace("=", string.Empty);
            }
            return sStoreFileName;
        }
    }

    private static string securedFilePath {
        get {
            if (sStoreFilePath == null) {
                sStoreFilePath = Application.persistentDataPath + "/" + securedFileName + ".dat";
            }
            return sStoreFilePath;
        }
    }

    private static readonly string PRIVATE_KEY_PRE_SALT = "PRE_SALT_KEY";
    private static readonly string PRIVATE_KEY_POST_SALT = "POSTSALT_KEY";
    private static readonly string RAND_KEY_KEY = "00000000-0000-0000-0000-000000000000";
    private static readonly string RAND_KEY = "GameStats";

    private static bool init() {
        byte[] key1 = System.Text.Encoding.ASCII.GetBytes(RAND_KEY_KEY);
        byte[] iv = new byte[8];
        // The IV is the first eight ASCII bytes of RAND_KEY_KEY, and both ciphers share it.
        System.Text.Encoding.ASCII.GetBytes(RAND_KEY_KEY, 0, 8, iv, 0);

        Blowfish key1blowfish = new Blowfish(key1, iv);

        byte[] randKey;
        if (PlayerPrefs.HasKey(RAND_KEY)) {
            // An existing random key is Base64-decoded and deciphered in place.
            randKey = Convert.FromBase64String(PlayerPrefs.GetString(RAND_KEY));
            key1blowfish.Decipher(randKey, randKey.Length);
        }
        else {
            // 56 bytes is Blowfish's key limit; taking away the two 12-character salts leaves 32,
            // already a multiple of 8, so the random key is 32 bytes and the final key exactly 56.
            int totalKeyLength = 56 - (PRIVATE_KEY_PRE_SALT.Length + PRIVATE_KEY_POST_SALT.Length);
            // block size must be multiple of 8
            int currKeyLength = totalKeyLength / 8 * 8;
            randKey = new byte[currKeyLength];
            RNGCryptoServiceProvider rngCrypt = new RNGCryptoServiceProvider();
            rngCrypt.GetBytes(randKey);

            // A copy is enciphered so that randKey stays plain for building key2.
            byte[] encryptRandKey = new byte[currKeyLength];
            Buffer.BlockCopy(randKey, 0, encryptRandKey, 0, currKeyLength);
            key1blowfish.Encipher(encryptRandKey, encryptRandKey.Length);

            // The random key lives in PlayerPrefs, not in the data file, so deleting the file does
            // not change the key.
            PlayerPrefs.SetString(RAND_KEY, Convert.ToBase64String(encryptRandKey));
        }

        // Key layout: pre-salt, then random key, then post-salt.
        byte[] key2 = new byte[PRIVATE_KEY_PRE_SALT.Length + randKey.Length + PRIVATE_KEY_POST_SALT.Length];
        System.Text.Encoding.ASCII.GetBytes(PRIVATE_KEY_PRE_SALT, 0, PRIVATE_KEY_PRE_SALT.Length, key2, 0);
        Buffer.BlockCopy(randKey, 0, key2, PRIVATE_KEY_PRE_SALT.Length, randKey.Length);
        System.Text.Encoding.ASCII.GetBytes(PRIVATE_KEY_POST_SALT, 0, PRIVATE_KEY_POST_SALT.Length, key2,
            PRIVATE_KEY_PRE_SALT.Length + randKey.Length);

        sBlowFish = new Blowfish(key2, iv);

        byte[] data = null;
        if (File.Exists(securedFilePath)) {
            data = File.ReadAllBytes(securedFilePath);
        }

        if (data != null) {
            // The file was padded to whole 8-byte blocks by save, so it deciphers in place and the
            // padding spaces stay at the end of the JSON text.
            sBlowFish.Decipher(data, data.Length);
            string json = System.Text.Encoding.Default.GetString(data);
            sData = json.hashtableFromJson();
        }
        else {
            // Without a file the table starts empty, so hasKey returns false until a value is set.
            sData = new Hashtable();
        }
        return true;
    }

    public static void save() {
        if (sData == null && init() == false) {
            return;
        }
        string json = sData.toJson();
        int dataLength = System.Text.Encoding.Default.GetByteCount(json);
        // data block size must be multiple of 8
        int totalLength = Mathf.CeilToInt(dataLength / 8f) * 8;
        byte[] data = new byte[totalLength];
        System.Text.Encoding.Default.GetBytes(json, 0, json.Length, data, 0);
        // blank out unused rest of the blocks
        for (int i = dataLength; i < totalLength; ++i) {
            data[i] = Convert.ToByte(' ');
        }
        sBlowFish.Encipher(data, data.Length);
        // Each save overwrites the file with the full table.
        File.WriteAllBytes(securedFilePath, data);
    }

    public static bool hasKey(string key) {
        if (sData == null && init() == false) {
            return false;
        }
        return sData.ContainsKey(key);
    }

    public static void deleteAll()	{
        if (sData == null && init() == false) {
            return;
        }
		// Clears memory only; the file changes on the next save.
		sData.Clear ();
	}
	
	public static void deleteKey(string key)	{
        if (sData == null && init() == false) {
            return;
        }
		sData.Remove(key);
	}

    public static string getString(string key, string defaultValue = "") {
        if (sData == null && init() == false) {
            return null;
        }

        if (sData.ContainsKey(key)) {
            // A stored value that is not a string makes this cast throw InvalidCastException.
            return (string)sData[key];
        }
        return defaultValue;
    }

    public static void setString(string key, string value) {
        if (sData == null && init() == false) {
            return;
        }
        sData[key] = value;

    }

    public static float getFloat(string key, float defaultValue = 0) {
        if (sData == null && init() == false) {
            return float.NaN;
        }

        if (sData.ContainsKey(key)) {
            object val = sData[key];
            // Numbers parsed from JSON come back as double, so they are narrowed once and stored
            // again as float, which lets later reads take the first branch.
            if (val.GetType() == typeof(float)) {
                return (float)val;
            }
            float cast = (float)(double)val;
            sData[key] = cast;
            return cast;
        }
        return defaultValue;
    }

    public static void setFloat(string key, float value) {
        if (sData == null && init() == false) {
            return;
        }
        sData[key] = value;
    }

    public static int getInt(string key, int defaultValue = 0) {
        if (sData == null && init() == false) {
            return int.MaxValue;
        }

        if (sData.ContainsKey(key)) {
            object val = sData[key];
            if (val.GetType() == typeof(int)) {
                return (int)val;
            }
            // Same narrowing as getFloat: a stored 3.0 becomes 3 and replaces the double, and
            // fractions are cut toward zero.
            int cast = (int)(double)val;
            sData[key] = cast;
            return cast;
        }
        return defaultValue;
    }

    public static void setInt(string key, int value) {
        if (sData == null && init() == false) {
            return;
        }
        sData[key] = value;
    }

    public static bool getBool(string key, bool defaultValue = false) {
        if (sData == null && init() == false) {
            return false;
        }

        if (sData.ContainsKey(key)) {
            return (bool)sData[key];
        }
        return defaultValue;
    }

    public static void setBool(string key, bool value) {
        if (sData == null && init() == false) {
            return;
        }
        sData[key] = value;
    }

    public static Hashtable getHashtable(string key, Hashtable defaultValue = null) {
        if (sData == null && init() == false) {
            return null;
        }

        if (sData.ContainsKey(key)) {
            // Returns the stored instance itself, so changes made to it also change the table and
            // are written by the next save.
            return (Hashtable)sData[key];
        }
        return defaultValue;
    }

    public static void setHashtable(string key, Hashtable value) {
        if (sData == null && init() == false) {
            return;
        }
        sData[key] = value;
    }

    public static ArrayList getArrayList(string key, ArrayList defaultValue = null) {
        if (sData == null && init() == false) {
            return null;
        }

        if (sData.ContainsKey(key)) {
            return (ArrayList)sData[key];
        }
        return defaultValue;
    }

    public static void setArrayList(string key, ArrayList value) {
        if (sData == null && init() == false) {
            return;
        }
        sData[key] = value;
    }
    #endregion
}

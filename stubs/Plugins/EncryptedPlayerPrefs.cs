// Stand-in for the EncryptedPlayerPrefs plug-in: keeps the int in PlayerPrefs with a
// check value beside it, so a hand-edited value reads as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    private const string Salt = "EncryptedPlayerPrefs";
    private const string CheckSuffix = "_check";

    public static void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString(key + CheckSuffix, Check(key, value));
    }

    // The saved value, or defaultValue if it is missing or its check does not match.
    public static int LoadInt(string key, int defaultValue)
    {
        if (!PlayerPrefs.HasKey(key) || !PlayerPrefs.HasKey(key + CheckSuffix))
        {
            return defaultValue;
        }
        int value = PlayerPrefs.GetInt(key, defaultValue);
        if (PlayerPrefs.GetString(key + CheckSuffix, "") != Check(key, value))
        {
            return defaultValue;
        }
        return value;
    }

    // First 16 hex digits of SHA-256(salt, key, value).
    private static string Check(string key, int value)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Salt + ":" + key + ":" + value));
        return Convert.ToHexString(hash).Substring(0, 16).ToLowerInvariant();
    }
}

using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// PlayerPrefs for bools and arrays. A bool is kept as an int (1 = true); an array as one string
/// of comma-separated ints (bools as 1 and 0).
/// </summary>
public static class PlayerPrefsX
{
    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    /// <summary>
    /// An empty array when the key is missing.
    /// </summary>
    public static int[] GetIntArray(string key)
    {
        var value = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(value))
        {
            return new int[0];
        }

        return value.Split(',').Select(int.Parse).ToArray();
    }

    /// <summary>
    /// Exactly defaultSize entries: the stored ones first, the rest (all when the key is missing)
    /// defaultValue.
    /// </summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        var stored = GetIntArray(key);
        var result = Enumerable.Repeat(defaultValue, defaultSize).ToArray();
        Array.Copy(stored, result, Math.Min(stored.Length, defaultSize));
        return result;
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }

    /// <summary>
    /// Exactly defaultSize entries: the stored ones first, the rest defaultValue.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        return GetIntArray(key, defaultValue ? 1 : 0, defaultSize).Select(value => value == 1).ToArray();
    }

    public static void SetBoolArray(string key, bool[] values)
    {
        SetIntArray(key, values.Select(value => value ? 1 : 0).ToArray());
    }
}

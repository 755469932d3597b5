/*
 * Wraps PlayerPrefs to store ints, strings and bools. Longs and dates are kept as strings, since
 * PlayerPrefs has no long type.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace VeldaTix.Framework
{
    /// <summary>
    /// The player's saved values, kept in PlayerPrefs.
    /// </summary>
    public static class PersistenceData
    {
        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static long GetLong(string key, long defaultValue = 0)
        {
            long value;
            // A missing key reads as an empty string, which fails to parse, so defaultValue is
            // returned; any other non-number gives it too.
            return long.TryParse(PlayerPrefs.GetString(key, ""), out value) ? value : defaultValue;
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            // Bools are stored as 1 or 0. Any non-zero int reads as true, and the default is
            // mapped the same way.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static DateTime GetDate(string key, DateTime defaultValue)
        {
            long ticks;
            // Dates are stored as tick counts in the invariant culture, and a missing or bad value
            // gives defaultValue. The DateTime Kind isn't stored, so dates read back as
            // Unspecified.
            return long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) ? new DateTime(ticks) : defaultValue;
        }

        public static void SetDate(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, value.Ticks.ToString(CultureInfo.InvariantCulture));
        }

        public static void DeleteKeys(string[] keys)
        {
            foreach (string key in keys)
            {
                PlayerPrefs.DeleteKey(key);
            }
        }

        public static void Save()
        {
            // PlayerPrefs writes to disk on Save or when the application quits; call this to
            // persist at once.
            PlayerPrefs.Save();
        }
    }
}

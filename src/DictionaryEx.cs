/*
 * Extension methods that make Dictionary lookups, inserts and removals tolerate a null dictionary
 * and a missing key. Each method returns a default or false instead of throwing in those cases.
 */
using System.Collections.Generic;

public static class DictionaryEx
{
    /// <summary>
    /// Returns defaultValue both for a null dictionary and for a missing key, so a stored value
    /// equal to the default cannot be told apart from a missing one.
    /// </summary>
    public static T Get<K, T>(this Dictionary<K, T> dict, K key, T defaultValue = default(T))
    {
        if (dict == null)
        {
            return defaultValue;
        }

        if (dict.ContainsKey(key))
        {
            return dict[key];
        }
        else
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// True only when the value was actually inserted; an existing entry is left unchanged.
    /// </summary>
    public static bool AddIfNotExist<K, T>(this Dictionary<K, T> dict, K key, T value)
    {
        if (dict == null)
        {
            return false;
        }

        if (dict.ContainsKey(key))
        {
            return false;
        }

        dict.Add(key, value);

        return true;
    }

    public static void AddRange<K, T>(this Dictionary<K, T> dict,
                                      IEnumerable<KeyValuePair<K, T>> values,
                                      bool isReplace)
    {
        if (dict == null)
        {
            return;
        }

        foreach (KeyValuePair<K, T> kvp in values)
        {
            // Without isReplace, the first value seen for a key wins, including keys repeated
            // within values; with it, the last value wins.
            if (!dict.ContainsKey(kvp.Key) || isReplace)
            {
                dict[kvp.Key] = kvp.Value;
            }
        }
    }

    /// <summary>
    /// True only when the key was present and removed.
    /// </summary>
    public static bool TryRemove<K, T>(this Dictionary<K, T> dict, K key)
    {
        if (dict == null)
        {
            return false;
        }

        if (dict.ContainsKey(key))
        {
            dict.Remove(key);

            return true;
        }

        return false;
    }
}

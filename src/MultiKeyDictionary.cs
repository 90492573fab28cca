/*
 * Stores values under two keys by keeping one inner dictionary per outer key, so callers can write
 * d[a][b].
 */
using System.Collections.Generic;

/// <summary>
/// 可以支持多key访问的Dictionary
/// </summary>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing outer key adds and returns an empty inner dictionary, so this
            // getter does not yield null for an absent key.
            if (!ContainsKey(key))
            {
                this.Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> value;
            this.TryGetValue(key, out value);
            return value;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> v;
        this.TryGetValue(key1, out v);
        // Unlike the indexer, this check adds nothing to the dictionary.
        if (v == null)
        {
            return false;
        }
        else
        {
            return v.ContainsKey(key2);
        }
    }
}

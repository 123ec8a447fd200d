/*
 * A two-level dictionary. The hiding indexer adds an empty inner dictionary on the first read of
 * an outer key, so reading can grow it. The two-key ContainsKey checks both levels without adding
 * anything.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// This hides the base indexer; code holding the base Dictionary type gets the base indexer,
    /// which throws on a missing key.
    /// </summary>
    new public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
            {
                this.Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> _dict;
            this.TryGetValue(key, out _dict);
            return _dict;
        }
    }
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> _dict;
        this.TryGetValue(key1, out _dict);
        if (_dict == null)
            return false;
        else
            return _dict.ContainsKey(key2);
    }
}

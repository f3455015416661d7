/*
 * Wraps a Dictionary and exposes only lookup, membership, add and remove. The indexer is read-only
 * and throws on a missing key, and Add throws on a duplicate key, as Dictionary does.
 */
using System.Collections.Generic;

namespace ScScripts.Common
{
    /// <summary>
    /// A keyed map; a null key throws, as in Dictionary.
    /// </summary>
    public class DictionaryView<TKey, TValue>
    {
        private Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        public TValue this[TKey key]
        {
            get { return items[key]; }
        }

        public bool ContainsKey(TKey key)
        {
            return items.ContainsKey(key);
        }

        public void Add(TKey key, TValue value)
        {
            items.Add(key, value);
        }

        public bool Remove(TKey key)
        {
            return items.Remove(key);
        }
    }
}

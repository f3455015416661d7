/*
 * Wraps a List and exposes only count, indexed read, add and remove; Remove drops the first equal
 * item and returns false when none matches.
 */
using System.Collections.Generic;

namespace ScScripts.Common
{
    /// <summary>
    /// A list kept in insertion order.
    /// </summary>
    public class ListView<T>
    {
        private List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        public bool Remove(T item)
        {
            return items.Remove(item);
        }
    }
}

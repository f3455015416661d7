using System.Collections.Generic;

namespace hs.framework.data
{
    /// <summary>
    /// A bag of named values. GET gives the stored value, or the fallback when the key was never set.
    /// </summary>
    public class DependencyObject
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public object GET(string key, object fallback)
        {
            object value;
            return values.TryGetValue(key, out value) ? value : fallback;
        }

        public void SET(string key, object value)
        {
            values[key] = value;
        }
    }
}

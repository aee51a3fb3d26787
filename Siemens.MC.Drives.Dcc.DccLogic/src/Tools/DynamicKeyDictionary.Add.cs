using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    /// <summary>
    /// The adding members of IDictionary: the entry is stored under the given key and its value is
    /// observed for key changes, like Add(TValue).
    /// </summary>
    internal partial class DynamicKeyDictionary<TKey, TValue>
    {
        /// <inheritdoc/>
        public void Add(TKey key, TValue value)
        {
            this.m_Collection.Add(key, value);
            this.ObserveKeyProvider(value);
        }

        /// <inheritdoc/>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            this.Add(item.Key, item.Value);
        }
    }
}

using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    /// <summary>
    /// This class implements a simple, but dynamically expandable dictionary, which uses the events of it's contained items to update changing keys.
    /// As the key of TValue changes event based, this class can only be provided with items, which support key events.
    /// </summary>
    internal partial class DynamicKeyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
        where TValue : IDynamicKeyProvider<TKey>
    {
        /// <summary>
        /// The wrapped collection providing the core functionality
        /// </summary>
        private readonly IDictionary<TKey, TValue> m_Collection = new Dictionary<TKey, TValue>();

        /// <summary>
        /// Adds the specified key provider value to the internal collection with it's key as index and observes this object for upcoming key changes
        /// </summary>
        /// <param name="keyProviderValue">The key provider value.</param>
        public void Add(TValue keyProviderValue)
        {
            // The item is added before it is observed, so a duplicate key throws ArgumentException
            // with no subscription left behind. The entry is stored under the item's current
            // KeyProperty.
            this.m_Collection.Add(keyProviderValue.KeyProperty, keyProviderValue);
            this.ObserveKeyProvider(keyProviderValue);
        }

        /// <summary>
        /// Handles the observation starting and setting of the key provider value.
        /// </summary>
        /// <param name="keyProviderValue">The key provider value to observe</param>
        private void ObserveKeyProvider(IDynamicKeyProvider<TKey> keyProviderValue)
        {
            // Null values can be stored through the indexer; they are kept but never observed.
            if (keyProviderValue == null)
            {
                return;
            }

            keyProviderValue.KeyChanged += this.OnKeyChanged;
        }

        /// <summary>
        /// Handles the observation ending of the key provider value
        /// </summary>
        /// <param name="keyProviderValue">The key provider value to stop observing</param>
        private void StopObservingKeyProvider(IDynamicKeyProvider<TKey> keyProviderValue)
        {
            if (keyProviderValue == null)
            {
                return;
            }

            keyProviderValue.KeyChanged -= this.OnKeyChanged;
        }
        
        /// <summary>
        /// Delegation method for the event 'OnKeyChanged', implemented by and dependent on type TValue
        /// </summary>
        /// <param name="senderObject">The sender object.</param>
        /// <param name="oldKey">The old key.</param>
        private void OnKeyChanged(object senderObject, TKey oldKey)
        {
            // Only items of type TValue subscribe here, so any other sender means a subscription
            // made elsewhere.
            if (senderObject is TValue)
            {
                TValue senderValue = (TValue)senderObject;
                // The inner dictionary is used directly so the item stays subscribed while it
                // moves. If the old key is no longer present, the change is ignored and the item
                // is not re-added.
                if (this.m_Collection.Remove(oldKey))
                {
                    // An item already held under the new key is replaced, so it stops being observed.
                    TValue displacedValue;
                    if (this.m_Collection.TryGetValue(senderValue.KeyProperty, out displacedValue))
                    {
                        this.StopObservingKeyProvider(displacedValue);
                    }

                    // The indexer writes the item under its new key, replacing any entry already
                    // held there instead of throwing.
                    this.m_Collection[senderValue.KeyProperty] = senderValue;
                }
            }
            else
            {
                throw new ArgumentException("Invalid sender of OnKeyChangedevent! Wrong private subscription?", "senderObject");
            }
        }

        #region IDictionary members

        /// <inheritdoc/>
        public TValue this[TKey key]
        {
            get
            {
                return this.m_Collection[key];
            }

            set
            {
                // unsubscribe former value in dict
                TValue formerValue;                
                // Unsubscribing the former value first means assigning the same item again leaves
                // it subscribed exactly once.
                if (this.m_Collection.TryGetValue(key, out formerValue))
                {
                    this.StopObservingKeyProvider(formerValue);
                }

                // set new value to dict
                this.m_Collection[key] = value;
                this.ObserveKeyProvider(value);
            }
        }

        /// <inheritdoc/>
        public bool Remove(TKey key)
        {
            TValue itemToRemove;
            // The item is looked up first because only the removed value can be unsubscribed.
            if (this.m_Collection.TryGetValue(key, out itemToRemove))
            {
                if (this.m_Collection.Remove(key))
                {
                    this.StopObservingKeyProvider(itemToRemove);                    
                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when both key and value match the stored pair.
            bool removed = this.m_Collection.Remove(item);
            if (removed)
            {
                this.StopObservingKeyProvider(item.Value);
            }

            return removed;
        }

        /// <inheritdoc/>
        public void Clear()
        {
            // Every item is unsubscribed before clearing, so cleared items no longer move entries
            // in this dictionary.
            foreach (TValue item in this.m_Collection.Values)
            {
                this.StopObservingKeyProvider(item);
            }

            this.m_Collection.Clear();
        }

        /// <inheritdoc/>
        public ICollection<TKey> Keys
        {
            get { return this.m_Collection.Keys; }
        }

        /// <inheritdoc/>
        public ICollection<TValue> Values
        {
            get { return this.m_Collection.Values; }
        }

        /// <inheritdoc/>
        public int Count
        {
            get { return this.m_Collection.Count; }
        }

        /// <inheritdoc/>
        public bool IsReadOnly
        {
            get { return this.m_Collection.IsReadOnly; }
        }

        /// <inheritdoc/>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return this.m_Collection.Contains(item);
        }

        /// <inheritdoc/>
        public bool ContainsKey(TKey key)
        {
            return this.m_Collection.ContainsKey(key);
        }

        /// <inheritdoc/>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            this.m_Collection.CopyTo(array, arrayIndex);
        }

        /// <inheritdoc/>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // A key change during enumeration modifies the inner dictionary, so the enumerator
            // then throws InvalidOperationException.
            return this.m_Collection.GetEnumerator();
        }

        /// <inheritdoc/>
        public bool TryGetValue(TKey key, out TValue value)
        {
            return this.m_Collection.TryGetValue(key, out value);
        }

        /// <inheritdoc/>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.m_Collection.GetEnumerator();
        }
        #endregion
    }
}

/*
 * Provides a thread-safe set by storing each item as a key of a ConcurrentDictionary whose byte
 * values carry no meaning. Every ICollection member forwards to that dictionary, so membership,
 * count and removal follow its key equality and concurrency behaviour.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    public class ConcurrentSet<T> : ICollection<T>
    {
        private const byte s_Nothing = 0;

        private readonly ConcurrentDictionary<T, byte> m_ConcurrentDictionary = new ConcurrentDictionary<T, byte>();

        public int Count => m_ConcurrentDictionary.Count;

        public bool IsReadOnly => false;

        public void Add(T item)
        {
            // GetOrAdd leaves an existing key untouched, so adding a duplicate is silently ignored
            // instead of throwing.
            m_ConcurrentDictionary.GetOrAdd(item, s_Nothing);
        }

        public void Clear()
        {
            m_ConcurrentDictionary.Clear();
        }

        public bool Contains(T item)
        {
            return m_ConcurrentDictionary.ContainsKey(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_ConcurrentDictionary.Keys.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_ConcurrentDictionary.Keys.GetEnumerator();
        }

        public bool Remove(T item)
        {
            // The removed byte value is discarded; only whether a key was actually removed is
            // reported.
            return m_ConcurrentDictionary.TryRemove(item, out _);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_ConcurrentDictionary.Keys.GetEnumerator();
        }
    }
}

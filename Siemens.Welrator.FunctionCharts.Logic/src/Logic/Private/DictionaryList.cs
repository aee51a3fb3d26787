/*
 * Implements IDictionary on top of a List of key/value pairs. Every lookup scans linearly with
 * IEquatable.Equals and returns the first match, and entries keep their insertion order. The
 * IDictionary Add overload and the list constructors accept duplicate keys, while the indexer
 * setter replaces the first match in place. Keys and Values are read-only views built on each
 * access, and they reflect later changes to the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Implementation of IDictionary which is a subclass of List&lt;KeyValuePair&lt;TKey, TValue&gt;&gt;.
	/// </summary>
	internal class DictionaryList<TKey, TValue> : List<KeyValuePair<TKey, TValue>>,
		IDictionary<TKey, TValue> where TKey : IEquatable<TKey>
	{
		public DictionaryList()
		{
		}

		public DictionaryList(int capacity)
			: base(capacity)
		{
		}

		public DictionaryList(IEnumerable<KeyValuePair<TKey, TValue>> collection)
			: base(collection)
		{
		}

		#region IDictionary

		/// <summary>
		/// Returns default(TValue) for an absent key instead of throwing, so a stored default
		/// cannot be told apart from a missing key.
		/// </summary>
		public TValue GetValue(TKey key)
		{
			int i = FindEntry(key);
			return i < 0 ? default(TValue) : this[i].Value;
		}

		/// <summary>
		/// Appends without checking for an existing key, so a duplicate stays hidden behind the
		/// first match.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			Add(new KeyValuePair<TKey, TValue>(key, value));
		}

		public bool ContainsKey(TKey key)
		{
			return FindEntry(key) >= 0;
		}

		/// <summary>
		/// A fresh wrapper on each call that reads the live list.
		/// </summary>
		public ICollection<TKey> Keys => new KeyCollection( this);

		public bool Remove(TKey key)
		{
			int i = FindEntry(key);
			if (i < 0)
				return false;

			// Removes only the first matching entry, so a later duplicate becomes visible to
			// lookups.
			RemoveAt(i);
			return true;
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			int i = FindEntry(key);
			if (i < 0)
			{
				value = default(TValue);
				return false;
			}

			value = this[i].Value;
			return true;
		}

		public ICollection<TValue> Values => new ValueCollection(this);

		/// <summary>
		/// The getter throws KeyNotFoundException for an absent key.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				int i = FindEntry(key);
				if (i < 0)
					throw new KeyNotFoundException();

				return this[i].Value;
			}
			// Overwrites the first match at its current index, keeping the order, or appends when
			// the key is absent.
			set
			{
				int i = FindEntry(key);
				if (i < 0)
				{
					Add(new KeyValuePair<TKey, TValue>(key, value));
					return;
				}

				this[i] = new KeyValuePair<TKey, TValue>(key, value);
			}
		}

		/// <summary>
		/// Returns the index of the first equal key or -1. A null reference key throws
		/// ArgumentNullException, and value-type keys never take that branch.
		/// </summary>
		private int FindEntry(TKey key)
		{
			if (key == null)
				throw new ArgumentNullException( "key");

			for (int i = 0; i < this.Count; i++)
			{
				if (key.Equals(this[i].Key))
					return i;
			}

			return -1;
		}
		#endregion IDictionary

		#region Inner classes

		/// <summary>
		/// A read-only live view. Every mutating member throws NotSupportedException, and Contains
		/// uses the same linear key search.
		/// </summary>
		private sealed class KeyCollection : ICollection<TKey>
		{
			public KeyCollection(DictionaryList<TKey, TValue> dictionaryList)
			{
				m_DictionaryList = dictionaryList;
			}

			void ICollection<TKey>.Add(TKey item)
			{
				throw new NotSupportedException("The collection is read-only");
			}

			void ICollection<TKey>.Clear()
			{
				throw new NotSupportedException("The collection is read-only");
			}

			bool ICollection<TKey>.Contains(TKey item)
			{
				return m_DictionaryList.ContainsKey(item);
			}

			void ICollection<TKey>.CopyTo(TKey[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");

				// The whole list must fit. With Count 3 and an array length of 5, arrayIndex may
				// range from 0 to 2.
				if (arrayIndex < 0 || arrayIndex + m_DictionaryList.Count > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");

				for (int i = 0; i < m_DictionaryList.Count; i++)
					array[arrayIndex++] = m_DictionaryList[i].Key;
			}

			int ICollection<TKey>.Count => m_DictionaryList.Count;

			bool ICollection<TKey>.IsReadOnly => true;

			bool ICollection<TKey>.Remove(TKey item)
			{
				throw new NotSupportedException("The collection is read-only");
			}

			IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator()
			{
				foreach (KeyValuePair<TKey, TValue> pair in m_DictionaryList)
					yield return pair.Key;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<TKey>)this).GetEnumerator();
			}

			private readonly DictionaryList<TKey, TValue> m_DictionaryList;
		}

		private sealed class ValueCollection : ICollection<TValue>
		{
			public ValueCollection(DictionaryList<TKey, TValue> dictionaryList)
			{
				m_DictionaryList = dictionaryList;
			}

			void ICollection<TValue>.Add(TValue item)
			{
				throw new NotSupportedException("The collection is read-only");
			}

			void ICollection<TValue>.Clear()
			{
				throw new NotSupportedException("The collection is read-only");
			}

			/// <summary>
			/// Uses static object.Equals, so a null item matches stored null values without
			/// throwing.
			/// </summary>
			bool ICollection<TValue>.Contains(TValue item)
			{
				for (int i = 0; i < m_DictionaryList.Count; i++)
				{
					if (Equals(m_DictionaryList[i].Value, item))
						return true;
				}

				return false;
			}

			void ICollection<TValue>.CopyTo(TValue[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");

				if (arrayIndex < 0 || arrayIndex + m_DictionaryList.Count > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");

				for (int i = 0; i < m_DictionaryList.Count; i++)
					array[arrayIndex++] = m_DictionaryList[i].Value;
			}

			int ICollection<TValue>.Count => m_DictionaryList.Count;

			bool ICollection<TValue>.IsReadOnly => true;

			bool ICollection<TValue>.Remove(TValue item)
			{
				throw new NotSupportedException("The collection is read-only");
			}

			IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
			{
				foreach (KeyValuePair<TKey, TValue> pair in m_DictionaryList)
					yield return pair.Value;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<TValue>)this).GetEnumerator();
			}

			private readonly DictionaryList<TKey, TValue> m_DictionaryList;
		}

		#endregion  Inner classes
	}
}

/*
 * Presents an ICollection<S> as a read-only ICollection<T> without copying it. Reads go straight
 * to the source, so later changes to the source show through, and Add, Clear and Remove throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.MicroFrame.Util;

namespace Siemens.Automation.MicroFrame
{
    [DebuggerDisplay("Count = {Count}")]
    internal sealed class InterfaceCollection<T, S>: ICollection<T>
        where T : class
        where S : class, T
    {
        #region Construction

        public InterfaceCollection(ICollection<S> source)
        {
            m_Source = source;
        }

        #endregion

        #region ICollection<T>
        
        public void Add(T item)
        {
            throw ReadOnlyException();
        }

        public void Clear()
        {
            throw ReadOnlyException();
        }

        public bool Contains(T item)
        {
            // An item that is not an S is looked up as null.
            S sItem = item as S;
            return m_Source.Contains(sItem);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Tools.CheckNonNull(array, "array");
            // Room is checked before copying: with Count 3 and an array of length 5, arrayIndex 2
            // passes, while arrayIndex 3 fails because 3 + 3 > 5.
            if (arrayIndex < 0 || arrayIndex + m_Source.Count > array.Length)
                throw new ArgumentOutOfRangeException("arrayIndex");
            foreach (T item in this)
                array[arrayIndex++] = item;
        }

        public int Count
        {
            get { return m_Source.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(T item)
        {
            throw ReadOnlyException();
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The source's IEnumerator<S> is returned as IEnumerator<T> through interface
            // covariance, which the S : T constraint allows.
            return m_Source.GetEnumerator();
        }

        #endregion

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Private
        
        private static Exception ReadOnlyException()
        {
            return new NotSupportedException("The collection is read-only");
        }

        private readonly ICollection<S> m_Source;
        
        #endregion
    }
}

/*
 * Compares objects by a key projected through the given delegate, using the default equality
 * comparer of the key type; the hash is the key's own hash, so a null key makes GetHashCode throw
 * while Equals accepts it.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    internal class DelegateEqualityComparer<TObject, TValue> : IEqualityComparer<TObject>
    {
        private readonly Func<TObject, TValue> m_Delegate;

        public DelegateEqualityComparer(Func<TObject, TValue> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            m_Delegate = func;
        }

        bool IEqualityComparer<TObject>.Equals(TObject x, TObject y)
        {
            return EqualityComparer<TValue>.Default.Equals(m_Delegate(x), m_Delegate(y));
        }

        int IEqualityComparer<TObject>.GetHashCode(TObject obj)
        {
            return m_Delegate(obj).GetHashCode();
        }
    }
}

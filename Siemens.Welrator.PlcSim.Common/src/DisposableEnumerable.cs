/*
 * Wraps a sequence of disposable items so that one using statement disposes every item, while
 * enumeration goes straight to the wrapped sequence. AsDisposable is the extension shorthand for
 * the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.Common
{
    public class DisposableEnumerable<T> : IEnumerable<T>, IDisposable where T : IDisposable
    {
        private readonly IEnumerable<T> Wrapped;

        public void Dispose()
        {
            // Items are disposed one by one, in the order the wrapped sequence yields them.
            foreach (var value in Wrapped)
            {
                value.Dispose();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Wrapped.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Wrapped.GetEnumerator();
        }

        public DisposableEnumerable(IEnumerable<T> wrapped)
        {
            Wrapped = wrapped;
        }
    }

    public static class EnumerableDisposableExtension
    {
        public static DisposableEnumerable<T> AsDisposable<T>(this IEnumerable<T> enumerable) where T : IDisposable
        {
            return new DisposableEnumerable<T>(enumerable);
        }
    }
}

/*
 * Base class for push-based values that remember their last value and start or stop an underlying
 * source as observers come and go. Derived classes override the parameterless Subscribe and
 * Unsubscribe hooks, which run when the first observer arrives and when the last one leaves, and
 * call Notify to publish a value to all observers.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.Common
{
    public abstract class Observable<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> Observers = new List<IObserver<T>>();

        protected Observable(T initialValue = default(T))
        {
            LastValue = initialValue;
        }

        public T LastValue { get; protected set; }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // The hook runs before the observer is added, so a Notify from inside it only updates
            // LastValue.
            if (Observers.Count == 0)
            {
                Subscribe();
            }

            Observers.Add(observer);
            // Disposing the handle a second time does nothing, because DisposeWrapper runs its
            // action once.
            return new DisposeWrapper(() => { Unsubscribe(observer); });
        }

        protected virtual void Subscribe()
        {
        }

        private void Unsubscribe(IObserver<T> observer)
        {
            Observers.Remove(observer);
            if (Observers.Count == 0)
            {
                Unsubscribe();
            }
        }

        protected virtual void Unsubscribe()
        {
        }

        protected void Notify(T value)
        {
            LastValue = value;
            // Loops over a snapshot so observers may subscribe or unsubscribe from inside OnNext
            // without disturbing the loop.
            foreach (IObserver<T> observer in Observers.ToArray())
            {
                observer.OnNext(value);
            }
        }
    }
}

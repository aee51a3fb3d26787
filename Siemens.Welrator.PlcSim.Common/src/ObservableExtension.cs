/*
 * Lets callers subscribe to any IObservable with plain delegates instead of an IObserver
 * implementation. The extension wraps the delegates in a private observer and returns the source's
 * own subscription handle unchanged.
 */
using System;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class ObservableExtension
    {
        /// <summary>
        /// Completion and error handlers are optional; if one is left null, that notification is
        /// dropped.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> handleUpdate, Action handleCompletion = null, Action<Exception> handleError = null)
        {
            var observer = new Observer<T>(handleUpdate, handleCompletion, handleError);
            return source.Subscribe(observer);
        }

        private class Observer<T>: System.IObserver<T>
        {
            private readonly Action HandleCompletion;
            private readonly Action<Exception> HandleError;
            private readonly Action<T> HandleUpdate;

            public Observer(Action<T> handleUpdate, Action handleCompletion, Action<Exception> handleError)
            {
                HandleUpdate = handleUpdate;
                HandleCompletion = handleCompletion;
                HandleError = handleError;
            }

            /// <summary>
            /// Each callback is null-checked, so even a null handleUpdate is accepted and simply
            /// ignores values.
            /// </summary>
            public void OnNext(T value)
            {
                HandleUpdate?.Invoke(value);
            }

            public void OnError(Exception error)
            {
                HandleError?.Invoke(error);
            }

            public void OnCompleted()
            {
                HandleCompletion?.Invoke();
            }
        }
    }
}

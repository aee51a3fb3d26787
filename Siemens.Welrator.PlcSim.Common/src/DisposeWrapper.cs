/*
 * Turns an action into an IDisposable that runs the action at most once, however often Dispose is
 * called. NoOp is a shared instance whose action does nothing.
 */
using System;

namespace Siemens.Welrator.PlcSim.Common
{
    public class DisposeWrapper : IDisposable
    {
        public static readonly IDisposable NoOp = new DisposeWrapper(() => { });
        private readonly Action OnDispose;
        private bool Disposed;

        public DisposeWrapper(Action onDispose)
        {
            OnDispose = onDispose;
        }

        public void Dispose()
        {
            if (Disposed)
            {
                return;
            }

            // The flag is set before the action runs, so an action that throws is not run again.
            Disposed = true;
            OnDispose();
        }
    }
}

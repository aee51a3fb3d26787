using System;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.BL.VariableService
{
    /// <summary>
    /// Describes the addresses modified since the last event together with their new values
    /// </summary>
    public struct ModificationEvent
    {
        /// <summary>
        /// The modified addresses and their values
        /// </summary>
        public readonly IReadOnlyDictionary<Address, byte[]> Changes;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModificationEvent"/> struct.
        /// </summary>
        /// <param name="changes">The modified addresses and their values</param>
        public ModificationEvent(Dictionary<Address, byte[]> changes)
            : this()
        {
            // The dictionary is kept by reference, so every observer sees the same instance and
            // the caller must not change it after notifying.
            Changes = changes;
        }
    }

    /// <summary>
    /// The event FROMLL->WEC signals a modification of one or more addresses. Also external modifications are recorded
    /// </summary>
    [UsedImplicitly]
    public class ModificationEventSource : IObservable<ModificationEvent>
    {
        private readonly List<IObserver<ModificationEvent>> Observers = new List<IObserver<ModificationEvent>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ModificationEventSource"/> class.
        /// </summary>
        public ModificationEventSource()
        {
            this.RegisterSingleton();
        }

        /// <summary>
        /// Subscribes for modifications
        /// </summary>
        /// <param name="observer">Observer to be subscribed</param>
        /// <returns>The observer itself</returns>
        public IDisposable Subscribe([NotNull] IObserver<ModificationEvent> observer)
        {
            lock (Observers)
            {
                // Duplicates are allowed: subscribing the same observer twice delivers each event
                // twice, and each returned handle removes one entry.
                Observers.Add(observer);
            }

            return new DisposeWrapper(() =>
            {
                lock (Observers)
                {
                    Observers.Remove(observer);
                }
            });
        }

        /// <summary>
        /// Notify function
        /// </summary>
        /// <param name="modification">Array of modified addresses since last event</param>
        internal void Notify([NotNull] Dictionary<Address, byte[]> modification)
        {
            var eventdata = new ModificationEvent(modification);
            IObserver<ModificationEvent>[] observers;
            // Take a snapshot under the lock and call observers outside it, so OnNext may
            // subscribe or unsubscribe without deadlock or a modified-collection error. An
            // observer removed during delivery can still receive the current event.
            lock (Observers)
            {
                observers = Observers.ToArray();
            }

            foreach (IObserver<ModificationEvent> observer in observers)
            {
                // An exception from OnNext stops delivery to the remaining observers and reaches
                // the caller of Notify.
                observer.OnNext(eventdata);
            }
        }
    }

    /// <summary>
    /// Implements a simple monitor result
    /// </summary>
    public class MonitorResult
    {
        /// <summary>
        /// Gets the validity of the monitored value, it will have a value of OmsBlob.SecondaryrResultOk if it is valid
        /// </summary>
        public byte Validity { get; private set; }

        /// <summary>
        /// Gets the monitored value, it will be null if the request failed.
        /// </summary>
        public byte[] Value { get; private set; }

        internal MonitorResult(byte[] value, byte validity)
        {
            // The array is kept by reference, not copied.
            Value = value;
            Validity = validity;
        }
    }
}

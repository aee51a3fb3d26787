// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob (jobs on the main thread or in the background, cyclic reading).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Notification;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob
{
    /// <summary>Where a continuation runs.</summary>
    public enum ThreadContext
    {
        UserInterface,
        Background,
    }

    /// <summary>How often a cyclic read is repeated.</summary>
    public enum Cycle
    {
        Critical,
        NonCritical,
    }

    /// <summary>
    /// A job whose result the caller waits for. "In main" work runs on the main thread: there is no
    /// separate UI dispatcher here, so it runs on the calling thread.
    /// </summary>
    public class DccSyncJob<T>
    {
        private readonly Task<T> m_Task;

        public DccSyncJob(Func<T> work, string name = "")
        {
            if (work == null)
            {
                throw new ArgumentNullException(nameof(work));
            }

            Name = name ?? string.Empty;
            m_Task = Task.Run(work);
        }

        public string Name { get; }

        /// <summary>Blocks until the job has finished.</summary>
        public T Result => m_Task.Result;

        public bool Wait(int millisecondsTimeout) => m_Task.Wait(millisecondsTimeout);

        public static void ExecuteActionInMain(Action action, string name = "")
        {
            (action ?? throw new ArgumentNullException(nameof(action)))();
        }

        public static T ExecuteFuncInMain(Func<T> func, string name = "")
        {
            return (func ?? throw new ArgumentNullException(nameof(func)))();
        }
    }

    /// <summary>Fire-and-forget jobs.</summary>
    public static class DccAsyncJob
    {
        /// <summary>Queues the action for the main thread (here: the thread pool, as there is no UI dispatcher).</summary>
        public static Task ExecuteAsyncActionInMain(Action action, string name = "")
        {
            return Task.Run(action ?? throw new ArgumentNullException(nameof(action)));
        }

        public static Task StartNew(Action action, string name = "")
        {
            return Task.Run(action ?? throw new ArgumentNullException(nameof(action)));
        }
    }

    /// <summary>A background job with a continuation; started explicitly.</summary>
    public class DccAsyncJob<T> : IDisposable
    {
        private readonly Task<T> m_Task;
        private readonly List<Action> m_Continuations = new List<Action>();

        public DccAsyncJob(Func<T> work, string name = "")
        {
            if (work == null)
            {
                throw new ArgumentNullException(nameof(work));
            }

            Name = name ?? string.Empty;
            m_Task = new Task<T>(work);
        }

        public string Name { get; }

        public T Result => m_Task.Result;

        public void ContinueWith(Action continuation, ThreadContext threadContext)
        {
            if (continuation == null)
            {
                throw new ArgumentNullException(nameof(continuation));
            }

            m_Task.ContinueWith(_ => continuation(), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public void Start()
        {
            m_Task.Start();
        }

        public bool Wait(int millisecondsTimeout) => m_Task.Wait(millisecondsTimeout);

        public void Dispose()
        {
            if (m_Task.IsCompleted)
            {
                m_Task.Dispose();
            }
        }
    }

    /// <summary>Parameter values read in one cycle, by parameter number.</summary>
    public class DccParameterReadResults
    {
        public DccParameterReadResults(IDictionary<ushort, object> readResults, DateTime timeStamp)
        {
            ReadResults = readResults ?? new Dictionary<ushort, object>();
            TimeStamp = timeStamp;
        }

        public IDictionary<ushort, object> ReadResults { get; }

        public DateTime TimeStamp { get; }
    }

    /// <summary>A pin to read online, with the data type its value has.</summary>
    public class DccTypedPinAddress : IEquatable<DccTypedPinAddress>
    {
        public DccTypedPinAddress(uint chartId, uint blockId, uint pinId, acxdatatype dataType)
        {
            ChartId = chartId;
            BlockId = blockId;
            PinId = pinId;
            DataType = dataType;
        }

        public uint ChartId { get; }

        public uint BlockId { get; }

        public uint PinId { get; }

        public acxdatatype DataType { get; }

        public bool Equals(DccTypedPinAddress other)
        {
            return other != null && ChartId == other.ChartId && BlockId == other.BlockId && PinId == other.PinId && DataType == other.DataType;
        }

        public override bool Equals(object obj) => Equals(obj as DccTypedPinAddress);

        public override int GetHashCode() => (int)((ChartId << 20) ^ (BlockId << 8) ^ PinId) ^ (int)DataType;
    }

    /// <summary>Pin values read in one cycle, by pin.</summary>
    public class OnlineDccPinValueCollection
    {
        public OnlineDccPinValueCollection(IDictionary<DccTypedPinAddress, object> readResults, DateTime timeStamp)
        {
            ReadResults = readResults ?? new Dictionary<DccTypedPinAddress, object>();
            TimeStamp = timeStamp;
        }

        public IDictionary<DccTypedPinAddress, object> ReadResults { get; }

        public DateTime TimeStamp { get; }
    }

    /// <summary>Reads pin values of the charts cyclically while online.</summary>
    public interface IOnlineDccPinReader : IDisposable
    {
        void Start(Action<OnlineDccPinValueCollection> callback);

        void Stop();

        void ModifyTracedPins(IEnumerable<DccTypedPinAddress> addedPins, IEnumerable<DccTypedPinAddress> removedPins);
    }

    /// <summary>
    /// Registers parameters of a drive object for cyclic reading; the handler gets the changes the
    /// host's notification broker of that drive object announces for them.
    /// </summary>
    public class DccRegisterCyclicParameterReader
    {
        private readonly ICoreObject m_DriveObject;
        private IDisposable m_Registration;

        public DccRegisterCyclicParameterReader(ICoreObject driveObject)
        {
            m_DriveObject = driveObject ?? throw new ArgumentNullException(nameof(driveObject));
        }

        public void RegisterParametersForCyclicRead(IEnumerable<DccParameterIdentifier> parameters, Cycle cycle,
            EventHandler<DccNotificationSubscriptionEventArgs> parametersChanged)
        {
            UnregisterCyclicRead();
            m_Registration = DccCyclicReadRegistry.Register(m_DriveObject, new List<DccParameterIdentifier>(parameters ?? new DccParameterIdentifier[0]), cycle,
                parametersChanged ?? throw new ArgumentNullException(nameof(parametersChanged)));
        }

        public void UnregisterCyclicRead()
        {
            m_Registration?.Dispose();
            m_Registration = null;
        }
    }

    /// <summary>
    /// The host's table of cyclic reads: the host reports read values per drive object, and each
    /// registration whose parameters changed is notified.
    /// </summary>
    public static class DccCyclicReadRegistry
    {
        private sealed class Registration : IDisposable
        {
            internal ICoreObject DriveObject;
            internal List<DccParameterIdentifier> Parameters;
            internal Cycle Cycle;
            internal EventHandler<DccNotificationSubscriptionEventArgs> Handler;

            public void Dispose()
            {
                lock (s_Registrations)
                {
                    s_Registrations.Remove(this);
                }
            }
        }

        private static readonly List<Registration> s_Registrations = new List<Registration>();

        internal static IDisposable Register(ICoreObject driveObject, List<DccParameterIdentifier> parameters, Cycle cycle,
            EventHandler<DccNotificationSubscriptionEventArgs> handler)
        {
            var registration = new Registration { DriveObject = driveObject, Parameters = parameters, Cycle = cycle, Handler = handler };
            lock (s_Registrations)
            {
                s_Registrations.Add(registration);
            }

            return registration;
        }

        /// <summary>Reports changed parameter values of a drive object to the registrations that read them.</summary>
        public static void ReportChangedParameters(ICoreObject driveObject, IEnumerable<DccParameterIdentifier> changedParameters)
        {
            var changed = new HashSet<DccParameterIdentifier>(changedParameters ?? new DccParameterIdentifier[0]);
            List<Registration> registrations;
            lock (s_Registrations)
            {
                registrations = s_Registrations.FindAll(r => ReferenceEquals(r.DriveObject, driveObject));
            }

            foreach (Registration registration in registrations)
            {
                var affected = registration.Parameters.FindAll(changed.Contains);
                if (affected.Count > 0)
                {
                    registration.Handler(driveObject,
                        new DccNotificationSubscriptionEventArgs(DccAcxNotificationType.OnParameterValueChanged, affected, null));
                }
            }
        }
    }
}

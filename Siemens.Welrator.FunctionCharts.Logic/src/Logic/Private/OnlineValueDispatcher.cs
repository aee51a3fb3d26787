/*
 * Keeps a set of online value listeners and, while an online target is connected, maps each
 * listener to a read address on an AsyncCyclicReader. The reader's result batches are buffered
 * under a lock on the listener list and handed to the ISynchronizeInvoke thread. There they are
 * grouped per address, sorted by timestamp and passed to that address's listeners. The newest
 * result per address is kept so late listeners get it at once, and a one-second Forms timer
 * reports results older than their valid time as timeouts. Connection state changes create or tear
 * down the reader, and Commit flushes changes scheduled without autoCommit.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Siemens.Automation.Basics.Collections.Generic;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


    internal sealed class OnlineValueDispatcher : IDisposable
    {
        #region Constants

        /// <summary>
        /// Once 50000 results are waiting for delivery, the oldest PurgeCount of them are dropped
        /// before the next batch is added, so an unresponsive UI thread cannot grow the buffer
        /// without bound.
        /// </summary>
        private const int BufferSize = 50000;
        private const int PurgeCount = 5000;

        #endregion Constants



        #region Fields

        private readonly OnlineTargetProxy       m_OnlineTargetProxy;
        private readonly OnlineCycleType         m_CycleType;
        private readonly List<IOnlineValueListener> m_Listeners;
        private readonly ISynchronizeInvoke      m_ThreadSynchronizer;
        private          AsyncCyclicReader       m_CyclicReader;
        /// <summary>
        /// Maps each resolved read address to the listeners sharing it. It exists only while a
        /// reader exists and is null offline. An address whose last listener left keeps its empty
        /// entry until the reader reports the removal.
        /// </summary>
        private          Dictionary<IOnlineAddress, ListenerList> m_AddressDictionary;
        private          System.Windows.Forms.Timer       m_Watchdog;
        /// <summary>
        /// Shared between the reader callback and the synchronizer thread, and only touched under
        /// the lock on m_Listeners. Null means no delivery is currently queued.
        /// </summary>
        private          PEArray<IOnlineValueResult>      m_PendingResults;

        #endregion Fields



        #region Properties

        public bool IsEmpty
        {
            get { return m_Listeners.Count == 0; }
        }

        #endregion Properties



        public OnlineValueDispatcher(OnlineTargetProxy onlineTargetProxy, OnlineCycleType cycleType, ISynchronizeInvoke threadSynchronizer)
        {
            m_OnlineTargetProxy  = onlineTargetProxy;
            m_CycleType          = cycleType;
            m_Listeners          = new List<IOnlineValueListener>(40);  // initial capacity sufficient for typical diagram complexity
            m_ThreadSynchronizer = threadSynchronizer;                  // no need to initialize the following fields on demand because there must be at least one listener (this class will be instantiated on demand only)
        }



        /// <summary>
        /// Duplicate listeners are ignored. While offline the listener is only remembered and gets
        /// registered when the connection goes online. autoCommit is passed through to the reader's
        /// ScheduleAdd.
        /// </summary>
        public void Add(IOnlineValueListener listener, bool autoCommit)
        {
            if (!m_Listeners.Contains(listener))
            {
                m_Listeners.Add(listener);
                Tracer.OnlineDebug.Active?.LogFormat($"OnlineValueListener added for {listener.OnlineValueIdentifier.DomainObject}; New count={m_Listeners.Count}");

                if (m_CyclicReader != null && m_OnlineTargetProxy.OnlineTarget != null)
                {
                    RegisterOnline(listener, autoCommit);
                }
            }
        }


        /// <summary>
        /// Unregisters from the reader only while online; offline, the listener is just dropped
        /// from the list.
        /// </summary>
        public void Remove(IOnlineValueListener listener, bool autoCommit)
        {
            if (m_Listeners.Remove(listener))
            {
                Tracer.OnlineDebug.Active?.LogFormat($"OnlineValueListener removed for {listener.OnlineValueIdentifier.DomainObject}; New count={m_Listeners.Count}");

                if (m_CyclicReader != null && m_OnlineTargetProxy.OnlineTarget != null)
                {
                    UnregisterOnline(listener, autoCommit);
                }
            }
        }


        /// <summary>
        /// Does nothing while offline, because no reader exists to hold scheduled changes.
        /// </summary>
        public void Commit()
        {
            if (m_CyclicReader != null)
            {
                m_CyclicReader.Commit();
            }
        }


        /// <summary>
        /// IsOnline builds the reader once and ignores repeats while it exists. Every other state
        /// tears the reader down.
        /// </summary>
        public void OnConnectionStateChanged(ConnectionState connectionState)
        {
            if (connectionState == ConnectionState.IsOnline)
            {
                if (m_CyclicReader == null && m_OnlineTargetProxy.OnlineTarget != null)
                {
                    // The callback reads these fields under the same lock, so they are swapped
                    // together.
                    lock (m_Listeners)
                    {
                        m_AddressDictionary = new Dictionary<IOnlineAddress, ListenerList>(m_Listeners.Count);
                        m_PendingResults    = null;
                        m_CyclicReader      = new AsyncCyclicReader(m_OnlineTargetProxy.OnlineTarget, m_CycleType, CyclicReaderCallback, OnOnlineAddressRemoved);
                    }

                    foreach (IOnlineValueListener listener in m_Listeners)
                    {
                        // Registers without autoCommit so the single Commit below applies all
                        // additions as one batch.
                        RegisterOnline(listener, false);
                    }

                    m_CyclicReader.Commit();
                }
            }
            else
            {
                if (m_Watchdog != null)
                {
                    m_Watchdog.Dispose();
                    m_Watchdog = null;
                }

                if (m_CyclicReader != null)
                {
                    // The reader is disposed before the shared fields are cleared under the lock,
                    // and listeners are told GoneOffline only if a reader had existed.
                    m_CyclicReader.Dispose();

                    lock (m_Listeners)
                    {
                        m_CyclicReader       = null;
                        m_PendingResults     = null;
                        m_AddressDictionary  = null;
                    }

                    foreach (IOnlineValueListener listener in m_Listeners)
                    {
                        listener.GoneOffline();
                    }
                }
            }
        }


        public void Dispose()
        {
            // Automatic is not IsOnline, so this takes the teardown path.
            OnConnectionStateChanged(ConnectionState.Automatic);
        }



        /// <summary>
        /// A deleted or missing domain object, or an address the target cannot resolve, leaves the
        /// listener unregistered and not GoneOnline.
        /// </summary>
        private void RegisterOnline(IOnlineValueListener listener, bool autoCommit)
        {
            IDomainObject domainObject = listener.OnlineValueIdentifier.DomainObject;

            if (domainObject == null || domainObject.IsDeleted)
            {
                return;
            }

            IOnlineAddress onlineAddress = m_OnlineTargetProxy.OnlineTarget.GetOnlineReadAddress(listener.OnlineValueIdentifier);

            if (onlineAddress == null)
            {
                return;
            }

            ListenerList listenerList;

            if (!m_AddressDictionary.TryGetValue(onlineAddress, out listenerList))
            {
                listenerList                   = new ListenerList();
                m_AddressDictionary[onlineAddress] = listenerList;
            }

            // Only the first listener of an address schedules a read; later ones share the
            // existing cyclic read.
            if (listenerList.Count == 0)
            {
                m_CyclicReader.ScheduleAdd(onlineAddress, autoCommit);
            }

            listenerList.Add(listener);
            listener.GoneOnline();   // give listener a chance to prepare

            // provide last known result
            // avoids latency effect due to initial wait for next cycle
            if (listenerList.LastResult != null)
            {
                listener.OnOnlineValuesUpdated(new IOnlineValueResult[] { listenerList.LastResult });
            }
        }


        private void UnregisterOnline(IOnlineValueListener listener, bool autoCommit)
        {
            // Stops at the first list containing the listener, so each listener is expected under
            // one address. GoneOffline is called even when it was never registered.
            foreach (KeyValuePair<IOnlineAddress, ListenerList> kvp in m_AddressDictionary)
            {
                ListenerList listenerList = kvp.Value;

                if (listenerList.Remove(listener))
                {
                    if (listenerList.Count == 0)
                    {
                        // The empty list stays in the dictionary, keeping LastResult, until the
                        // reader calls OnOnlineAddressRemoved.
                        m_CyclicReader.ScheduleRemove(kvp.Key, autoCommit);
                    }

                    break;
                }
            }

            listener.GoneOffline();
        }


        /// <summary>
        /// Removes the entry only if it is still empty, so a listener that re-registered the
        /// address in the meantime keeps its entry.
        /// </summary>
        private void OnOnlineAddressRemoved(IOnlineAddress onlineAddress)
        {
            ListenerList listenerList;

            if (m_AddressDictionary != null
                && m_AddressDictionary.TryGetValue(onlineAddress, out listenerList)
                && listenerList.Count == 0)
            {
                m_AddressDictionary.Remove(onlineAddress);
            }
        }


        /// <summary>
        /// Runs on the reader's thread. Only the batch that creates the buffer queues a delivery;
        /// later batches append to it. For example, three callbacks before the UI thread runs lead
        /// to one ProcessPendingResults call carrying all three batches.
        /// </summary>
        private void CyclicReaderCallback(IEnumerable<IOnlineValueResult> results)
        {
            bool delegateSendRequired = false;

            // save received results
            lock (m_Listeners)
            {
                if (m_PendingResults == null)
                {
                    delegateSendRequired = true;
                    m_PendingResults     = new PEArray<IOnlineValueResult>();
                }
                else if (m_PendingResults.Count >= BufferSize)
                {
                    m_PendingResults.RemoveRange(0, PurgeCount);
                }

                int oldCount = m_PendingResults.Count;
                m_PendingResults.AddRange(results);
                int newCount = m_PendingResults.Count;
                Tracer.OnlineDebug.Active?.LogFormat($"New OnlineValueResults={newCount-oldCount}; Pending OnlineValueResults={oldCount}; OnlineValueListeners={m_Listeners.Count}");
            }

            if (delegateSendRequired)
            {
                m_ThreadSynchronizer.BeginInvoke(new Action(ProcessPendingResults), null);
            }
        }


        /// <summary>
        /// Runs on the synchronizer thread. The buffer is taken and reset under the lock so the
        /// next callback starts a new one and queues a new delivery.
        /// </summary>
        private void ProcessPendingResults()
        {
            PEArray<IOnlineValueResult> pendingResults;

            lock (m_Listeners)
            {
                pendingResults   = m_PendingResults;
                m_PendingResults = null;
            }

            // If the connection went offline after queuing, the taken results are dropped.
            if (m_AddressDictionary != null && pendingResults != null)
            {
                // collect results per online address
                Dictionary<IOnlineAddress, List<IOnlineValueResult>> perAddressResults = new Dictionary<IOnlineAddress, List<IOnlineValueResult>>();

                foreach (IOnlineValueResult result in pendingResults)
                {
                    if (result?.OnlineAddress != null)
                    {
                        perAddressResults.TryGetValue(result.OnlineAddress, out List<IOnlineValueResult> results);

                        if (results == null)
                        {
                            results                       = new List<IOnlineValueResult>();
                            perAddressResults[result.OnlineAddress] = results;
                        }

                        // optimized version of list.add() + list.sort()
                        // ensures a consistent sort order even if duplicate timestamps occur
                        DateTime timestamp = result.Timestamp.ToUniversalTime();
                        // Walks back from the end while earlier entries are strictly newer. With
                        // existing times 1 and 3 and a new time 2, index stops at 1. An equal
                        // timestamp goes after the existing ones, keeping arrival order.
                        int      index     = results.Count;

                        while (index > 0 && results[index - 1].Timestamp.ToUniversalTime() > timestamp)
                        {
                            index--;
                        }

                        results.Insert(index, result);
                    }
                }

                // notify ALL listeners which are interested in the addresses contained in the result list
                foreach (var kvp in perAddressResults)
                {
                    ListenerList listenerList;

                    if (m_AddressDictionary.TryGetValue(kvp.Key, out listenerList))
                    {
                        // After sorting, the last entry is the newest and becomes the value
                        // replayed to listeners that register later.
                        IOnlineValueResult lastResult = kvp.Value[kvp.Value.Count - 1];
                        listenerList.LastResult       = lastResult;

                        // The watchdog starts on the first result with a positive ValidTime and
                        // runs until the connection goes offline.
                        if (lastResult.ValidTime > 0 && m_Watchdog == null)
                        {
                            m_Watchdog          = new System.Windows.Forms.Timer() { Interval = 1000 };
                            m_Watchdog.Tick    += WatchdogTick;
                            m_Watchdog.Start();
                        }

                        // Iterates a copy so listeners may add or remove listeners from inside the
                        // callback.
                        foreach (IOnlineValueListener listener in listenerList.ToArray())
                        {
                            listener.OnOnlineValuesUpdated(kvp.Value);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Checks every address each second. A stale value is reported again on every tick until a
        /// newer result replaces LastResult.
        /// </summary>
        private void WatchdogTick(object sender, EventArgs e)
        {
            if (m_AddressDictionary != null)
            {
                DateTime now = DateTime.UtcNow;

                foreach (ListenerList listenerList in m_AddressDictionary.Values)
                {
                    if (listenerList.LastResult != null && listenerList.LastResult.ValidTime > 0)
                    {
                        DateTime timestamp = listenerList.LastResult.Timestamp.ToUniversalTime();

                        // Compared in ticks. For example, with ValidTime 2000 ms and a value 3.6 s
                        // old, 3.6 s exceeds 2 s, and the rounded age is (3.6 + 0.5) s truncated
                        // to 4.
                        if (now.Ticks - timestamp.Ticks > listenerList.LastResult.ValidTime * TimeSpan.TicksPerMillisecond)
                        {
                            long age = (now.Ticks - timestamp.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond;  // rounded age in seconds
                            List<IOnlineValueResult> results = new List<IOnlineValueResult>() { new TimeOutResult(listenerList.LastResult, age) };

                            foreach (IOnlineValueListener listener in listenerList.ToArray())
                            {
                                listener.OnOnlineValuesUpdated(results);
                            }
                        }
                    }
                }
            }
        }



        #region Class ListenerList

        /// <summary>
        /// LastResult outlives the listeners, so a listener that re-registers an address still kept
        /// in the dictionary gets the last value immediately.
        /// </summary>
        private sealed class ListenerList : List<IOnlineValueListener>
        {
            public IOnlineValueResult LastResult;
        }

        #endregion Class ListenerList



        #region Class TimeOutResult

        /// <summary>
        /// Carries the timeout code and age through the base, while address, value, timestamp and
        /// valid time come from the stale result so listeners can still match and show it.
        /// </summary>
        private sealed class TimeOutResult : EsResult, IOnlineValueResult
        {
            private readonly IOnlineValueResult m_OriginalResult;


            public TimeOutResult(IOnlineValueResult originalResult, long age) : base(ResultCode.OnlineValueTimeout, age)
            {
                m_OriginalResult = originalResult;
            }


            public IOnlineAddress OnlineAddress  { get { return m_OriginalResult.OnlineAddress; } }
            public string         IecValue       { get { return m_OriginalResult.IecValue; } }
            public DateTime       Timestamp      { get { return m_OriginalResult.Timestamp; } }
            public int            ValidTime      { get { return m_OriginalResult.ValidTime; } }
        }

        #endregion Class TimeOutResult
    }
}

/*
 * Collects address additions and removals for a cyclic online reader and applies them in batches
 * after a short delay. Each schedule call records the change in a pending set and can start a
 * Windows Forms timer; on its tick the pending sets are swapped out and the reader is created on
 * first need from the target. The tick applies removals and then additions, and the first batch
 * starts the reader while later batches modify it. Dispose stops the timer and, if it was started,
 * the reader.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class AsyncCyclicReader : IDisposable
    {
        /// <summary>
        /// Interval of the commit timer in milliseconds; changes scheduled before the tick fires
        /// are applied together in one batch.
        /// </summary>
        private const int CommitDelay = 400;
        private readonly OnlineTarget m_OnlineTarget;
        private readonly OnlineCycleType m_CycleType;
        private readonly OnlineValueCallback m_ResultCallback;
        private readonly Action<IOnlineAddress> m_RemoveNotification;
        /// <summary>
        /// Created on the first tick that has pending changes, so it stays null until then and
        /// again after Dispose.
        /// </summary>
        private IOnlineCyclicReader m_CyclicReader;
        /// <summary>
        /// Set once the first batch has started the reader; later batches call Modify instead of
        /// Start, and Dispose calls Stop only when this is set.
        /// </summary>
        private bool m_Started;

        private HashSet<IOnlineAddress> m_ScheduledAdds;
        private HashSet<IOnlineAddress> m_ScheduledRemoves;
        private Timer m_CommitTimer;

        public AsyncCyclicReader(OnlineTarget onlineTarget, OnlineCycleType cycleType, OnlineValueCallback resultCallback, Action<IOnlineAddress> removeNotification)
        {
            m_OnlineTarget = onlineTarget;
            m_CycleType = cycleType;
            m_ResultCallback = resultCallback;
            m_RemoveNotification = removeNotification;

            m_ScheduledAdds = new HashSet<IOnlineAddress>();
            m_ScheduledRemoves = new HashSet<IOnlineAddress>();
        }

        /// <summary>
        /// Pending scheduled changes are dropped, not applied.
        /// </summary>
        public void Dispose()
        {
            if (m_CommitTimer != null)
            {
                m_CommitTimer.Dispose();
                m_CommitTimer = null;
            }

            if (m_CyclicReader != null)
            {
                Tracer.Online.Active?.LogFormat($"Dispose CyclicReader on {m_OnlineTarget}");
                if (m_Started)
                    m_CyclicReader.Stop();
                m_CyclicReader.Dispose();
                m_CyclicReader = null;
            }
        }

        /// <summary>
        /// A pending remove of the same address cancels out: it is dropped, nothing is added and
        /// the timer is not started. Otherwise the timer starts only if the address was new to the
        /// set and autoCommit is set. For example, ScheduleRemove(a) followed by ScheduleAdd(a)
        /// leaves both sets empty.
        /// </summary>
        public void ScheduleAdd(IOnlineAddress address, bool autoCommit)
        {
            if (
                (! m_ScheduledRemoves.Remove(address) && m_ScheduledAdds.Add(address)) &
                autoCommit)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Mirrors ScheduleAdd, cancelling a pending add of the same address instead of scheduling
        /// a remove.
        /// </summary>
        public void ScheduleRemove(IOnlineAddress address, bool autoCommit)
        {
            if (
                (! m_ScheduledAdds.Remove(address) && m_ScheduledRemoves.Add(address)) &
                autoCommit)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Starts the timer for changes scheduled with autoCommit false; does nothing when both
        /// sets are empty.
        /// </summary>
        public void Commit()
        {
            if (m_ScheduledAdds.Count > 0 || m_ScheduledRemoves.Count > 0)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// The timer is created once and reused; its Tick runs on the thread that created it, so
        /// batches are applied on that thread.
        /// </summary>
        private void StartTimer()
        {
            if (m_CommitTimer == null)
            {
                m_CommitTimer = new Timer();
                m_CommitTimer.Interval = CommitDelay;
                m_CommitTimer.Tick += CommitTimer_Tick;
            }
            m_CommitTimer.Start();
        }

        private void CommitTimer_Tick(object sender, EventArgs e)
        {
            // Ignores a tick that arrives after Dispose has cleared the timer.
            if (m_CommitTimer == null)
                return;

            // Each batch is one-shot; the timer runs again only after another schedule call or
            // Commit.
            m_CommitTimer.Stop();

            // Fresh sets are swapped in so that the batch being applied stays separate from
            // anything scheduled afterwards.
            var adds = m_ScheduledAdds;
            var removes = m_ScheduledRemoves;
            m_ScheduledAdds = new HashSet<IOnlineAddress>();
            m_ScheduledRemoves = new HashSet<IOnlineAddress>();

            // create reader on demand
            if (adds.Count > 0 || removes.Count > 0)
            {
                if (m_CyclicReader == null)
                {
                    Tracer.Online.Active?.LogFormat($"Create CyclicReader on {m_OnlineTarget}");
                    m_CyclicReader = m_OnlineTarget.CreateCyclicReader(m_CycleType);
                }

                if (m_CyclicReader != null)
                {
                    // process pending modifications
                    Tracer.Online.Active?.LogFormat($"Begin Modify CyclicReader ({removes.Count} removes, {adds.Count} adds) on {m_OnlineTarget}");
                    // Removals are applied before additions, and the remove notification fires for
                    // each address after the reader has dropped it.
                    foreach (var address in removes)
                    {
                        m_CyclicReader.Remove(address);
                        m_RemoveNotification?.Invoke(address);
                    }

                    foreach (var address in adds)
                    {
                        m_CyclicReader.Add(address);
                    }

                    if (m_Started)
                    {
                        Tracer.Online.Log("Modify CyclicReader");
                        m_CyclicReader.Modify();
                    }
                    else
                    {
                        Tracer.Online.Log("Start CyclicReader");
                        m_CyclicReader.Start(m_ResultCallback);
                        m_Started = true;
                    }
                    Tracer.Online.Log("End Modify CyclicReader");
                }
                else
                {
                    // keep the pending modifications for the next batch
                    m_ScheduledAdds = adds;
                    m_ScheduledRemoves = removes;
                }
            }
        }
    }
}

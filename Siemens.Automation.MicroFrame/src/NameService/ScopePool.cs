/*
 * Caches scope monitors by the pair of attribute and scope object. A dictionary gives lookup by
 * that pair, and a doubly linked list threaded through the monitors keeps them in order of last
 * use, with the newest at the head. Adding a monitor first evicts from the tail while the pool is
 * over capacity or the tail is older than three minutes. A timer repeats that eviction by posting
 * it to the synchronizer's thread. When the last monitor leaves, the dictionary and timer are
 * dropped, and the next add creates them again.
 */
using Siemens.Automation.Basics.Synchronizer;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Automation.MicroFrame.NameService
{
    internal sealed class ScopePool : IDisposable
    {
        /// <summary>
        /// 180000 ms; also used as the timer's first due time, and half of it (90 s) as its period.
        /// </summary>
        private const int ScopeExpirationTime = 3 * 60 * 1000; // 3 minutes
        /// <summary>
        /// Checked before a new monitor is inserted, so right after an add the pool can hold 81
        /// entries.
        /// </summary>
        private const int PoolCapacity = 80;

        private readonly ISynchronizer m_ThreadSynchronizer;
        /// <summary>
        /// Null whenever the pool is empty; IsEmpty relies on that.
        /// </summary>
        private Dictionary<ScopeKey, ScopeMonitor> m_ActiveScopes;
        /// <summary>
        /// Head of the use-ordered list: the most recently added or touched monitor. m_LastScope is
        /// the tail and is evicted first.
        /// </summary>
        private ScopeMonitor m_FirstScope;
        private ScopeMonitor m_LastScope;
        private System.Threading.Timer m_EvictionTimer;
        /// <summary>
        /// Keeps at most one eviction queued on the synchronizer while earlier timer ticks wait.
        /// </summary>
        private bool m_CallbackPending;
        private bool m_Disposed;

        public ScopePool(ISynchronizer threadSynchronizer)
        {
            m_ThreadSynchronizer = threadSynchronizer;
        }

        public void Dispose()
        {
            StopTimer();
            m_Disposed = true;
        }

        public bool IsEmpty
        {
            get { return m_ActiveScopes == null; }
        }

        public ScopeMonitor GetScopeMonitor(AttributeInfo attribute, MicroObject scopeObject)
        {
            CheckDisposed();
            return Tools.GetValue(m_ActiveScopes, new ScopeKey(attribute, scopeObject));
        }

        public ScopeMonitor AddScopeMonitor(ScopeMonitor scopeMonitor)
        {
            CheckDisposed();
            // On an empty pool m_LastScope is null, so the loop stops before it touches the null
            // dictionary.
            EvictOldScopes();
            if (m_ActiveScopes == null)
            {
                m_EvictionTimer = new System.Threading.Timer(EvictionTimerCallback, null, ScopeExpirationTime, ScopeExpirationTime / 2);
                m_ActiveScopes = new Dictionary<ScopeKey, ScopeMonitor>();
            }
            // Dictionary.Add throws on a duplicate key before the monitor is linked, so a rejected
            // monitor leaves the list unchanged.
            m_ActiveScopes.Add(new ScopeKey(scopeMonitor.Attribute, scopeMonitor.ScopeObject), scopeMonitor);
            AddToLinkedList(scopeMonitor);
            scopeMonitor.Activate(Evict);
            return scopeMonitor;
        }

        /// <summary>
        /// Precondition: the monitor is in the list. Re-inserting it at the head also refreshes its
        /// LastUsedTime, which restarts its expiry.
        /// </summary>
        public void TouchScopeMonitor(ScopeMonitor scopeMonitor)
        {
            RemoveFromLinkedList(scopeMonitor);
            AddToLinkedList(scopeMonitor);
        }

        private void EvictionTimerCallback(object state)
        {
            // The timer fires on a thread-pool thread, so the eviction itself is posted to the
            // synchronizer's thread.
            if (!m_CallbackPending && m_ThreadSynchronizer.IsOperational)
            {
                m_CallbackPending = true;
                ((ISynchronizeInvoke)m_ThreadSynchronizer).BeginInvoke(new Action(() =>
                {
                    // The timer may have been stopped by a last eviction or Dispose between
                    // posting and running.
                    if (m_EvictionTimer != null)
                        EvictOldScopes();
                    m_CallbackPending = false;
                }), null);
            }
        }

        private void EvictOldScopes()
        {
            var currentTime = Environment.TickCount;
            // The tick difference still gives elapsed time after Environment.TickCount wraps. For
            // example, tail used at tick 1000, now 181001: 180001 > 180000, so the tail is
            // evicted.
            while (m_LastScope != null && (m_ActiveScopes.Count > PoolCapacity || currentTime - m_LastScope.LastUsedTime > ScopeExpirationTime))
                Evict(m_LastScope);
        }

        private void Evict(ScopeMonitor scopeMonitor)
        {
            scopeMonitor.Deactivate();

            RemoveFromLinkedList(scopeMonitor);

            m_ActiveScopes.Remove(new ScopeKey(scopeMonitor.Attribute, scopeMonitor.ScopeObject));

            // The empty state matches a new pool: no timer and a null dictionary.
            if (m_ActiveScopes.Count == 0)
            {
                StopTimer();
                m_ActiveScopes = null;
            }
        }

        private void StopTimer()
        {
            m_EvictionTimer?.Dispose();
            m_EvictionTimer = null;
        }

        private void CheckDisposed()
        {
            if (m_Disposed)
                throw new ObjectDisposedException("NameService");
        }

        private void RemoveFromLinkedList(ScopeMonitor scopeMonitor)
        {
            // Head and tail pointers move when the node is at an end; otherwise its neighbours are
            // linked past it. The node's own links are left as they were, and AddToLinkedList
            // overwrites them.
            if (m_FirstScope == scopeMonitor)
                m_FirstScope = scopeMonitor.Next;
            else
                scopeMonitor.Previous.Next = scopeMonitor.Next;

            if (m_LastScope == scopeMonitor)
                m_LastScope = scopeMonitor.Previous;
            else
                scopeMonitor.Next.Previous = scopeMonitor.Previous;
        }

        private void AddToLinkedList(ScopeMonitor scopeMonitor)
        {
            scopeMonitor.LastUsedTime = Environment.TickCount;
            scopeMonitor.Previous = null;
            scopeMonitor.Next = m_FirstScope;
            if (m_FirstScope != null)
                m_FirstScope.Previous = scopeMonitor;
            else
                m_LastScope = scopeMonitor;
            m_FirstScope = scopeMonitor;
        }

        /// <summary>
        /// The attribute is compared by reference and the scope object by Equals. The hash XORs
        /// both hash codes, so equal keys hash alike.
        /// </summary>
        private readonly struct ScopeKey : IEquatable<ScopeKey>
        {
            private readonly AttributeInfo m_Attribute;
            private readonly MicroObject m_ScopeObject;

            public ScopeKey(AttributeInfo attribute, MicroObject scopeObject)
            {
                m_Attribute = attribute;
                m_ScopeObject = scopeObject;
            }

            public override bool Equals(object obj)
            {
                return obj is ScopeKey && Equals((ScopeKey)obj);
            }

            public override int GetHashCode()
            {
                return m_Attribute.GetHashCode() ^ m_ScopeObject.GetHashCode();
            }

            public bool Equals(ScopeKey other)
            {
                return ReferenceEquals(other.m_Attribute, m_Attribute) && other.m_ScopeObject.Equals(m_ScopeObject);
            }
        }
    }
}

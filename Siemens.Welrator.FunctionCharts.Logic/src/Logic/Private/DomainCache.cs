/*
 * Caches domain objects by id in a least-recently-used cache that is created on the first Add. A
 * timer drops the cache when neither Lookup nor Add ran during a whole interval. The cache and the
 * timer are created together and released together under m_TimerLock, and the next Add recreates
 * both.
 */
using System;
using System.Threading;

using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.MicroFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class DomainCache : IDisposable
  {
    private PELeastRecentlyUsedCache<MicroObjectId, DomainObject> m_LRUCache;

    // We check the costy microcache only if there was an access in the last interval. Otherwise defer and retry
    private bool m_Used;

    /// <summary>
    /// 180000 ms is three minutes, used as both due time and period.
    /// </summary>
    private const int TimerInterval = 180000;
    private readonly object m_TimerLock;
    private Timer m_Timer;

    private const int Capacity = 4000;

    public DomainCache()
    {
      m_TimerLock = new object();
    }

    public void Dispose()
    {
      if (m_Timer != null)
      {
        m_Timer.Dispose();
      }
    }

    public DomainObject Lookup(MicroObjectId id)
    {
      m_Used = true;
      // A local copy prevents a null dereference if the timer clears the field during the call.
      var cache = m_LRUCache;
      DomainObject domainObject;
      return cache != null && cache.TryGetValue(id, out domainObject) ? domainObject : null;
    }

    public void Add(MicroObjectId id, DomainObject domainObject)
    {
      m_Used = true;
      PELeastRecentlyUsedCache<MicroObjectId, DomainObject> cache = m_LRUCache;
      if (cache == null)
      {
        lock (m_TimerLock)
        {
          m_Timer = new Timer(MicroCacheTimerCallback, null, TimerInterval, TimerInterval);
          cache = new PELeastRecentlyUsedCache<MicroObjectId, DomainObject>(Capacity);
          m_LRUCache = cache;
        }
      }

      cache.Add(id, domainObject);
    }

    private void MicroCacheTimerCallback(object state)
    {
      // A call resets m_Used each tick, so an idle cache is released at the first tick with no
      // access, between one and two intervals after the last use.
      if (!m_Used)
      {
        lock (m_TimerLock)
        {
          if (m_Timer != null)
          {
            m_Timer.Dispose();
            m_Timer = null;
          }

          m_LRUCache = null;
        }
      }

      m_Used = false;
    }
  }
}

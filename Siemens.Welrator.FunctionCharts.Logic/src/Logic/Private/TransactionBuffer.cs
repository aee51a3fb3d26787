using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Transactions;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Transient store with automatic cleanup at the end of current command pipeline.
  /// </summary>
  /// <remarks>
  /// To have store benefits, this component must be a core object. It must also be a child of TransientArea,
  /// that ensures its cleanup at the end of current Domain transaction (at the latest).
  /// </remarks>>
  internal sealed class TransactionBuffer : AbstractDlcBase, ITransactionBuffer
  {
    #region Constants

    /// <summary>
    /// Beyond this threshold (of second key usage), a complete reset occurs to release memory.
    /// </summary>
    private const int ResetThreshold = 100;

    #endregion // Constants

    #region Fields

    private OperationMonitor m_Monitor;

    private Dictionary<object, object> m_Entries;
    /// <summary>
    /// High-water mark of entry count since the last reallocation. Clear uses it.
    /// </summary>
    private int m_MaxEntries;

    #endregion // Fields

    #region Constructors

    /// <summary>
    /// Default constructor, mandatory for Core implementation.
    /// </summary>
    private TransactionBuffer()
    {
    }

    #endregion // Constructors

    #region ICoreObject Members

    public override void PostAttach()
    {
      // Must be matched by the unsubscribe in PreDetach, or the monitor keeps calling into a
      // detached buffer.
      m_Monitor = OperationMonitor.Load(WorkingContext);
      m_Monitor.CommandFinished += Monitor_CommandFinished;

      m_Entries = new Dictionary<object, object>();
    }

    public override void PreDetach()
    {
      m_Monitor.CommandFinished -= Monitor_CommandFinished;
    }
    #endregion // ICoreObject Members

    #region ITransactionBuffer Members

    public object GetValue(object key)
    {
      return m_Entries.GetValue(key);
    }

    public void SetValue(object key, object value)
    {
      m_Entries[key] = value;
      if (m_MaxEntries < m_Entries.Count) m_MaxEntries = m_Entries.Count; // Keep track of max entries
    }

    public Boolean Contains(object key)
    {
      return m_Entries.ContainsKey(key);
    }

    public Boolean Remove(object key)
    {
      return m_Entries.Remove(key);
    }

    public IDisposable EnterScope(object key)
    {
      // Get scope info, create if needed
      var si = GetScopeInfo(key);
      // A key used for scopes holds only a ScopeInfo. Any other value under it throws in
      // GetScopeInfo.
      if (si == null)
      {
        si = new ScopeInfo();
        // Stored through SetValue so scope entries also raise the high-water mark.
        SetValue(key, si);
      }

      // Mark a scope is entered (remember nesting counter)
      ++si.Count;

      return new Scope(this, key);
    }

    private void LeaveScope(object key)
    {
      // Get scope info, ignore if not found
      var si = GetScopeInfo(key);
      // If Clear ran between entering and leaving, the entry is gone and leaving does nothing.
      if (si != null)
      {
        // Keep track of scopes
        if (--si.Count <= 0)
        {
          // Shrink memory to useful remaining
          m_Entries.Remove(key);
        }
      }
    }

    #endregion ITransactionBuffer Members

    #region Private Members

    private ScopeInfo GetScopeInfo(object key)
    {
      object value;
      if (!m_Entries.TryGetValue(key, out value))
      {
        return null;
      }

      var scopeInfo = value as ScopeInfo;
      if (scopeInfo == null)
      {
        throw new InvalidOperationException(
          string.Format("Conflicting use of key '{0}'", key));
      }

      return scopeInfo;
    }

    private void Clear()
    {
      // Dictionary.Clear keeps its capacity, so a peak of 150 entries reallocates to release
      // memory. A peak of 80 only clears.
      if (m_MaxEntries > ResetThreshold)
      {
        // Shrink memory usage with free needs
        m_Entries = new Dictionary<object, object>();
        m_MaxEntries = 0;
      }
      else
      {
        // Flag the 'end of pipeline' to invalidate all entries
        m_Entries.Clear();
      }
    }

    private void Monitor_CommandFinished(object sender, CommandCancelEventArgs e)
    {
      // Invalidate all entries at the end of the command pipeline
      Clear();
    }

    #endregion // Private Members

    #region Nested type: Scope

    private sealed class Scope : IDisposable
    {
      #region Constructors

      public Scope(TransactionBuffer buffer, object key)
      {
        m_Buffer = buffer;
        m_Key = key;
      }

      #endregion Constructors

      #region Public Methods

      public void Dispose()
      {
        // If not disposed yet, mark the buffer for leaving the scope
        if (m_Key != null)
        {
          m_Buffer.LeaveScope(m_Key);
          // Nulling the key makes a second Dispose a no-op instead of decrementing again.
          m_Key = null;
        }
      }

      #endregion Public Methods

      #region Private Members

      private readonly TransactionBuffer m_Buffer;
      private object m_Key;

      #endregion Private Members
    }

    #endregion Nested type: Scope

    #region Nested type: ScopeInfo

    private sealed class ScopeInfo
    {
      #region Fields

      public int Count;

      #endregion Fields
    }

    #endregion Nested type: ScopeInfo
  }
} // namespace Siemens.Welrator.FunctionCharts.Logic.Private

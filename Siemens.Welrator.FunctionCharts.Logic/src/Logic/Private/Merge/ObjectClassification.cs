/*
 * Fixed classification result built from two flags. Pending a change needs merge to be enabled,
 * and providing identity needs the object to have an identity; each refusal gives the
 * EditInServerProject rationale. It reports no dependent objects and never raises
 * CanPendChangeInvalidated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
  /// <summary>
  /// The classification result.
  /// </summary>
  internal sealed class ObjectClassification :
    IObjectClassification
  {
    private readonly bool m_HasIdentity;
    private readonly bool m_MergeEnabled;

    public ObjectClassification(bool hasIdentity, bool mergeEnabled)
    {
      m_HasIdentity = hasIdentity;
      m_MergeEnabled = mergeEnabled;
    }
    /// <summary>
    /// Handlers are dropped: both flags are readonly, so no later change could make the answer
    /// stale.
    /// </summary>
    public event EventHandler CanPendChangeInvalidated
    {
      add { }
      remove { }
    }
    /// <summary>
    /// No alternative object is ever suggested, whether or not the change can be pended.
    /// </summary>
    public bool CanPendChange(out MultilingualText rationale, out ICoreObject alternative)
    {
      rationale = m_MergeEnabled ? null : Rationale.EditInServerProject;
      alternative = null;
      return m_MergeEnabled;
    }

    public bool CanProvideIdentity(out MultilingualText rationale)
    {
      rationale = m_HasIdentity ? null : Rationale.EditInServerProject;
      return m_HasIdentity;
    }

    public IEnumerable<ICoreObject> GetDependentObjects()
    {
      return Enumerable.Empty<ICoreObject>();
    }
  }
}

/*
 * Keeps the browsable rows for a rule's additional properties in step with the rule's domain
 * object. The constructor subscribes to the rule object's added and deleted events and then builds
 * rows from its current AdditionalProperties. The handlers turn the ids in those events back into
 * domain objects or rows and pass them through Add and Delete. Add and Delete in turn raise this
 * collection's own AdditionalPropertyAdded and AdditionalPropertyDeleted events. CleanUp disposes
 * the rows, unsubscribes and clears the rule references. The Dispose(bool) override is empty, so
 * those subscriptions end only through CleanUp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
  internal class AdditionalPropertyCollection : BrowsableCollection
  {
    private IBrowsable m_RuleBrowsable;
    private IRuleDO m_RuleDO;
    private readonly IConfigInput m_StyleguideConfigInput;

    public AdditionalPropertyCollection(IBrowsable ruleBrowsable, IConfigInput styleguideConfigInput)
    {
      // A missing configuration throws InvalidDataException before any rule state is read or any
      // event is subscribed.
      this.m_StyleguideConfigInput = styleguideConfigInput ?? throw new InvalidDataException("Target-SG Configuration not available");
      this.m_RuleBrowsable = ruleBrowsable;
      this.m_RuleDO = ruleBrowsable.GetService<IRuleDO>();
      this.m_RuleDO.AdditionalPropertyAddedEventHandler += new Siemens.Welrator.Testsuite.Common.Entity.ChildrenAddedEventHandler(this.RuleDO_AdditionalPropertyAdded);
      this.m_RuleDO.AdditionalPropertyDeletedEventHandler += new Siemens.Welrator.Testsuite.Common.Entity.ChildrenRemovedEventHandler(this.RuleDo_AdditionalPropertyDeleted);
      // This uses the default expand flag, so AdditionalPropertyAdded is raised during
      // construction, before outside code can attach a handler.
      this.Add(this.m_RuleDO.AdditionalProperties, ruleBrowsable);
    }

    /// <summary>
    /// Returns true only if every base.Add succeeded. The raised event still lists every row
    /// created, including rejected ones. With an empty input and the flag set, it raises the event
    /// with an empty list.
    /// </summary>
    internal bool Add(IList<IAdditionalPropertyDO> additionalPropertyCollection, IBrowsable ruleBrowsable, bool shouldNewlyAddedRowBeExpanded = true)
    {
      List<IBrowsable> iBrowsableList = new List<IBrowsable>();
      bool allAdded = true;
      foreach (IAdditionalPropertyDO additionalProperty in additionalPropertyCollection)
      {
        IBrowsable browsable = new AdditionalProperty(additionalProperty, ruleBrowsable, this.m_StyleguideConfigInput);
        allAdded &= base.Add(browsable);
        iBrowsableList.Add(browsable);
      }
      if (shouldNewlyAddedRowBeExpanded)
      {
        AdditionalPropertyAddedEventArgs e = new AdditionalPropertyAddedEventArgs(iBrowsableList);
        this.OnAdditionalPropertyAdded(e);
      }
      return allAdded;
    }

    /// <summary>
    /// The single-item overload ignores the result of base.Add. It always raises
    /// AdditionalPropertyAdded and returns the new row.
    /// </summary>
    internal IBrowsable Add(
      IAdditionalPropertyDO additionalPropertyDo,
      IBrowsable ruleBrowsable)
    {
      IBrowsable browsable = new AdditionalProperty(additionalPropertyDo, ruleBrowsable, this.m_StyleguideConfigInput);
      base.Add(browsable);
      this.OnAdditionalPropertyAdded(new AdditionalPropertyAddedEventArgs(new List<IBrowsable>()
      {
        browsable
      }));
      return browsable;
    }

    internal bool Delete(List<IBrowsable> additionalPropertyToDelete)
    {
      // An empty list is rejected with ArgumentNullException just as a null list is.
      if (additionalPropertyToDelete == null || !additionalPropertyToDelete.Any<IBrowsable>())
        throw new ArgumentNullException(nameof (additionalPropertyToDelete));
      IBrowsable rule = null;
      bool allRemoved = true;
      foreach (IBrowsable browsable in additionalPropertyToDelete)
      {
        // Each pass overwrites rule, so the event reports the parent of the last row in the list.
        rule = browsable.GetService<ParentBrowsable>().Parent;
        // Each row is disposed even when Remove returns false. allRemoved then reports the
        // failure.
        allRemoved &= this.Remove(browsable);
        ((AdditionalProperty) browsable).Dispose();
      }
      AdditionalPropertyDeletedEventArgs e = new AdditionalPropertyDeletedEventArgs(rule, additionalPropertyToDelete);
      this.OnAdditionalPropertyDeleted(e);
      return allRemoved;
    }

    internal event EventHandler<AdditionalPropertyAddedEventArgs> AdditionalPropertyAdded;

    internal event EventHandler<AdditionalPropertyDeletedEventArgs> AdditionalPropertyDeleted;

    private void OnAdditionalPropertyDeleted(AdditionalPropertyDeletedEventArgs additionalPropertyDeletedEventArgs)
    {
      this.AdditionalPropertyDeleted?.Invoke(this, additionalPropertyDeletedEventArgs);
    }

    protected virtual void OnAdditionalPropertyAdded(AdditionalPropertyAddedEventArgs e)
    {
      this.AdditionalPropertyAdded?.Invoke(this, e);
    }

    private void RuleDO_AdditionalPropertyAdded(
      object sender,
      Siemens.Welrator.Testsuite.Common.Entity.ChildrenAddedEventArgs e)
    {
      // Selects from the rule's full list the objects whose Id appears in AddedChildren. The rows
      // are created in the rule list's order, not the event's order.
      List<IAdditionalPropertyDO> addedAdditionalProperties = ((IRuleDO) sender).AdditionalProperties.Where<IAdditionalPropertyDO>(x => e.AddedChildren.Contains(((Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal.IDomainObject) x).Id)).ToList<IAdditionalPropertyDO>();
      this.Add(addedAdditionalProperties, this.m_RuleBrowsable);
    }

    private void RuleDo_AdditionalPropertyDeleted(
      object sender,
      Siemens.Welrator.Testsuite.Common.Entity.ChildrenRemovedEventArgs e)
    {
      if (this.Count == 0)
        return;
      // Rows are matched by the Id of their IDomainObject service. Ids that match no row are
      // ignored, and Delete runs only if at least one row matched.
      List<IBrowsable> removedRows = this.Cast<IBrowsable>().Where<IBrowsable>(x => e.RemovedChildren.Contains(x.GetService<Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal.IDomainObject>().Id)).ToList<IBrowsable>();
      if (!removedRows.Any<IBrowsable>())
        return;
      this.Delete(removedRows);
    }

    protected override void Dispose(bool disposing)
    {
    }

    internal void CleanUp()
    {
      if (this.IsDisposed)
        return;
      // Every item must be an AdditionalProperty, otherwise the cast throws.
      foreach (AdditionalProperty additionalProperty in this.Cast<AdditionalProperty>())
        additionalProperty.Dispose();
      // When the rule reference is already cleared, unsubscribing and base disposal are skipped.
      // Only the row disposal above runs.
      if (this.m_RuleBrowsable == null)
        return;
      this.m_RuleDO.AdditionalPropertyAddedEventHandler -= new Siemens.Welrator.Testsuite.Common.Entity.ChildrenAddedEventHandler(this.RuleDO_AdditionalPropertyAdded);
      this.m_RuleDO.AdditionalPropertyDeletedEventHandler -= new Siemens.Welrator.Testsuite.Common.Entity.ChildrenRemovedEventHandler(this.RuleDo_AdditionalPropertyDeleted);
      this.m_RuleBrowsable = null;
      this.m_RuleDO = null;
      // The base implementation is called directly because this class's own Dispose(bool) override
      // is empty.
      base.Dispose(true);
    }
  }
}

/*
 * Defines the abstract base for organization units (called GFC in the existing comments). Each
 * instance works on a core object: it gates deletion by that object's links, reroutes browsing by
 * relation name, and exposes single-target external and browsing-proxy links through explicit
 * interface members. Type comparison and update are delegated to Frame.TypeUpdateService, and the
 * results are copied into a caller-supplied TypeUpdateInfo. Copying runs a fixed sequence of
 * repair steps. Nested classes marked with Implements ids map domain attributes and the
 * instance-variables relation onto core attributes and links, with per-attribute validation.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.ProjectionMapping.Interfaces;

using Action = Siemens.Automation.ObjectFrame.Meta.Action;
using Features = Siemens.Welrator.FunctionCharts.Logic.Interfaces.TargetFeatures;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  /// <summary>
  /// The interface members are implemented explicitly, so they are reachable only through an
  /// ILinkableObject, IBrowsingMaster or ITypeUpdate reference.
  /// </summary>
  internal abstract class OrganizationUnitMain : OrganizationUnit, ILinkableObject, IBrowsingMaster, ITypeUpdate {

    public OrganizationUnitMain (IOVarDeclaration ioVarDeclaration, VarDeclaration varDeclaration,
      ExternalVarDeclaration externalVarDeclaration, Body body)
      : base(ioVarDeclaration, varDeclaration, externalVarDeclaration, body) {
    }

    /// <summary>
    /// Sets ModifiedTime (in UTC) and LastModifiedBy together on the timestamp attribute set, with
    /// the context owner's name as author. The attribute classes below refuse a plain Set of these
    /// two values outside a merge, so this method is the direct way to write them.
    /// </summary>
    public void UpdateTimestamp () {
      // Jedes Setzen des Zeitstempels ist also explizit (im Gegensatz zu Flags, die einzeln gesetzt werden können)

      var coreObject = this.CoreObject;
      var ts = coreObject.GetAttributeSet<ITimestampAttributes>();
      ts.ModifiedTime = DateTime.UtcNow;
      ts.LastModifiedBy = coreObject.Context.Owner.Name;
    }

    #region Overrides

    /// <summary>
    /// Determines of the current GFC may be deleted.
    /// Current restriction: No GFC may be deleted when it is invoked
    /// Additionally, the parameter 'undeletable' can be used to lock a GFC for
    /// deletion operations. 
    /// </summary>
    /// <returns>Returns true when undeletable == false and no one invokes this GFC</returns>
    public override bool IsDeleteEnabled () {
      // Deletion needs three things: the undeletable flag is clear, no invocation links exist, and
      // no invoking loupe links exist. The && short-circuits, so the link counts are not queried
      // when the flag is set.
      return !CoreObject.GetCoreAttributes().IsUndeletable
        && CoreObject.GetLinkedObjectCount(OrgUnitData2.Invocations) == 0
        && CoreObject.GetLinkedObjectCount(CoreModel.LoupeData.InRelations.InvokingLoupes) == 0;
    }

    /// <summary>
    /// Only relationNames[0] picks the branch, so the array must hold at least one entry; an empty
    /// array throws on the index.
    /// </summary>
    protected override IBrowsableCollection GetRelatedBrowsables (string[] relationNames, IBrowsingFilter filter,
                                                                  IBrowsingSorter sorter, string[] preloadAttributes,
                                                                  BrowsableCollectionBehavior collectionBehavior) {
      // For "Parent": if a browsing proxy is linked, null is returned and the unit shows no parent
      // of its own. Otherwise control falls past the if-chain to the final domain lookup.
      if (relationNames[0] == "Parent") {
        if (FolderHelper.GetBrowsingProxy(this.CoreObject) != null) {
          return null;
        }
      }
      else if (relationNames[0] == "BrowsingProxy") {
        // This is the only branch that forwards preloadAttributes, because it resolves through
        // core browsables rather than domain browsables.
        return this.CoreObject.GetRelatedCoreBrowsables(relationNames, filter, sorter, preloadAttributes,
          collectionBehavior);
      }
      else if (relationNames[0] == "LogicalPathParent") {
        // "LogicalPathParent" is translated to the domain "Parent" relation without the proxy
        // check, so the real parent is still found when a proxy hides it from "Parent".
        return this.CoreObject.GetRelatedDomainBrowsables(new string[] { "Parent" }, filter, sorter, collectionBehavior);
      }
      else {
        // Any other relation name goes to the base implementation and returns there.
        return base.GetRelatedBrowsables(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
      }

      // Reached only for "Parent" when no browsing proxy is linked.
      return this.CoreObject.GetRelatedDomainBrowsables(relationNames, filter, sorter, collectionBehavior);
    }
    #endregion

    #region ILinkableObject Members

    ICoreObject ILinkableObject.CoreObject {
      get { return this.CoreObject; }
    }

    RelationId ILinkableObject.RelationId {
      get { return LinkableObjectData.ExternalObject; }
    }

    RelationId ILinkableObject.InverseRelationId {
      get { return LinkableObjectData.InRelations.LinkableObjects; }
    }

    ICoreObject ILinkableObject.ExternalCoreObject {
      get {
        // Returns null when there is no core object, instead of throwing.
        return this.CoreObject?.GetLinkedObject(LinkableObjectData.ExternalObject);
      }
      // Setting replaces the link: every existing ExternalObject link is removed before at most
      // one new link is added. Assigning null only clears the link.
      set {
        ICoreObject coreObject = this.CoreObject;
        if (coreObject == null) {
          // Without a core object the setter throws, while the getter returns null.
          throw new NotSupportedException();
        }
        coreObject.RemoveLinks(LinkableObjectData.ExternalObject);
        if (value != null) {
          coreObject.AddLink(LinkableObjectData.ExternalObject, value);
        }
      }
    }

    #endregion

    #region IBrowsingMaster Members

    ICoreObject IBrowsingMaster.CoreObject {
      get { return this.CoreObject; }
    }

    RelationId IBrowsingMaster.RelationId {
      get { return BrowsingMasterData.BrowsingProxy; }
    }

    RelationId IBrowsingMaster.InverseRelationId {
      get { return BrowsingMasterData.InRelations.BrowsingMaster; }
    }

    ICoreObject IBrowsingMaster.ProxyCoreObject {
      get {
        // Same null-tolerant read as ExternalCoreObject, but over the BrowsingProxy relation.
        return this.CoreObject?.GetLinkedObject(BrowsingMasterData.BrowsingProxy);
      }
      set {
        // Unlike the external-object setter, a missing core object throws
        // InvalidOperationException here.
        var coreObject = this.CoreObject ?? throw new InvalidOperationException();
        // Remove-then-add keeps at most one proxy link; a null value leaves the unit with no
        // proxy, which re-enables the "Parent" branch in GetRelatedBrowsables.
        coreObject.RemoveLinks(BrowsingMasterData.BrowsingProxy);
        if (value != null) {
          coreObject.AddLink(BrowsingMasterData.BrowsingProxy, value);
        }
      }
    }

    #endregion

    #region ITypeUpdate Members

    IEsResult ITypeUpdate.Compare (OrganizationUnitParams orgUnitParams, out IObjectDifference difference) {
      // Compares this unit against the supplied parameters. The out difference is taken from
      // ReturnValue whatever the result status, so callers should check the returned result before
      // using it.
      var etr = Frame.TypeUpdateService.CompareForUpdate(this, orgUnitParams);
      difference = etr.ReturnValue;
      return etr;
    }

    IEsResult ITypeUpdate.Compare (IDomainObject orgUnit, out IObjectDifference difference) {
      // This overload passes the other unit first and this unit second, the reverse of the order
      // in the parameters overload.
      var etr = Frame.TypeUpdateService.Compare(orgUnit, this);
      difference = etr.ReturnValue;
      return etr;
    }

    IEsResult ITypeUpdate.Update (IObjectDifference difference, TypeUpdateInfo updateInfo) {
      // A new procedure is started for every Update call; it is completed only if the update
      // succeeds.
      var typeUpdateProcedure = Frame.TypeUpdateService.StartUpdateProcedure();

      // The difference is normally one obtained from a Compare overload above.
      IEsResult result = typeUpdateProcedure.Update(this, difference);
      // Complete runs before the lists are read, so updateInfo receives the procedure's lists as
      // they stand after completion.
      if (result.IsOK) {
        typeUpdateProcedure.Complete();

        if (updateInfo != null) {
          // Each list is created only when it is null, with capacity set to the source count;
          // existing lists are appended to. For example, a ResetValues list already holding 2
          // entries ends with 5 when the procedure reports 3.
          TransferUpdateInfo(typeUpdateProcedure.DeletedIOAssignments, updateInfo.DeletedIOAssignments ?? (updateInfo.DeletedIOAssignments = new List<IEsResult>(typeUpdateProcedure.DeletedIOAssignments.Count)));
          TransferUpdateInfo(typeUpdateProcedure.ResetValues, updateInfo.ResetValues ?? (updateInfo.ResetValues = new List<IEsResult>(typeUpdateProcedure.ResetValues.Count)));
          TransferUpdateInfo(typeUpdateProcedure.ChangedValues, updateInfo.ChangedValues ?? (updateInfo.ChangedValues = new List<IEsResult>(typeUpdateProcedure.ChangedValues.Count)));
        }
      }
      else {
        // On failure all three lists are set to null, discarding anything gathered before, so
        // callers cannot read partial results.
        if (updateInfo != null) {
          updateInfo.DeletedIOAssignments = null;
          updateInfo.ResetValues = null;
          updateInfo.ChangedValues = null;
        }
      }
      return result;
    }

    /// <summary>
    /// Appends items in source order, with no de-duplication; the target keeps whatever it already
    /// held.
    /// </summary>
    private static void TransferUpdateInfo (IEnumerable<IEsResult> source, ICollection<IEsResult> target) {
      foreach (IEsResult item in source) {
        target.Add(item);
      }
    }

    #endregion

    #region ICopyableObject Members

    /// <summary>
    /// Returns true only for EnvironmentType.MasterProject, so root copy or save is refused in
    /// every other environment.
    /// </summary>
    public override bool CanCopyAsRoot (EnvironmentType environment) {
      // Ein GFC kann nur im Master-Projekt als Root gesichert oder kopiert werden.
      return environment == EnvironmentType.MasterProject;
    }

    public override void OnCopy (ICoreObject sourceObject, ICopyContext copyContext) {
      // The base copy runs first; the steps below act on the result it produces.
      base.OnCopy(sourceObject, copyContext);

      // On undo the copy takes back the source's CreationTime, so undoing a deletion does not give
      // the unit a new creation time.
      if (copyContext.Action == Action.Undo) {
        this.CoreObject.GetCoreAttributes().CreationTime = sourceObject.GetCoreAttributes().CreationTime;
      }

      // The target environment is read from the target parent's context, not from this object.
      if (copyContext.TargetParent.Context.EnvironmentType == EnvironmentType.MasterProject) {
        // The master-project steps run only when the target parent's context is MasterProject.
        RepairTools.FixMasterCopyShellObject(sourceObject, copyContext);

        // IO sink assignments are copied only when this unit's Parent is a Declarations object.
        if (Parent is Declarations) {
          var microObject = sourceObject.ToMicroObject();
          CopyInterfaceSinkAssignments(microObject, copyContext);
        }
      }

      // Body bereinigen
      if (this.Body != null) {
        // The body gets the same source and context for its own copy handling, and this is skipped
        // when there is no body.
        this.Body.OnCopy(sourceObject, copyContext);
      }

      // Runs after the body step, on this unit's micro object.
      OrganizationUnit.OnHardReferencesRemoved(this.MicroObject);

      // The as-cast gives null when CustomHandleObject is not a DomainCopyContext, and then no
      // source-to-copy pair is recorded. Map with throwOnError true throws if the source cannot be
      // mapped to an OrganizationUnit.
      DomainCopyContext domainCopyContext = copyContext.CustomHandleObject as DomainCopyContext;

      // add original sourceObject (orgUnit) and target orgUnit to context
      domainCopyContext?.AddCopy(DomainFactory.Map<OrganizationUnit>(sourceObject, throwOnError : true), this);
    }

    // Kopiert noch die IO-Assignments.
    // Dieser Fall tritt in der CPU auf: Instanz DB wurde an einem Interface angelegt und 
    // danach erst die Bindung an den IO-Variablen der Instanz gelöscht
    private static void CopyInterfaceSinkAssignments (IMicroObject ioVariableParent, ICopyContext copyContext) {
      // Walks the IO-variable tree depth first. For each IO variable it copies the sink-side IO
      // assignments, then recurses into that variable's own IO variables, so nested members at any
      // depth are covered. A null collection from TryGetLinkedObjects ends that branch, and each
      // collection is disposed when its loop finishes.
      using (IMicroObjectCollection members = ioVariableParent.TryGetLinkedObjects(OrgUnitData.Relations.IOVariables)) {
        if (members != null) {
          foreach (IMicroObject ioVar in members) {
            IOAssignment.CopyInHook(ioVar, MicroModel.IOVariableData.Relations.IOAssignmentsAsSink, copyContext);
            CopyInterfaceSinkAssignments(ioVar, copyContext);
          }
        }
      }
    }
    #endregion

    #region InstanceVariablesCollection

    /// <summary>
    /// A lazily enumerated, non-indexed collection anchored on one organization unit. It yields the
    /// VariableRoot of each invocation that reaches the unit, either directly or through invoking
    /// loupes.
    /// </summary>
    private sealed class InstanceVariablesCollection : DomainCollection, IDomainLinkCollection {

      public InstanceVariablesCollection (DomainObject orgUnit, DomainCollectionKind kind)
        : base(kind) {
        this.m_OrgUnit = orgUnit;
      }

      public override DomainObject Anchor {
        get { return this.m_OrgUnit; }
      }

      protected override bool IndexedSource {
        get { return false; }
      }

      /// <summary>
      /// Two passes: direct invocations first, then invocations found through loupes. The filter is
      /// tested against the Invocation, but its VariableRoot is what is yielded; a null filter lets
      /// every invocation through. Because this is an iterator, each using block disposes its link
      /// collection when enumeration moves past it or is stopped.
      /// </summary>
      protected override IEnumerator<IDomainObject> GetSourceEnumerator (DomainCollectionFilter filter) {

        using (ICoreObjectCollection links = this.m_OrgUnit.CoreObject.GetLinkedObjects(OrgUnitData2.Invocations)) {
          foreach (ICoreObject linkedCoreObject in links) {
            // throwOnError true makes enumeration throw if a linked core object cannot be mapped
            // to an Invocation.
            Invocation invocation = DomainFactory.Map<Invocation>(linkedCoreObject, throwOnError : true);
            if (filter == null || filter.IsMatch(invocation)) {
              yield return invocation.VariableRoot;
            }
          }
        }

        using (ICoreObjectCollection links = this.m_OrgUnit.CoreObject.GetLinkedObjects(CoreModel.LoupeData.InRelations.InvokingLoupes)) {
          foreach (ICoreObject linkedCoreObject in links) {
            // The type index is computed for this org unit inside each loupe and then used to pick
            // only the matching invocations in that loupe.
            int typeIndex = VariableRootLoupe.GetTypeIndex(linkedCoreObject, this.m_OrgUnit.CoreObject);
            var filteredInvocations =
              VariableRootLoupe.FilterInvocations(linkedCoreObject, typeIndex);
            foreach (IMicroObject microObject in filteredInvocations) {
              Invocation invocation = DomainFactory.Map<Invocation>(microObject, throwOnError : true);
              if (filter == null || filter.IsMatch(invocation)) {
                yield return invocation.VariableRoot;
              }
            }
          }
        }
      }

      /// <summary>
      /// The count is not enumerated or filtered: it adds the direct invocation links to four times
      /// the number of invoking loupes. For example, 3 invocations and 2 loupes give 3 + 2 * 4 =
      /// 11.
      /// </summary>
      protected override int GetSourceCount () {
        return
          this.m_OrgUnit.CoreObject.GetLinkedObjectCount(OrgUnitData2.Invocations) +
          this.m_OrgUnit.CoreObject.GetLinkedObjectCount(CoreModel.LoupeData.InRelations.InvokingLoupes) * 4;
      }


      #region IDomainLinkCollection Members

      IDomainObject IDomainLinkCollection.SourceObject {
        get { return this.m_OrgUnit; }
      }

      #endregion

      /// <summary>
      /// The anchor unit, read-only after construction; both enumeration and count read its core
      /// object.
      /// </summary>
      private readonly DomainObject m_OrgUnit;
    }
    #endregion

    #region Implements(1): Name

    /// <summary>
    /// Maps attribute id 1 to ICoreAttributes.Name, visible in every access area.
    /// </summary>
    [Implements(1)]
    private sealed class NameAttribute : NameAttributeBase {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), nameof(ICoreAttributes.Name));
      }
    }
    #endregion

    #region Implements(2): Comment

    [Implements(2)]
    private sealed class CommentAttribute : CommentAttributeBase {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }
    }
    #endregion

    #region Implements(3): CommentDictionary

    [Implements(3)]
    private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        // Converts between the multilingual value and the core text attribute in both directions,
        // so Comment is stored as core text.
        return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), nameof(ICoreAttributes.Comment), DataHelper.MultilingualValueToCoreTextAttribute, DataHelper.CoreTextAttributeToMultilingualValue);
      }
    }
    #endregion

    #region Implements(4): Version

    [Implements(4)]
    private sealed class VersionAttribute : DomainAttribute {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }

      public override IEsResult ValidateValue (AttributeContext context, object value) {
        // Version accepts strings up to the length limit of 255 passed to SetStringValue.
        return SetStringValue(context, value, 255);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), nameof(ICoreAttributes.Version));
      }
    }
    #endregion

    #region Implements(5): Author

    [Implements(5)]
    private sealed class AuthorAttribute : DomainAttribute {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }

      public override IEsResult ValidateValue (AttributeContext context, object value) {
        // use owner if accidently not supplied - should never happen
        if (value == null) {
          ICoreContext coreContext = context.Object.GetWorkingContext().LoadCoreContext();
          value = coreContext.Owner.Name;
        }

        return SetStringValue(context, value, 255);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), nameof(ICoreAttributes.Author));
      }
    }
    #endregion

    #region Implements(6): CreationTime

    [Implements(6)]
    private sealed class CreationTimeAttribute : DomainAttribute {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }

      public override IEsResult ValidateValue (AttributeContext context, object value) {
        // In Set mode the value is rejected as read-only unless the object's monitor reports the
        // Merge constraint, so CreationTime can be written directly only during a merge.
        if (context.Mode == AttributeMode.Set) {
          // Attempt to modify read-only attribute?
          if (!context.Object.Monitor.HasConstraints(OperationConstraints.Merge)) {
            // Forbidden
            return EsResult.ElementIsReadOnly;
          }
        }

        // A null value becomes the current UTC time, matching the UTC time UpdateTimestamp writes.
        if (value == null) {
          value = DateTime.UtcNow;
        }

        return SetValue<DateTime>(context, value);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), nameof(ICoreAttributes.CreationTime));
      }
    }
    #endregion

    #region Implements(7): ModifiedTime

    [Implements(7)]
    private sealed class ModifiedTimeAttribute : DomainAttribute {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }

      public override IEsResult ValidateValue (AttributeContext context, object value) {
        // Same merge-only rule as CreationTime. The value lives in ITimestampAttributes, the set
        // UpdateTimestamp writes to directly.
        if (context.Mode == AttributeMode.Set) {
          // Attempt to modify read-only attribute?
          if (!context.Object.Monitor.HasConstraints(OperationConstraints.Merge)) {
            // Forbidden
            return EsResult.ElementIsReadOnly;
          }
        }

        if (value == null) {
          value = DateTime.UtcNow;
        }

        return SetValue<DateTime>(context, value);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(ITimestampAttributes), nameof(ITimestampAttributes.ModifiedTime));
      }
    }
    #endregion

    #region Implements(8): LastModifiedBy

    [Implements(8)]
    private sealed class LastModifiedByAttribute : DomainAttribute {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }

      public override IEsResult ValidateValue (AttributeContext context, object value) {
        if (context.Mode == AttributeMode.Set) {
          // Attempt to modify read-only attribute?
          if (!context.Object.Monitor.HasConstraints(OperationConstraints.Merge)) {
            // Forbidden
            return EsResult.ElementIsReadOnly;
          }
        }

        // use owner if accidently not supplied - should never happen
        if (value == null) {
          ICoreContext coreContext = context.Object.GetContextCoreObject().Context;
          value = coreContext.Owner.Name;
        }

        return SetStringValue(context, value, 255);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(ITimestampAttributes), nameof(ITimestampAttributes.LastModifiedBy));
      }
    }
    #endregion

    #region Implements(5001): Family

    [Implements(5001)]
    private sealed class FamilyAttribute : DomainAttribute {

      public override AccessArea Area {
        get { return AccessArea.All; }
      }

      /// <summary>
      /// Family is limited to 128 characters and is stored among the expando attributes rather than
      /// the core attributes.
      /// </summary>
      public override IEsResult ValidateValue (AttributeContext context, object value) {
        return SetStringValue(context, value, 128);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(ICoreExpandoAttributes), nameof(ICoreExpandoAttributes.Family));
      }
    }
    #endregion

    #region Implements(5002): ReadOnly

    [Implements(5002)]
    private sealed class ReadOnlyAttribute : DomainBoolAttribute {

      public override AccessArea Area {
        // ReadOnly is visible only in the Type area, and its value is stored as the core
        // IsConstant flag.
        get { return AccessArea.Type; }
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), nameof(ICoreAttributes.IsConstant));
      }
    }
    #endregion

    #region Implements(5003): InitialMainTaskMode

    [Implements(5003)]
    private sealed class InitialMainTaskModeAttribute : DomainAttribute {

      public override object DefaultValue {
        // The default Cyclic is the low end of the range ValidateValue accepts.
        get { return MainTaskMode.Cyclic; }
      }

      public override IEsResult ValidateValue (AttributeContext context, object value) {
        return SetValueInRange(context, value, MainTaskMode.Cyclic, MainTaskMode.EventTriggered);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        // The enum is stored as a byte: it is cast to byte on write and cast back on read.
        return new CoreAttributeAccess(workingContext, typeof(IOrganizationUnitAttributes), nameof(IOrganizationUnitAttributes.InitialMainTaskMode), v => (byte)(MainTaskMode)v, v => (MainTaskMode)(byte)v);
      }
    }
    #endregion

    #region Implements(5004): InitialTasks

    [Implements(5004)]
    private sealed class InitialTasksAttribute : DomainAttribute {

      /// <summary>
      /// InitialMainTaskMode (id 5003) is listed as a dependency because validation reads its
      /// effective value.
      /// </summary>
      public override int[] DependsOn () {
        return new int[] { 5003 /* 'InitialMainTaskMode'*/ };
      }

      public override IEsResult ValidateValue (AttributeContext context, object value) {
        // A '<null>' value resets the attribute to the empty (undefined) state, '<empty list>' is 'legal'
        IList<string> list = (IList<string>)value;
        // A null or empty list is rejected when the effective main task mode is Freewheeling;
        // otherwise it is stored as null, so an empty list ends in the same reset state as null.
        if (list == null || list.Count <= 0) {
          if (MainTaskMode.Freewheeling.Equals(context.GetEffectiveValue(5003 /* 'InitialMainTaskMode'*/))) {
            return EsResult.InvalidArgument("First entry of InitialTasks list must be main task");
          }

          list = null;
        }
        else if (list.Count > 10) {
          return EsResult.InvalidArgument("Too many entries in InitialTasks list");
        }
        else {
          for (int i = 0; i < list.Count; i++) {
            // Any null or empty entry fails, for example ["A", ""] returns InvalidArgument.
            if (string.IsNullOrEmpty(list[i])) {
              return EsResult.InvalidArgument("InitialTasks list contains empty element");
            }
          }
        }

        return SetValue(context, list);
      }

      public override bool ValuesEqual (object value1, object value2) {
        // Lists are compared with Tools.ListsEqual rather than by reference, so a new list with
        // the same strings does not count as a change.
        return Tools.ListsEqual<string>((IList<string>)value1, (IList<string>)value2);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        // Only a write converter is given; reads use the core value without conversion.
        return new CoreAttributeAccess(workingContext, typeof(IOrganizationUnitAttributes), nameof(IOrganizationUnitAttributes.InitialTasks), DataHelper.StringListToCoreArray, null);
      }
    }
    #endregion

    #region Implements(5005): OrgUnitKind

    [Implements(5005)]
    private sealed class OrgUnitKindAttribute : DomainAttribute {

      public override IEsResult ValidateValue (AttributeContext context, object value) {
        // The value must lie in the range Default to ScadaType, and it is stored as a byte like
        // InitialMainTaskMode; Area is not overridden, so the base area applies.
        return SetValueInRange(context, value, OrgUnitKind.Default, OrgUnitKind.ScadaType);
      }

      public override AttributeDataAccess CreateDataAccess (IWorkingContext workingContext) {
        return new CoreAttributeAccess(workingContext, typeof(IOrganizationUnitAttributes), nameof(IOrganizationUnitAttributes.Kind), v => (byte)(OrgUnitKind)v, v => (OrgUnitKind)(byte)v);
      }

      public override object DefaultValue {
        get { return OrgUnitKind.Default; }
      }
    }
    #endregion

    #region Implements(5505): InstanceVariablesRelation

    [Implements(5505)]
    private sealed class InstanceVariablesRelation : DomainRelation {

      /// <summary>
      /// Returns the instance-variables collection when the object has a core object and either its
      /// target meta is missing (the ?? true case) or declares HasInstanceDb. For example, a target
      /// without that feature falls through to the base relation.
      /// </summary>
      public override DomainCollection GetLinkedObjects (DomainObject obj, DomainCollectionKind kind) {
        if (obj.CoreObject != null) {
          if (obj.GetTargetMeta()?.Features.HasFlag(Features.HasInstanceDb) ?? true) {
            return new InstanceVariablesCollection(obj, kind);
          }
        }

        return base.GetLinkedObjects(obj, kind);
      }

      public override RelationDataAccess CreateDataAccess (IWorkingContext workingContext) {
        // Data access is bound to the Invocations relation with MicroRelationId.InvalidId as the
        // micro relation.
        return new CoreRelationAccess(OrgUnitData2.Invocations, MicroRelationId.InvalidId, 26);
      }
    }
    #endregion
  }
}
